/*
 * Turns the gun toward the point clicked and fires the projectile for its kind of gun, at most
 * once per fireRote seconds. The object's tag picks the projectile: a plain shot, a red shot, a
 * rocket, or, for the twin gun, a plain shot plus a blue shot from a second spawn point.
 */
using UnityEngine;

public class GunChange : MonoBehaviour {
    private Vector3 mouse_pos;
    private Vector3 object_pos;
    private float angle;
    public GameObject shot;
    public GameObject redshot;
    public GameObject rocketshot;
    public Transform shotpawn;
    public Transform blueshotpawn;
    public GameObject blueshot;
    private float nextFire;
    private float jiage;
    /// <summary>
    /// Minimum number of seconds between shots; nextFire holds the earliest Time.time at which a
    /// click is accepted.
    /// </summary>
    public float fireRote = 0.5f;
    int i=1;
	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {

        //移动射出物体的方向代码
        if (Input.GetMouseButtonDown(0) && Time.time > nextFire)
        {

            //获取鼠标的屏幕坐标
            mouse_pos = Input.mousePosition;

            
            mouse_pos.z = 0;

            //获取物体的屏幕坐标
            object_pos = Camera.main.WorldToScreenPoint(transform.position);

            //计算鼠标与物体之间的坐标相对位置
            mouse_pos.x = mouse_pos.x - object_pos.x;
            mouse_pos.y = mouse_pos.y - object_pos.y;

            //计算夹角
            angle = Mathf.Atan2(mouse_pos.y, mouse_pos.x) * Mathf.Rad2Deg;

            //j角度转换为Vector3 值x 等于0 y 等于0  z 等于夹角角度
            Vector3 v3_rotation = new Vector3(0, 0, angle);

            //物体转角
            transform.rotation=Quaternion.Euler(v3_rotation);



            //射出物体
            nextFire = Time.time + fireRote;

            // The cooldown has already been used at this point, so a click that fires nothing
            // still delays the next shot.
            float distpoint = Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.position);
            // A shot fires only when the pointer is farther from the gun than the muzzle is, so
            // clicking on the gun itself fires nothing.
            float distshot = Vector2.Distance(shotpawn.position, transform.position);

            if ((this.tag == "gun") && distpoint > distshot)//普通枪射出物体
            {

                Instantiate(shot, shotpawn.position, shotpawn.rotation);
                
            }
            else if ((this.tag == "RedGun") && distpoint > distshot)//红色枪射出物体
            {

                Instantiate(redshot, shotpawn.position, shotpawn.rotation);
            }
		  else if((this.tag == "HundGun") && distpoint > distshot)//火箭枪
            {
              // The rocket takes the gun's own rotation instead of the spawn point's rotation.
              Instantiate(rocketshot, shotpawn.position, transform.rotation);
            }
        	else if ((this.tag == "BlueGun") && distpoint > distshot)//双联机枪
            {

                    // The twin gun fires two projectiles at once from separate spawn points.
                    Instantiate(shot, shotpawn.position, shotpawn.rotation);
                    Instantiate(blueshot, blueshotpawn.position, blueshotpawn.rotation);
                
            }
            

            
             
               
            


        }



    }
}
