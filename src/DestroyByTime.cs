using UnityEngine;

public class DestroyByTime : MonoBehaviour {

    private float lifetime = 2.0f;
	// Use this for initialization
	void Start ()
    {
        // Effects are removed two seconds after spawning, whatever the frame rate.
        Destroy(gameObject, lifetime);//自动销毁敌机的爆炸效果
	}
	

}
