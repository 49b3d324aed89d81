/*
 * Holds the menu's button events as static delegates, each starting with an empty handler so it
 * can be raised before any screen subscribes. Game.Start in the tests cuts each one back to that
 * first handler, which clears old subscribers for a fresh game.
 */
using System;

namespace QuickGolf
{
    /// <summary>
    /// Raised by the menu buttons; the screen that is shown listens to its own buttons.
    /// </summary>
    public static class MenuEvent
    {
        public static Action OnGetCoins = delegate {};
        public static Action OnBtnThemesShow = delegate {};
        public static Action OnBtnLike = delegate {};
        public static Action OnBtnGift = delegate {};
        public static Action OnBtnSound = delegate {};
        public static Action OnBtnRewVideo4Coins = delegate {};
        public static Action OnBtnRestart = delegate {};
        public static Action<string> OnThemeChange = delegate {};
        public static Action OnBtnClose = delegate {};
        public static Action OnBtnRate = delegate {};
        public static Action OnBtnOpenGift = delegate {};
        public static Action OnBtnRevive = delegate {};
        public static Action<string> OnBtnTheme = delegate {};
    }
}
