/*
 * Wraps two ad services behind a lazily created singleton. AdMob interstitials use a unit id
 * chosen by platform and are reloaded right after each showing. Unity Ads rewarded videos raise a
 * static event only when watched to the end. InitAdmob must run first, since it sets the id and
 * starts the first load.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

namespace QuickGolf {
    public class AdsCtrl {
        private static AdsCtrl instance;
        private string idInter ,rewardedVideoZone;
        private InterstitialAd interstitial;
        /// <summary>
        /// The empty delegate lets the event be raised with no subscribers without throwing.
        /// </summary>
        public static event Action OnRewVideoFinished = delegate {};

        public static AdsCtrl GetInstance () {
            if (instance == null)
                instance = new AdsCtrl ();
            return instance;
        }

        public void InitAdmob (InitData initDataObj) {
            // Every platform other than iPhone takes the Android id.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                idInter = initDataObj.Ads.admobIdAndroid;
            else
                idInter = initDataObj.Ads.admobIdIOS;
            InterstitialRequest ();
        }

        public void AdmobShowinterstitial () {
            if (interstitial != null && interstitial.IsLoaded ()) {
                interstitial.Show ();
                // Starts loading the next ad at once, so a later call can find one ready.
                InterstitialRequest ();
            }
        }

        private void InterstitialRequest () {
            interstitial = new InterstitialAd (idInter);
            interstitial.LoadAd (new AdRequest.Builder ().Build ());
        }

        public void RewardedVideo () {
            if (IsUnityAdsReady ()) {
                Advertisement.Show (rewardedVideoZone, new ShowOptions () {
                    resultCallback = result => {
                        if (result == ShowResult.Finished) {
                            OnRewVideoFinished ();
                        }
                    }
                });
            }
        }

        public bool IsUnityAdsReady () {
            // Tries two placement names in order and leaves the field set to the first one ready.
            // RewardedVideo relies on this to show that placement.
            rewardedVideoZone = "rewardedVideo";
            if (Advertisement.IsReady (rewardedVideoZone))
                return true;
            rewardedVideoZone = "rewardedVideoZone";
            if (Advertisement.IsReady (rewardedVideoZone))
                return true;
            return false;
        }

    }
}
