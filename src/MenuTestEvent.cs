/*
 * Static delegates that open each menu state directly, with ShowText taking a string and EarnCoins
 * an int.
 */
using System;

namespace QuickGolf
{
    /// <summary>
    /// Opens a menu screen directly; MenuHandler listens to each.
    /// </summary>
    public static class MenuTestEvent
    {
        /// <summary>
        /// Each starts as an empty delegate, so raising one with no listener does nothing instead
        /// of throwing.
        /// </summary>
        public static Action InGameStart = delegate {};
        public static Action InGameTimer = delegate {};
        public static Action GameOver = delegate {};
        public static Action RateUs = delegate {};
        public static Action Gift = delegate {};
        public static Action ThemeShow = delegate {};
        public static Action RewardedVideo = delegate {};
        public static Action Tutorial = delegate {};
        public static Action<string> ShowText = delegate {};
        public static Action<int> EarnCoins = delegate {};
    }
}
