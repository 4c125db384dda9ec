using UnityEngine;

public class Splash : MonoBehaviour {

    public float delayCount;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {      
        
            delayCount += Time.deltaTime;
            if (delayCount > 2)
            {
                Application.LoadLevel("start");
           
            }


        
	}
}
