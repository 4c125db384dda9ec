// Stand-in for the StartApp SDK (StartApp): banners print, loadAd readies one ad that the back key shows.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum BannerType { STANDARD }

        public enum BannerPosition { BOTTOM }

        static bool adReady;

        public static void addBanner(BannerType type, BannerPosition position) => Debug.Log("StartApp: " + type + " banner at " + position);

        public static void loadAd() => adReady = true;

        /// <summary>Shows the ready ad and takes the key, else leaves the key to the game.</summary>
        public static bool onBackPressed(string gameObjectName)
        {
            if (!adReady)
                return false;
            adReady = false;
            Debug.Log("StartApp: ad shown on back key");
            return true;
        }
    }
}
