// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a banner view that loads, shows and
// hides. AdPosition is the project's own SDK fragment in src/, so the view takes it as an Enum.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly Enum position;
        internal bool visible;

        public BannerView(string adUnitId, AdSize adSize, Enum position) { this.position = position; }

        // A loaded banner shows at once.
        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: banner loaded");
            Show();
        }

        public void Show()
        {
            visible = true;
            Debug.Log("AdMob: banner shown at " + position);
        }

        public void Hide()
        {
            visible = false;
            Debug.Log("AdMob: banner hidden");
        }
    }
}
