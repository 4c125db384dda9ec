using UnityEngine;

public class Rock : MonoBehaviour {

    public Transform peoplePosition;
    private Vector2 originPosition;//原始位置  
    private float time;//计时的时间  
    private float angle = 10.0f;//角度
    int i = 30;
    private float target = 5;//目标角度
    private float speed = 1;//转动角度的速度
    private float totalTime = 3;//总时间  
  
	// Use this for initialization
	void Start () {
        originPosition = transform.position;

	}
    void FixedUpdate()
    {
          //角度数值转换为Vector3 值x 等于0 y 等于0  z 等于角度
        Vector3 v3_rotation = new Vector3(0, 0, angle);

        //物体转角
        transform.rotation=Quaternion.Euler(v3_rotation);
        
        //改变角度
        if (i > 0)
        {
            angle -= 0.5f;
            i--;
            if (i <= 0)
            {
                i = -30;
            }

        }
        else
        {
            angle += 0.5f;
            i++;
            if (i >= 0)
            {
                i = 30;
            }
        
        
        }
        

        //飞行
        time += Time.deltaTime;//时间自加
        transform.position = Vector2.Lerp(originPosition, Vector2.zero, time / totalTime);//计算每一帧的坐标位置位置



    }
}
