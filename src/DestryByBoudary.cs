/*
 * Destroys any object whose collider exits this trigger area.
 */
using UnityEngine;

public class DestryByBoudary : MonoBehaviour {

    void OnTriggerExit2D(Collider2D other)
    {
        Destroy(other.gameObject);//物体一离开屏幕，则销毁

    }
}
