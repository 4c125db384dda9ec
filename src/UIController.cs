/*
 * Connects the scene's buttons, toggles and pointer-down triggers to its own private handlers by
 * name, and most handlers forward to the GameControlle found by tag. Store purchases and videos
 * are asynchronous, so coins or revives are granted only inside their success callbacks. Off
 * mobile, coin packs are granted at once. In the first scene it also initializes the purchase
 * helper, and in the start scene it shows the remove-ads button only while ads are on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Reflection;


public class UIController : MonoBehaviour {
    GameControlle gamecontrolle;
	void Start () {
        
        Debug.Log(Application.loadedLevel);
        // Build index 0 is the scene loaded at launch, so the purchase helper gets its product
        // list there.
        if (Application.loadedLevel == 0)
        {
            AdSDKHelper.Instance.initIAP(AdSDKHelper.MarketType.GooglePlay, AdSDKParams.SKUs);
        }


        if (Application.loadedLevelName == "start")
        {
            removebtn = GameObject.FindWithTag("RemoveAd");
            // The button stays visible only while the stored ad flag reads 0.
            removebtn.SetActive(PlayerPrefs.GetInt("admove") == 0);
        }

        //===gmmeControlle
        if (Application.loadedLevelName == "start" && PlayerPrefs.GetInt("admove") == 0)
        {
            
        }

        // Scenes with no object tagged GameController leave this null, which the log below
        // reports.
        GameObject gamecontrolleObj = GameObject.FindWithTag("GameController");
        if (gamecontrolleObj != null)
        {
            gamecontrolle=gamecontrolleObj.GetComponent<GameControlle>();
        }
        if (gamecontrolle == null)
        {
            Debug.Log ("Can't find gamecontrolle script!");
        }



        //===gameControlle


        Type type = this.GetType();
        string bindMethodName = string.Empty;
        MethodInfo bindMethodInfo = null;
        Delegate bindDelegate = null;

        // Passing true includes inactive children, so buttons on hidden panels are bound too.
        Selectable[] items = this.GetComponentsInChildren<Selectable>(true);

        foreach(Selectable item in items)
        {
            if (item is Button)
            {

                // Every "Button" substring is removed from the name before "on" is added, so
                // ButtonPause binds to onPause and ButtonVideoRevive to onVideoRevive. Only
                // non-public instance methods are searched, so a public handler would not be
                // found.
                bindMethodName = "on" + item.name.Replace("Button", string.Empty);
                
                bindMethodInfo = type.GetMethod(bindMethodName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (bindMethodInfo != null)
                {
                    // Because throwOnBindFailure is false, a method that is not a parameterless
                    // void gives null instead of throwing.
                    bindDelegate = Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), this, bindMethodInfo, false);
                    (item as Button).onClick.AddListener(bindDelegate as UnityEngine.Events.UnityAction);
                }
                else
                {
                    Debug.LogWarning("No method named:" + bindMethodName);
                }
            }
            else if (item is Toggle)
            {
                // Toggles follow the same rule with "Toggle" removed, and they bind to handlers
                // that take the new bool value.
                bindMethodName = "on" + item.name.Replace("Toggle", string.Empty);
                bindMethodInfo = type.GetMethod(bindMethodName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (bindMethodInfo != null)
                {
                    bindDelegate = Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<bool>), this, bindMethodInfo, false);
                    (item as Toggle).onValueChanged.AddListener(bindDelegate as UnityEngine.Events.UnityAction<bool>);

                }
                else
                {
                    Debug.LogWarning("No method named:" + bindMethodName);
                }
            }

            // Runs for every selectable, buttons and toggles alike, to add pointer-down handlers.
            BindEvent(item);

        }
}
    void Update(){

        if (EventSystem.current.currentSelectedGameObject == null)
        {


            if (Camera.main.transform.position.x > 0f)
            {

            }
        }
    }
    /// <summary>
    /// Handles only the PointerDown entries of an existing EventTrigger. The full name is used
    /// here, so a selectable named Fire needs a method onFireDown that takes BaseEventData.
    /// </summary>
    void BindEvent(Selectable item)
    {
        
        string triggerMethodName = null;
        MethodInfo triggerMethodInfo = null;
        Delegate triggerDelegate = null;

        EventTrigger eventTrigger = item.GetComponent<EventTrigger>();
        if (eventTrigger == null)
            return;

       foreach(var entry in eventTrigger.triggers)
        {
            if (entry.eventID == EventTriggerType.PointerDown)
            {
                triggerMethodName = "on" + item.name + "Down";
                triggerMethodInfo = this.GetType().GetMethod(triggerMethodName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (triggerMethodInfo != null)
                {
                    triggerDelegate = Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<BaseEventData>),this, triggerMethodInfo,false);
                    entry.callback.AddListener(triggerDelegate as UnityEngine.Events.UnityAction<BaseEventData>);

                 
                }
                else
                {
                    Debug.LogWarning("No method named:" + triggerMethodName);
                }
            }
        }
        



        
    }
    /// <summary>
    /// Revives only when the video reports it was watched to the end; otherwise the game-over panel
    /// stays up and time stays frozen.
    /// </summary>
    void onVideoRevive()
    {
        AdSDKHelper.Instance.showChartboostVideo(delegate(bool isComplete) {
            if (isComplete)
            {
                gamecontrolle.Easter();
            }
            else
            {
            }

        });
    }
    void onGameOver()
    {
        gamecontrolle.BuyRestart();
    }
   void onStart()
   {
       
		
       Debug.Log("bbbbbbbbbbbbbbbb");
		Application.LoadLevel ("main");
		
   }
   /// <summary>
   /// Declines the revive: time stays frozen and the fail panel replaces the game-over panel.
   /// </summary>
   void onClose()
   {
       Time.timeScale = 0;
       gamecontrolle.showFailPanel();
   }
   void onOk()
   {
       // Time.timeScale is global and survives a scene load, so it is set back to 1 before the
       // start scene loads.
       Time.timeScale = 1;
		Application.LoadLevel ("start");
   }
   void onRedGun()
   {
       gamecontrolle.showRedPanel();

   }
   void onHandGun()
   {
       gamecontrolle.showHundPanel();
   }
    void onBlueGun()
    {
        gamecontrolle.showBluePanel();
    }
    void onBuyHund()
    {
        gamecontrolle.BuyHund();
    }
    void onBuyRed()
    {
        gamecontrolle.BuyRed();
    }
    void onBuyBlue()
    {
        gamecontrolle.BuyBlue();
    }
    void onBuyClose()//关闭购买提示框界面
    {
        
        gamecontrolle.closeBuyPanel();
    }

    void onBuyCion()
    {

        gamecontrolle.showPanelCion();
    }

    void onClosePanelCion()
    {
        gamecontrolle.closePanelCion();
    }

    /// <summary>
    /// On a mobile player the first product is bought through the store, and the 100 coins are
    /// added only in the success callback; a failure is only logged. On other platforms the coins
    /// are granted at once.
    /// </summary>
    void onBuyone()
    {
        if (isMobilePlatform())
        {
            AdSDKHelper.Instance.purchaseProduct(AdSDKParams.SKUs[0],delegate(string sku) {
                gamecontrolle.setCionOne();
            },delegate(string err) {
                Debug.Log("Purchase products fail!");
            });
        }
        else
        {
            gamecontrolle.setCionOne();
        }
        
    }
    /// <summary>
    /// Second product, 700 coins, following the same flow.
    /// </summary>
    void onBuytwo()
    {
        if (isMobilePlatform())
        {
            AdSDKHelper.Instance.purchaseProduct(AdSDKParams.SKUs[1], delegate(string sku) {
                gamecontrolle.setCionTwo();
            }, delegate(string err) {
                Debug.Log("Purchase products fail!");
            });
        }
        else
        {
            gamecontrolle.setCionTwo();
        }
    }
    /// <summary>
    /// Third product, 1200 coins, following the same flow.
    /// </summary>
    void onBuythree()
    {

        if (isMobilePlatform())
        {
            AdSDKHelper.Instance.purchaseProduct(AdSDKParams.SKUs[2], delegate(string sku)
            {
                gamecontrolle.setCionThree();
            }, delegate(string err)
            {
                Debug.Log("Purchase products fail!");
            });
        }
        else
        {
            gamecontrolle.setCionThree();
        }
      
    }
    /// <summary>
    /// Pauses first, then shows an interstitial over the pause panel on mobile with ads not
    /// removed.
    /// </summary>
    void onPause()//暂停游戏
    {
        gamecontrolle.ButtonPause();
        if (isMobilePlatform() && PlayerPrefs.GetInt("admove") == 0)
        {
            AdSDKHelper.Instance.showChartboostInterstitials();
        }  
    }

    void onStartp()
    {
        gamecontrolle.ButtonStartp();
    }

   
    public void Awake()
    {
    }


    bool isMobilePlatform()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
    /// <summary>
    /// The fourth product removes ads. On success the flag is stored directly, so later checks of
    /// "admove" read 1.
    /// </summary>
    void onRemoveAd()
    {
        
        AdSDKHelper.Instance.purchaseProduct(AdSDKParams.SKUs[3], delegate(string sku)
        {
            PlayerPrefs.SetInt("admove", 1);
        }, delegate(string err)
        {
            Debug.Log("Purchase products fail!");
        });
    }
    /// <summary>
    /// A finished video earns the same 100 coins as the first product.
    /// </summary>
    void onWatchVideo()
    {
        AdSDKHelper.Instance.showChartboostVideo(delegate(bool isComplete) {
            if (isComplete)
            {
                gamecontrolle.setCionOne();
            }
            else
            {
                Debug.Log("no ad watch!");
            }

        });
    }

    void onDanDan()
    {
        Application.OpenURL("market://details?id=example.game.one");
    }
    void onJiJia()
    {
        Application.OpenURL("market://details?id=example.game.two");
    }
    /// <summary>
    /// On Android only, it reads the package name from the current activity through the Java bridge
    /// and opens the app's own store page.
    /// </summary>
    void onRate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string packageName = jo.Call<string>("getPackageName");
            Debug.Log(packageName);
            Application.OpenURL("market://details?id=" + packageName);
        }
    }


    GameObject removebtn;
}
