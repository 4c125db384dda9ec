using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Logs each direct child's local position once, with the child count read once.
		for (int i = 0, length = transform.childCount; i < length; i++)
		{
			Debug.Log(transform.GetChild(i).localPosition);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
