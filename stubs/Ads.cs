// Stand-ins for the ad services, which cannot be reached here: Unity Ads (ready unless a test turns
// it off; a shown video finishes) and AdMob interstitials (an ad loads at once and shows once). What
// would appear on screen is reported through Debug.Log.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Whether a video is ready; only a test turns it off.</summary>
        public static bool isReady = true;

        public static bool IsReady(string placementId) { return isReady; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads video shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        private string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("AdMob interstitial shown: " + adUnitId);
        }
    }
}
