using UnityEngine;
using UnityEngine.UI;
public class Purchase : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void getCion()
    {
    }
    void setCion()
    {
    }
}
