using System;

namespace QuickGolf
{
    /// <summary>
    /// Gameplay events. The empty default handlers let each be raised with no subscribers.
    /// </summary>
    public static class GameEvent
    {
        public static Action OnNewSpot = delegate {};
        public static Action OnRestartGame = delegate {};
        public static Action<bool> OnRestartLevel = delegate {};
        public static Action OnBallInHole = delegate {};
        public static Action OnCoinTaken = delegate {};
        public static Action OnBallLost = delegate {};
    }
}
