// Stand-in for the AppLovin SDK (AppLovin): a preload makes one interstitial ready, a show uses it.
using UnityEngine;

public static class AppLovin
{
    static bool ready;

    public static void SetSdkKey(string key) { }

    public static void InitializeSdk() => Debug.Log("AppLovin: SDK set up");

    public static void PreloadInterstitial() => ready = true;

    public static bool HasPreloadedInterstitial() => ready;

    public static void ShowInterstitial()
    {
        if (ready)
            Debug.Log("AppLovin: interstitial shown");
        ready = false;
    }
}
