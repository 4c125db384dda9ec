/*
 * Sets up and drives in-app purchases, ad networks and Google Play Games from one Unity object
 * that lasts across scenes and is reached through AdSDKHelper.Instance. initIAP has to run before
 * the other calls. It fixes the store, creates the listener objects that the purchase and
 * rewarded-video calls write into, caches the first ads and activates Play Games. Every public
 * AdSDKHelper method except initIAP logs and returns early when not on Android or iOS. Purchase
 * and rewarded-video callbacks are stored on the listener objects and called when the SDKs' static
 * events fire. StartAppBackPlugin stands apart and handles the back key.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Linq;
using GoogleMobileAds.Api;

public class AdSDKHelper : MonoBehaviour
{
    /// <summary>
    /// None means no store has been chosen yet: initIAP reads it as not set up, and purchaseProduct
    /// does nothing for it.
    /// </summary>
    public enum MarketType
    {
        None,
        GooglePlay,
        Amazon,
    }

    /// <summary>
    /// Awake assigns this, so the component added in Instance, or one placed in a scene, becomes
    /// the singleton, and a later Awake replaces it.
    /// </summary>
    private static AdSDKHelper sInstance = null;
    private static object mLock = new System.Object();

    /// <summary>
    /// Created on the first showAdmobBanner and reused afterwards; it stays null until then, which
    /// hideAdmobBanner checks.
    /// </summary>
    private BannerView mAdmobBannerView;
    /// <summary>
    /// Created by initIAP, so showChartboostVideo needs initIAP to have run first.
    /// </summary>
    private ChartboostEventListener mChartboostListener;
    /// <summary>
    /// The Google and Amazon listeners are created only for their own market, so each is null
    /// unless Market matches it.
    /// </summary>
    private GoogleIABEventListener mGoogleIabListener;
    private AmazonIAPEventListener mAmazonIabListener;

    public MarketType Market { get; private set; }

    public static AdSDKHelper Instance
    {
        get
        {
            // The outer check skips the lock once the singleton exists; the inner one stops two
            // threads that both saw null from creating two objects.
            if (sInstance == null)
            {
                lock (mLock)
                {
                    if (sInstance == null)
                    {
                        GameObject go = new GameObject("AdSDKHelper");
                        // Keeps the object, and with it the listeners it holds, alive across scene
                        // loads.
                        DontDestroyOnLoad(go);
                        // AddComponent runs Awake, which already stores the component in
                        // sInstance, so this assignment writes the same value.
                        sInstance = go.AddComponent<AdSDKHelper>();
                    }
                }
            }

            return sInstance;
        }
    }

    public void initIAP(MarketType market, string[] skus)
    {
        // Runs once per session because Market leaves None after the first call. A call with
        // MarketType.None still sets up the ad and Play Games SDKs but leaves Market at None, so a
        // later call runs it again, keeping the one Chartboost listener.
        if (Market != MarketType.None)
            return;

        Market = market;

        if (Market == MarketType.GooglePlay)
        {
            GoogleIAB.init(AdSDKParams.GooglePlayPublicKey);
            // Created here whenever Market becomes GooglePlay, which is what lets purchaseProduct
            // use it without a null check.
            mGoogleIabListener = new GoogleIABEventListener();
            GoogleIAB.queryInventory(skus);
        }
        else if (Market == MarketType.Amazon)
        {
            AmazonIAP.initiateItemDataRequest(skus);
            // Likewise, purchaseProduct relies on this listener existing whenever Market is
            // Amazon.
            mAmazonIabListener = new AmazonIAPEventListener();
        }

        AppLovin.SetSdkKey(AdSDKParams.AppLovinKey);
        AppLovin.InitializeSdk();
        // Preloads one interstitial so that the first showApplovinInterstitials can find one
        // ready.
        AppLovin.PreloadInterstitial();

        if (mChartboostListener == null)
            mChartboostListener = new ChartboostEventListener();
        // Caches one interstitial and one rewarded video up front, so the first show or
        // hasChartboostVideo call can succeed.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);

        //for google play game services
        PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
        builder.EnableSavedGames();
        PlayGamesClientConfiguration config = builder.Build();
        // InitializeInstance must come before Activate, and Activate makes Play Games the active
        // Social platform that signInGooglePlay and postScore reach through Social.
        PlayGamesPlatform.InitializeInstance(config);
        // enables debugging output (recommended)  
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform  
        PlayGamesPlatform.Activate();
    }

    private void Awake()
    {
        sInstance = this;
        // Market starts as None, which initIAP reads as not yet set up.
        Market = MarketType.None;
    }

    private bool isMobilePlatform()
    {
        // The editor and desktop builds fail this check, so the calls below only log there.
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public void showAdmobBanner()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        // The first call only creates the view and requests an ad; later calls show the existing
        // view again without a new request.
        if (mAdmobBannerView == null)
        {
            mAdmobBannerView = new BannerView(AdSDKParams.AdmobUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
            mAdmobBannerView.LoadAd(request);
        }
        else
        {
            mAdmobBannerView.Show();
        }
    }

    public void hideAdmobBanner()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        // There is nothing to hide if showAdmobBanner never created the view.
        if (mAdmobBannerView != null)
        {
            mAdmobBannerView.Hide();
        }
    }

    /// <summary>
    /// Returns true only when a preloaded interstitial was shown. Both paths preload the next one,
    /// so even a false return readies a later call.
    /// </summary>
    public bool showApplovinInterstitials()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return false;
        }

        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial();
            return true;
        }

        AppLovin.PreloadInterstitial();
        return false;
    }

    /// <summary>
    /// Find looks objects up by name, and Instantiate gives the copy a "(Clone)" suffix, so the
    /// rename lets later calls find it instead of loading a second copy.
    /// </summary>
    private void initChartboost()
    {
        if (GameObject.Find("Chartboost") == null)
        {
            GameObject obj = Resources.Load<GameObject>("Chartboost");
            GameObject instance = Instantiate(obj);
            instance.name = "Chartboost";
        }
    }

    public bool showChartboostInterstitials()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return false;
        }

        // Makes sure the Chartboost prefab exists before the SDK is queried.
        initChartboost();

        // Shows a cached interstitial and at once caches the next; with none cached it only
        // requests one and returns false.
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            return true;
        }

        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        return false;
    }

    public bool hasChartboostVideo()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return false;
        }

        initChartboost();

        return ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
    }

    public void showChartboostVideo(Action<bool> videoDelegate)
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        initChartboost();

        // Set before showing so didCloseRewardedVideo can report to it. It stays set when no video
        // was cached, and the listener never clears it, so it also receives later closes.
        mChartboostListener.CompleteRewardedVideoDelegate = videoDelegate;

        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        }

        // Caching runs whether or not a video was shown, so a later hasChartboostVideo call may
        // find one.
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
    }

    /// <summary>
    /// Only one purchase may be pending at a time: a non-null callback on the listener means an
    /// answer is still due. With Market None nothing happens and neither callback is called.
    /// </summary>
    public void purchaseProduct(string sku, Action<string> successCallback, Action<string> failCallback)
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        if (Market == MarketType.GooglePlay)
        {
            // mGoogleIabListener exists here because initIAP creates it whenever it sets Market to
            // GooglePlay.
            if (mGoogleIabListener.PurchaseSuccessCallback != null || mGoogleIabListener.PurchaseFailCallback != null)
            {
                Debug.Log("Already has a purchase in process!");
                return;
            }
            mGoogleIabListener.PurchaseSuccessCallback = successCallback;
            mGoogleIabListener.PurchaseFailCallback = failCallback;
            GoogleIAB.purchaseProduct(sku);
        }
        else if (Market == MarketType.Amazon)
        {
            // Loaded and renamed once, for the same reason as the Chartboost prefab, so Find sees
            // it on the next purchase.
            if (GameObject.Find("AmazonIAPManager") == null)
            {
                GameObject obj = Resources.Load<GameObject>("AmazonIAPManager");
                GameObject instance = Instantiate(obj);
                instance.name = "AmazonIAPManager";
            }
            if (mAmazonIabListener.PurchaseSuccessCallback != null || mAmazonIabListener.PurchaseFailCallback != null)
            {
                Debug.Log("Already has a purchase in process!");
                return;
            }
            mAmazonIabListener.PurchaseSuccessCallback = successCallback;
            mAmazonIabListener.PurchaseFailCallback = failCallback;
            AmazonIAP.initiatePurchaseRequest(sku);
        }
    }

    public void signInGooglePlay()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        // Goes through Play Games once initIAP has activated it. The result is dropped, so callers
        // learn the outcome only from isSignedGooglePlay.
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

    public bool isSignedGooglePlay()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return false;
        }

        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void signOutGooglePlay()
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        PlayGamesPlatform.Instance.SignOut();
    }

    //Post score with the string which got from leaderboard in google play dev console
    public void postScore(long score, string boardName)
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        // boardName is passed as the leaderboard id, and the success flag is ignored.
        Social.ReportScore(score, boardName, (bool success) =>
        {
        });
    }

    public void showLeaderboard(string boardName)
    {
        if (!isMobilePlatform())
        {
            Debug.Log("Android and IOS platform only!");
            return;
        }

        PlayGamesPlatform.Instance.ShowLeaderboardUI(boardName);
    }
}

/// <summary>
/// The keys are read by initIAP and showAdmobBanner; SKUs holds product ids in the form initIAP and
/// purchaseProduct take.
/// </summary>
public class AdSDKParams
{
    public static readonly string AppLovinKey = "YOUR_APPLOVIN_SDK_KEY";
    public static readonly string AdmobUnitId = "YOUR_ADMOB_UNIT_ID";
    public static readonly string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public static readonly string[] SKUs = { "killthezombiescoins100", "killthezombiescoins700", "killthezombiescoins1200", "killthezombiesremove" };
}

public class ChartboostEventListener
{
    /// <summary>
    /// Called with whether the video was watched to the end when it closes; when null, no result is
    /// reported.
    /// </summary>
    public Action<bool> CompleteRewardedVideoDelegate { get; set; }

    /// <summary>
    /// Subscribes to Chartboost's static events, so each new instance adds another set of handlers;
    /// initIAP creates only one.
    /// </summary>
    public ChartboostEventListener()
    {
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;

        CompleteRewardedVideoDelegate = null;
        isComplete = false;
    }

    private void OnDestroy()
    {
        ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
    }

    /// <summary>
    /// Set by completion and cleared by dismissal or after each reported close; its value when the
    /// video closes is what the delegate receives.
    /// </summary>
    private bool isComplete = false;

    void didCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        Debug.Log("Chartboost: didCacheInterstitial '" + location + "'");
    }

    void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError err)
    {
        Debug.Log("Chartboost:" + err);
    }

    /// <summary>
    /// Returning true lets the SDK go ahead and display the interstitial.
    /// </summary>
    bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        Debug.Log("Chartboost: shouldDisplayInterstitial '" + location + "'");
        return true;
    }

    void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
    {
        Debug.Log("Chartboost: didCacheRewardedVideo '" + location + "'");
    }

    /// <summary>
    /// Returning true lets the SDK go ahead and display the rewarded video.
    /// </summary>
    bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
        Debug.Log("Chartboost: shouldDisplayRewardedVideo '" + location + "'");
        return true;
    }

    void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError err)
    {
        Debug.Log("Chartboost:" + err);
    }

    /// <summary>
    /// For example, completion followed by close passes true, while a close with no completion
    /// before it passes false.
    /// </summary>
    void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
    {
        if (CompleteRewardedVideoDelegate != null)
        {
            CompleteRewardedVideoDelegate(isComplete);
            isComplete = false;
        }
    }

    /// <summary>
    /// Only marks completion; the reward amount is not used.
    /// </summary>
    void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
    {
        isComplete = true;
    }

    void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
    {
        isComplete = false;
    }
}

/// <summary>
/// Bridges Google Play billing's purchase answers to the callbacks of the pending purchase, then
/// clears both so that purchaseProduct accepts the next one.
/// </summary>
public class GoogleIABEventListener
{
    public Action<string> PurchaseSuccessCallback { get; set; }
    public Action<string> PurchaseFailCallback { get; set; }

    /// <summary>
    /// Subscribes to the static billing events. initIAP makes at most one instance, because setting
    /// Market to GooglePlay stops it from running again.
    /// </summary>
    public GoogleIABEventListener()
    {
        GoogleIAB.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIAB.purchaseFailedEvent += purchaseFailedEvent;
    }

    /// <summary>
    /// Passes the purchased SKU to the success callback unchanged.
    /// </summary>
    void purchaseSucceededEvent(string sku)
    {
        if (PurchaseSuccessCallback != null)
        {
            PurchaseSuccessCallback(sku);
        }
        PurchaseSuccessCallback = null;
        PurchaseFailCallback = null;
    }

    /// <summary>
    /// Passes billing's failure text to the fail callback.
    /// </summary>
    void purchaseFailedEvent(string error)
    {
        if (PurchaseFailCallback != null)
        {
            PurchaseFailCallback(error);
        }
        PurchaseSuccessCallback = null;
        PurchaseFailCallback = null;
    }
}

/// <summary>
/// Bridges Amazon's purchase answers to the callbacks of the pending purchase, then clears both so
/// that purchaseProduct accepts the next one.
/// </summary>
public class AmazonIAPEventListener
{
    public Action<string> PurchaseSuccessCallback { get; set; }
    public Action<string> PurchaseFailCallback { get; set; }

    /// <summary>
    /// Subscribes to Amazon's static purchase events. initIAP makes at most one instance, because
    /// setting Market to Amazon stops it from running again.
    /// </summary>
    public AmazonIAPEventListener()
    {
        AmazonIAP.purchaseSucceededEvent += purchaseSucceededEvent;
        AmazonIAP.purchaseFailedEvent += purchaseFailedEvent;
    }

    void purchaseSucceededEvent(string sku)
    {
        if (PurchaseSuccessCallback != null)
        {
            PurchaseSuccessCallback(sku);
        }
        PurchaseSuccessCallback = null;
        PurchaseFailCallback = null;
    }

    void purchaseFailedEvent(string error)
    {
        if (PurchaseFailCallback != null)
        {
            PurchaseFailCallback(error);
        }
        PurchaseSuccessCallback = null;
        PurchaseFailCallback = null;
    }
}

/// <summary>
/// Loads a StartApp ad on start and quits the app on the back key unless the wrapper takes the
/// press.
/// </summary>
public class StartAppBackPlugin : MonoBehaviour
{
    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }

    void Update()
    {
        // Unity reports Android's back button as Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // onBackPressed is given this object's name, and only a false answer quits the app.
            if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
            {
                exit();
            }
        }
    }

    void exit()
    {
        Application.Quit();
    }
}
