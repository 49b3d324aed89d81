/*
 * Loads two configuration objects, RateData and AdsData, once from JSON text assets under a
 * Resources folder and exposes them as read-only properties. A missing asset is logged and leaves
 * its property null, and the null checks log again. The two serializable classes mirror the JSON
 * field names that JsonUtility maps onto.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class InitData
    {
        public InitData()
        {
            // The path is relative to a Resources folder and has no file extension.
            TextAsset jsonRate = Resources.Load(Constants._pathRateData) as TextAsset;
            if(jsonRate != null)
                Rate = JsonUtility.FromJson<RateData>(jsonRate.text);
            else
                Debug.LogError("Count find file at path Resources/" + Constants._pathRateData);
            
            TextAsset jsonAds = Resources.Load(Constants._pathAdsData) as TextAsset;
            if(jsonAds != null)
                Ads = JsonUtility.FromJson<AdsData>(jsonAds.text);
            else
                Debug.LogError("Count find file at path Resources/" + Constants._pathAdsData);

            if(Rate == null)
                Debug.LogError("Rate data is null");

            if(Ads == null)
                Debug.LogError("Ads data is null");
        }
        
        public RateData Rate{get; private set;}
        public AdsData Ads{get; private set;}

    }

    /// <summary>
    /// Field names must match the JSON keys; keys missing from the JSON leave the defaults.
    /// </summary>
    [System.Serializable]
    public class RateData
    {
        public bool   isEnabled;
        public string urlAndroid;
        public string urlIOS;
        public int    showAfter;
    }

    [System.Serializable]
    public class AdsData
    {
        public bool isUnityEnabled;
        public int  revivePassedLevel;
        public int  reviveShowEvery;
        public int  coinsRewFrequency;
        public int  minCoins;
        public int  maxCoins;
        
        public bool isAdmobEnabled;
        public string admobIdAndroid;
        public string admobIdIOS;
        public int  interAdChance;        
    }
}
