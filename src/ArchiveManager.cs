using UnityEngine;

/// <summary>
/// Class of Archive Manager.
/// </summary>
/// <description>
/// Archive Manager is designed to manage the player's Record. It may record the score, life, gold  and so on.
/// </description>
public class ArchiveManager: MonoBehaviour {

	private static ArchiveManager mInstance = null;
	private static object mLock = new object();
	public static ArchiveManager Instance
	{
		get{
			if (mInstance == null) 
			{
				lock (mLock) {
					if (mInstance == null) {
						GameObject obj = new GameObject ("ArchiveManager");
						DontDestroyOnLoad (obj);

						mInstance = obj.AddComponent<ArchiveManager> ();
					}
				}
			}
			return mInstance;
		}
	}
}
