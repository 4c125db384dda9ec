using UnityEngine;

/// <summary>
/// Class of Camera.
/// </summary>
/// <description>Camera is an object to create the game image. It follows a character and transforms the character position into a window.
///				the current game status needs a scrolling Camera which follows character depend on character's movement
/// </description>
public class CameraController : MonoBehaviour {

	private const float MinOffsetY = 1f;

	private GameObject mPlayer;
	private GameObject mBackground;

	public float playerOffsetFromCenter = 3f;
	private float mLastPosX;

	void Start()
	{
		mPlayer = GameObject.Find("Character");
		mBackground = GameObject.Find("RepeatBackground");
	}

	/// <summary>
	/// Keep the character in camera.
	/// </summary>
	void LateUpdate()
	{
		mLastPosX = Mathf.Max(0, mPlayer.transform.position.x + playerOffsetFromCenter);
		if (mPlayer.transform.position.y > MinOffsetY) 
		{
			float y = mPlayer.transform.position.y - MinOffsetY;
			transform.position = new Vector3(mLastPosX, y, transform.position.z);
			mBackground.transform.position = new Vector2(transform.position.x, y); 

			Camera.main.orthographicSize = 5 + y * 0.1f;
		}
		else
		{
			transform.position = new Vector3(mLastPosX, 0, transform.position.z);
			mBackground.transform.position = transform.position; 

			Camera.main.orthographicSize = 5;
		}
	}

	public void ShakeCamera()
	{
	}
}
