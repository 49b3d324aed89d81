/*
 * Static properties that read and write each saved value straight through PlayerPrefs, or
 * PlayerPrefsX for booleans, under a fixed key. Nothing is cached, so every read sees the last
 * write.
 */
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// The saved player data, kept in PlayerPrefs.
    /// </summary>
    public static class PrefsCenter
    {
        public static bool IsSoundOn
        {
            // Sound defaults to on when nothing is saved.
            get { return PlayerPrefsX.GetBool("IsSoundOn", true); }
            set { PlayerPrefsX.SetBool("IsSoundOn", value); }
        }
        public static string CurrentTheme
        {
            // An empty string means no theme has been saved yet.
            get { return PlayerPrefs.GetString("CurrentTheme", ""); }
            set { PlayerPrefs.SetString("CurrentTheme", value); }
        }
        public static int CoinsCount
        {
            // Unsaved counts read as 0, and IsTutorialPassed reads as false.
            get { return PlayerPrefs.GetInt("CoinsCount"); }
            set { PlayerPrefs.SetInt("CoinsCount", value); }
        }
        public static int LvlBestScore
        {
            get { return PlayerPrefs.GetInt("LvlBestScore"); }
            set { PlayerPrefs.SetInt("LvlBestScore", value); }
        }
        public static int GameOversCount
        {
            get { return PlayerPrefs.GetInt("GameOversCount"); }
            set { PlayerPrefs.SetInt("GameOversCount", value); }
        }
        public static int GiftCount
        {
            get { return PlayerPrefs.GetInt("GiftCount"); }
            set { PlayerPrefs.SetInt("GiftCount", value); }
        }
        public static int RewVideoCount
        {
            get { return PlayerPrefs.GetInt("RewVideoCount"); }
            set { PlayerPrefs.SetInt("RewVideoCount", value); }
        }
        public static bool IsTutorialPassed
        {
            get { return PlayerPrefsX.GetBool("IsTutorialPassed"); }
            set { PlayerPrefsX.SetBool("IsTutorialPassed", value); }
        }
    }
}
