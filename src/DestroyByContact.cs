/*
 * Handles an enemy's trigger contacts: anything except boundary cubes or monsters ends the game if
 * it is the player, spawns a death or explosion effect for each active gun, destroys non-gun
 * contacts, swaps the sprite and arms a countdown. Update runs that countdown down, then destroys
 * this object and adds scoreValue through the controller found in Start.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour {
    public GameObject Death;//死亡效果
    public GameObject Boom; // 爆炸效果
    public Sprite sp;
    public int scoreValue;//分数
    private GameControlle gamecontrolle;

    /// <summary>
    /// Starts below zero so Update stays idle until a contact sets it to 1.0.
    /// </summary>
    private float time = -0.1f;
	// Use this for initialization
	void Start () {
        GameObject gameControllerObject = GameObject.FindWithTag("GameController"); 
        if (gameControllerObject != null)
        {
            gamecontrolle = gameControllerObject.GetComponent<GameControlle>();
        }
        if (gamecontrolle == null)
        {
            Debug.Log("Can find gamecontrolle script!");
        }
    }
	
    void OnTriggerEnter2D(Collider2D other)//遇到边界/小怪则返回
    {
        if (other.tag == "cube" || other.tag == "monster") return;

        if (other.tag == "Player")//小怪碰到了主角则游戏结束
        {
            Destroy(other.gameObject);
            gamecontrolle.gameOver();
            gamecontrolle.topScore();
        }
        // These checks are independent, so several active guns each spawn their own effect.
        if (GameObject.FindWithTag("gun") != null && GameObject.FindWithTag("gun").activeSelf == true)//如果玩家手中有这把枪，则生成死亡效果
        {
            Instantiate(Death, transform.position, transform.rotation);

        }
        if (GameObject.FindWithTag("BlueGun") != null && GameObject.FindWithTag("BlueGun").activeSelf == true)//如果玩家手中有这把枪，则生成死亡效果
        {
            Instantiate(Death, transform.position, transform.rotation);

        }
        if (GameObject.FindWithTag("HundGun") != null && GameObject.FindWithTag("HundGun").activeSelf == true)//如果玩家手中有这把枪，则生成爆炸效果
        {
            Instantiate(Boom, transform.position, transform.rotation);

        }
        if (GameObject.FindWithTag("RedGun") != null && GameObject.FindWithTag("RedGun").activeSelf == true)//如果玩家手中有这把枪，则生成爆炸效果
        {
            Instantiate(Boom, transform.position, transform.rotation);

        }
        // The player is excluded because it was already destroyed above, and gun-tagged objects
        // are left alone.
        if (other.tag != "Player" && other.tag != "gun" && other.tag != "RedGun" && other.tag != "HundGun" && other.tag != "BlueGun")
        //只有进入了敌机，才销毁敌机自身以及子弹
        {
            Destroy(other.gameObject);//销毁子弹

        }
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        sr.sprite = sp;
        time = 1.0f;
    }
    private void Update()
    {
        if (time > 0.0f)
        {
            // Counts a fixed 0.1 per frame, not per second, so from 1.0 removal comes after about
            // ten frames.
            time -= 0.1f;
            if (time < 0.0f)
            {
                Destroy(gameObject);
                gamecontrolle.addScore(scoreValue);//销毁时加分
                
            }
        }
    }
}
