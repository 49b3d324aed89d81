/*
 * The menu screens MenuHandler can switch between.
 */
namespace QuickGolf
{
    public enum MenuStates
    {
        InGameStart,
        InGameTimer,
        GameOver,
        ShowText,
        RateUs,
        Gift,
        ThemeShow,
        Revive4Video,
        EarnCoins,
        Tutorial
    }
}
