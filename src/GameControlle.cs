/*
 * Runs one play session: it spawns waves of monsters from the edges of a rectangle, keeps the
 * score, switches between four guns and drives the game-over, revive, pause and shop panels.
 * Coins, the best score and the ad-removal flag are kept in PlayerPrefs. Each purchase reads the
 * stored coin count, changes it, writes it back and refreshes the label. Pausing uses the global
 * Time.timeScale, so a method that closes a panel resumes only when no other blocking panel is
 * still active. The spawn coroutine stops at the end of a wave if gameOver has set the game flag
 * and no revive has cleared it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using StartApp;
public class GameControlle : MonoBehaviour {
    public GameObject monster;
    /// <summary>
    /// Half-extents of the spawn rectangle: monsters appear on x = ±x or y = ±y, and z is used as
    /// their depth.
    /// </summary>
    public Vector3 spawnVolue;
    /// <summary>
    /// Number of monsters per wave. It grows by 5 after each wave, so 5 becomes 10, then 15.
    /// </summary>
    public float mosterCount;
    /// <summary>
    /// Delay between single spawns within a wave. It drops by 0.2 seconds after each wave.
    /// </summary>
    public float spawnwait;
    public float spawnstart;
    public float wavewait;
	/// <summary>
	/// The edge the next monster spawns on, from 1 to 4.
	/// </summary>
	private int border;
    public GameObject People;
    public GameObject gun;
    public GameObject redgun;
    public GameObject bluegun;
    public GameObject hundgun;
    public Text scoretext;
    public Text gameover;
    public Text toptext;
    public Text highscore;
    public Text failscore;
    public Text textbuyhund;
    public Text textbuyred;
    public Text textbuyblue;
    public Text ciontext;
    string topstr;
    public Button gameoverButton;
    private GameObject panel;
    private GameObject failpanel;
    private int score;
    private int topscore;
    /// <summary>
    /// Set by gameOver and cleared by Easter, or by the spawn loop when it stops. The loop checks
    /// it only once a wave has ended.
    /// </summary>
    private bool game = false;
    private GameObject panelbuyhund;
    private GameObject panelbuyred;
    private GameObject panelbuyblue;
    private GameObject panelbuycion;
    /// <summary>
    /// Scratch copy of the stored coin count; PlayerPrefs holds the value that counts.
    /// </summary>
    int cionNumber;
    private GameObject buttonpause;
    private GameObject buttonstartp;
    /// <summary>
    /// Becomes 1 once ads are removed, read from the persisted "admove" key.
    /// </summary>
    int isAdmove;
    private GameObject panelpause;
    void Start()
    {
      
        Time.timeScale = 1f;
        // FindWithTag only returns active objects, so each panel is looked up while still active
        // and cached before it is hidden.
        panel = GameObject.FindWithTag("panel");
        failpanel = GameObject.FindWithTag("FailPanel");
        failpanel.SetActive(false);
        panel.SetActive(false);
        gameover.text = "";
       toptext.text = PlayerPrefs.GetInt("topstr", 0).ToString();
        game = false;
        score = 0;
        updateScore();
        // Started once per scene; it can stop only at the end of a wave, when the game flag is
        // set.
        StartCoroutine(SpawnWave());
        gun.SetActive(true);
        redgun.SetActive(false);
        bluegun.SetActive(false);
        hundgun.SetActive(false);
        panelbuyhund = GameObject.FindWithTag("PanelBuyhund");
        panelbuyred = GameObject.FindWithTag("PanelBuyred");
        panelbuyblue = GameObject.FindWithTag("PanelBuyblue");
        panelbuyhund.SetActive(false);
        panelbuyred.SetActive(false);
        panelbuyblue.SetActive(false);
        ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();// 取出积分总数 也就是原本存储的上个数值
        panelbuycion = GameObject.FindWithTag("panelcion");
        panelbuycion.SetActive(false);
        buttonpause = GameObject.FindWithTag("ButtonPause");
        buttonpause.SetActive(true);
        buttonstartp = GameObject.FindWithTag("ButtonStartp");
        buttonstartp.SetActive(false);
        isAdmove = PlayerPrefs.GetInt("admove", 0);
        panelpause = GameObject.FindWithTag("PanelPause");
        panelpause.SetActive(false);
        // Shows a standard banner ad at the bottom of the screen.
        StartAppWrapper.addBanner(StartAppWrapper.BannerType.STANDARD, StartAppWrapper.BannerPosition.BOTTOM);
        
    }
    
    void Update()
    {



        if (Time.timeScale == 0) return;
    }
    /// <summary>
    /// Coroutine that drives the waves. WaitForSeconds uses scaled time, so every wait stalls while
    /// Time.timeScale is 0 and spawning pauses with the game. Example with mosterCount 5 and
    /// spawnwait 1: the first wave drops 5 monsters one second apart, waits wavewait, and the next
    /// wave drops 10 monsters 0.8 seconds apart.
    /// </summary>
    IEnumerator SpawnWave()
    {
        yield return new WaitForSeconds(spawnstart);
        while (true)
        {
			for (int i = 0; i < mosterCount; i++)
			{
				// The integer overload excludes the upper bound, so this gives 1, 2, 3 or 4 and
				// the default case is never taken.
				border = Random.Range (1,5);//随机边怪兽生成的边缘
                    Vector3 spawnPosition;
                    Quaternion spawnRotation;
                    switch (border)
                    {
                        case 1: {//从上边界生成
                                // Top edge: a random x across the full width, with y fixed at
                                // +spawnVolue.y.
                                spawnPosition = new Vector3(Random.Range(-spawnVolue.x, spawnVolue.x), spawnVolue.y, spawnVolue.z);
                                spawnRotation = Quaternion.identity;
                                Instantiate(monster, spawnPosition, spawnRotation);
                                yield return new WaitForSeconds(spawnwait);
                            }
                            break;
                        case 2:
                            {//从右边生成
                                // Right edge: x fixed at +spawnVolue.x, with a random y across the
                                // full height.
                                spawnPosition = new Vector3(spawnVolue.x, Random.Range(-spawnVolue.y, spawnVolue.y), spawnVolue.z);
                                spawnRotation = Quaternion.identity;
                                Instantiate(monster, spawnPosition, spawnRotation);
                                yield return new WaitForSeconds(spawnwait);
                            }
                            break;
                        case 3: {//从下边界生成
                                // Bottom edge: a mirror of the top, with y at -spawnVolue.y.
                                spawnPosition = new Vector3(Random.Range(-spawnVolue.x, spawnVolue.x), -spawnVolue.y, spawnVolue.z);
                                spawnRotation = Quaternion.identity;
                                Instantiate(monster, spawnPosition, spawnRotation);
                                yield return new WaitForSeconds(spawnwait);
                            }
                            break;
                        case 4: {//从左边界生成
                                // Left edge: a mirror of the right, with x at -spawnVolue.x.
                                spawnPosition = new Vector3(-spawnVolue.x, Random.Range(-spawnVolue.y, spawnVolue.y), spawnVolue.z);
                                spawnRotation = Quaternion.identity;
                                Instantiate(monster, spawnPosition, spawnRotation);
                                yield return new WaitForSeconds(spawnwait);
                            }
                            break;
                        default: break;
                    }
                
			
			}
            // Difficulty rises before the flag check, so a revived game keeps the harder settings.
            yield return new WaitForSeconds(wavewait);
			mosterCount += 5;
            spawnwait -= 0.2f;
            // Only a game over that is still unrevived at this point ends the coroutine, and the
            // flag is reset on the way out.
            if (game == true)
            {
                game = false;
                break;
            }
        }
    }
	/// <summary>
	/// 判断当前运行时平台是否为移动平台
	/// </summary>
	bool isMobilePlatform()
	{
		// True only on the Android and iPhone players. Used to gate the video and interstitial ad
		// calls.
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

    /// <summary>
    /// Adds the caller's points and refreshes the label at once.
    /// </summary>
    public void addScore(int newScoreValue)
    {
        score += newScoreValue;

        updateScore();
    }
    
    void updateScore()
    {
        scoretext.text =score.ToString();
       
    }
    /// <summary>
    /// Freezes the game and offers a revive. The panel's ButtonVideoRevive child is shown only on a
    /// mobile player with ads not removed and a video ready. Otherwise ButtonGameOver, which pays
    /// coins through BuyRestart, is shown, so one of the two is visible at a time. The pause button
    /// is disabled so it cannot resume time under the panel.
    /// </summary>
    public void gameOver()
    {
        bool isShowVideoArd = false;
        gameover.text = "Whether spent 200 gold coins to revive ？";
        game = true;
        panel.SetActive(true);
        //游戏暂停按钮禁用
        buttonpause.GetComponent<Button>().enabled = false;
        // FindChild looks up children of the panel by name, so these two buttons must sit under it
        // with exactly these names.
        GameObject btnGameOver = panel.transform.FindChild("ButtonGameOver").gameObject;
        GameObject btnVideoRevive = panel.transform.FindChild("ButtonVideoRevive").gameObject;
        if (isMobilePlatform() && PlayerPrefs.GetInt("admove") == 0)
        {
            isShowVideoArd = AdSDKHelper.Instance.hasChartboostVideo();
        }
        btnGameOver.SetActive(!isShowVideoArd);
        btnVideoRevive.SetActive(isShowVideoArd);
        Time.timeScale = 0;
    }

	/// <summary>
	/// Saves the current score as the best only when it beats the stored one; a tie leaves it
	/// unchanged. With nothing stored, GetInt returns 0, so any positive score is saved.
	/// </summary>
	public void topScore()
	{
		topscore = PlayerPrefs.GetInt ("topstr");
		if (score > topscore) 
		{
			PlayerPrefs.SetInt("topstr",score);
		}
	}

    /// <summary>
    /// Reads the best score back from PlayerPrefs, so the current run shows as best only if
    /// topScore ran first. It hides the revive panel and, on mobile with ads not removed, shows an
    /// interstitial.
    /// </summary>
    public void showFailPanel()
    {
        failpanel.SetActive(true);
        failscore.text = "score：" + score;
        highscore.text = "highest score：" + PlayerPrefs.GetInt("topstr").ToString();
        panel.SetActive(false);
        if (isMobilePlatform() && PlayerPrefs.GetInt("admove") == 0)
        {
            AdSDKHelper.Instance.showChartboostInterstitials();
        }
        
    }

    /// <summary>
    /// Revive path shared by the coin and video revives. It spawns a new People object at the
    /// origin, closes the panel, resumes time and clears the game flag so the spawn loop carries on
    /// past its next wave end.
    /// </summary>
    public void Easter()
    {
        Vector3 spawnPosition = new Vector3(0, 0, 0);
        Quaternion spawnRotation = Quaternion.identity;
        Instantiate(People, spawnPosition, spawnRotation);
        panel.SetActive(false);
        Time.timeScale = 1;
        game = false;
        //启用游戏暂停按钮
        buttonpause.GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Costs 200 coins. With too few coins it keeps time frozen and opens the coin shop. Otherwise
    /// it deducts the coins, saves the new count and revives; for example, 250 coins leave 50.
    /// </summary>
    public void BuyRestart()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        if (cionNumber < 200)
        {
            Time.timeScale = 0;
            panelbuycion.SetActive(true);
        }
        else
        {
            cionNumber -= 200;
            PlayerPrefs.SetInt("cionNumber", cionNumber);
            ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
            Easter();
        }
    }
  

    public void showRedGun()//切换红色激光枪
    {
        panelbuyred.SetActive(false);
        // Time resumes only if the game-over panel, the coin shop and the pause panel are all
        // closed; any one of them keeps the game frozen.
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
		// Exactly one of the four gun objects is left active.
		redgun.SetActive(true);
		gun.SetActive(false);
		bluegun.SetActive(false);
        hundgun.SetActive(false);
    }
    public void showBlueGun()//切换双联蓝色枪
    {
        panelbuyblue.SetActive(false);
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
        redgun.SetActive(false);
        gun.SetActive(false);
        bluegun.SetActive(true);
        hundgun.SetActive(false);
    }
    public void showHundGun()
    {
        panelbuyhund.SetActive(false);
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
        redgun.SetActive(false);
        gun.SetActive(false);
        bluegun.SetActive(false);
        hundgun.SetActive(true);
    }
    /// <summary>
    /// Opens one buy prompt, closes the other two and freezes time. The quoted price matches the
    /// 100 coins that BuyHund deducts.
    /// </summary>
    public void showHundPanel()//出购买提示界面
    {
        panelbuyhund.SetActive(true);
        panelbuyred.SetActive(false);
        panelbuyblue.SetActive(false);
        Time.timeScale = 0;
        textbuyhund.text = "Whether spent 100 gold coins to buy the gun ？";
    }
    /// <summary>
    /// Same pattern for the blue gun, whose quoted 200 coins match BuyBlue.
    /// </summary>
    public void showBluePanel()//出购买双管蓝枪购买提示界面
    {
        panelbuyhund.SetActive(false);
        panelbuyred.SetActive(false);
        panelbuyblue.SetActive(true);
        Time.timeScale = 0;
        textbuyblue.text = "Whether spent 200 gold coins to buy the gun ？";
    }
    /// <summary>
    /// Same pattern for the red gun, whose quoted 300 coins match BuyRed.
    /// </summary>
    public void showRedPanel()//出购买红色激光枪提示界面
    {
        panelbuyhund.SetActive(false);
        panelbuyred.SetActive(true);
        panelbuyblue.SetActive(false);
        Time.timeScale = 0;
        textbuyred.text = "Whether spent 300 gold coins to buy the gun ？";
    }
    /// <summary>
    /// Dismisses all three prompts without buying. Time resumes under the same three-panel check
    /// that the gun switches use.
    /// </summary>
    public void closeBuyPanel()
    {
        panelbuyhund.SetActive(false);
        panelbuyred.SetActive(false);
        panelbuyblue.SetActive(false);
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Freezes time and opens the coin shop. The WatchVideo object, when found, is shown only while
    /// a video is available.
    /// </summary>
    public void showPanelCion()
    {
        Time.timeScale = 0;
        panelbuycion.SetActive(true);
        //检测是否有视频广告播放
        if (GameObject.FindWithTag("WatchVideo") != null)
        {
            GameObject.FindWithTag("WatchVideo").SetActive(AdSDKHelper.Instance.hasChartboostVideo());
        }
        
    }
    /// <summary>
    /// This check also covers the three buy prompts, since the shop can open on top of one when a
    /// purchase lacks coins.
    /// </summary>
    public void closePanelCion()
    {
        panelbuycion.SetActive(false);
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelbuyblue.activeSelf && !panelbuyhund.activeSelf && !panelbuyred.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// Adds 100 coins, the amount granted by the first store product or by a finished reward video.
    /// It closes the shop and resumes unless the game-over or pause panel is open; the buy prompts
    /// are not part of this check.
    /// </summary>
    public void setCionOne()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        cionNumber = cionNumber + 100;
        PlayerPrefs.SetInt("cionNumber", cionNumber);
        ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
        panelbuycion.SetActive(false);
        if (!panel.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// Same as setCionOne but with 700 coins; for example, 50 becomes 750.
    /// </summary>
    public void setCionTwo()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        cionNumber = cionNumber + 700;
        PlayerPrefs.SetInt("cionNumber", cionNumber);
        ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
        panelbuycion.SetActive(false);
        if (!panel.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// Same as setCionOne but with 1200 coins.
    /// </summary>
    public void setCionThree()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        cionNumber = cionNumber + 1200;
        PlayerPrefs.SetInt("cionNumber", cionNumber);
        ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
        panelbuycion.SetActive(false);
        if (!panel.activeSelf && !panelpause.activeSelf)
        {
            Time.timeScale = 1;
        }
    }


    /// <summary>
    /// Costs 100 coins. With fewer coins it opens the coin shop over the prompt, which stays open.
    /// Otherwise it deducts the coins, saves the count and equips the gun through showHundGun,
    /// which also closes the prompt.
    /// </summary>
    public void BuyHund()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        if (cionNumber < 100)
        {
            Time.timeScale = 0;
            panelbuycion.SetActive(true);
        }
        else
        {
            cionNumber -= 100;
            PlayerPrefs.SetInt("cionNumber", cionNumber);
            ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
            showHundGun();
        }
    }
    /// <summary>
    /// Same flow at 300 coins; for example, 320 coins leave 20.
    /// </summary>
    public void BuyRed()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        if (cionNumber < 300)
        {
            Time.timeScale = 0;
            panelbuycion.SetActive(true);
        }
        else
        {
            cionNumber -= 300;
            PlayerPrefs.SetInt("cionNumber", cionNumber);
            ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
            showRedGun();
        }
    }
    /// <summary>
    /// Same flow at 200 coins.
    /// </summary>
    public void BuyBlue()
    {
        cionNumber = PlayerPrefs.GetInt("cionNumber", 0);
        if (cionNumber < 200)
        {
            Time.timeScale = 0;
            panelbuycion.SetActive(true);
        }
        else
        {
            cionNumber -= 200;
            PlayerPrefs.SetInt("cionNumber", cionNumber);
            ciontext.text = PlayerPrefs.GetInt("cionNumber", 0).ToString();
            showBlueGun();
        }
    }
    /// <summary>
    /// Freezes time, swaps the pause button for the resume button and shows the pause panel.
    /// </summary>
    public void ButtonPause()
        {
        Time.timeScale = 0;
        buttonpause.SetActive(false);
        buttonstartp.SetActive(true);
        panelpause.SetActive(true);
        }
    /// <summary>
    /// Resumes only if no game-over, shop or buy panel is open, and restores the buttons either
    /// way.
    /// </summary>
    public void ButtonStartp()
    {
        if (!panel.activeSelf && !panelbuycion.activeSelf && !panelbuyblue.activeSelf && !panelbuyhund.activeSelf && !panelbuyred.activeSelf)
        {
            Time.timeScale = 1;
        }
        buttonpause.SetActive(true);
        buttonstartp.SetActive(false);
        panelpause.SetActive(false);
        
    }

    /// <summary>
    /// Destroys up to nine objects tagged monster, one per iteration, since FindWithTag returns a
    /// single match each time.
    /// </summary>
    void ForeachObjs()
    {
        for (int i = 1; i < 10; i++)
        {
            GameObject monsterObj = GameObject.FindWithTag("monster");
            if (monsterObj != null)
            {
                Debug.Log("121212121212");
                DestroyImmediate(monsterObj);
            }
        }
    }
    //quit ads
    public void removeAd()
    {
        // Persisting 1 under "admove" turns off the ad paths here that require that key to read 0.
        isAdmove = 1;
        PlayerPrefs.SetInt("admove", isAdmove);
    }
   
    
}
