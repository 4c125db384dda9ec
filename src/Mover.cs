/*
 * Launches a projectile once, when it spawns. Its Rigidbody2D velocity points from where it
 * appears toward the pointer's world position at speed units per second; an offset of (3, 4) with
 * a speed of 10 gives (6, 8).
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    public float speed;
    private Transform shotpawn;

	// Use this for initialization
	void Start () {
        //寻找射出物体的起始位置
        GameObject shotpawnObj = GameObject.FindWithTag("ShotSpawn");
        if (shotpawnObj != null)
        {
            shotpawn=shotpawnObj.GetComponent<Transform>();
        }
        if (shotpawn == null)
        {
            Debug.Log ("Can find gamecontrolle script!");
        }
     //子弹飞行的高拉尬速度方向代码

        //获取该物体的刚体
        Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();   

        //计算飞行的方向
        Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition)-transform.position ;

        //给刚体的速度向量赋值
        rb.velocity = direction.normalized * speed;

        
	}
}
