/*
 * Shows the themes panel with a close button. A theme button's name is matched against
 * MenuHandler's themes: an owned theme is applied, and a locked one is bought and applied when the
 * saved coins cover its cost. Applying raises OnThemeChange and refreshes every theme's status.
 * Closing returns to GameOver.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// The themes shop: an unlocked theme is applied for free, a locked one is bought when the
    /// coins are enough and then applied.
    /// </summary>
    public class MenuStateTheme : MenuState
    {
        private Settings settings;

        public MenuStateTheme(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            menuHandler.BtnClose.SetActive(true);
            settings.PanelThemes.SetActive(true);
            MenuEvent.OnBtnTheme += ClickBtnTheme;
            MenuEvent.OnBtnClose += ClickBtnClose;
        }
        private void ClickBtnTheme(string themeName)
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            foreach (var theme in menuHandler.MenuThemes)
            {
                // The match ignores case, so "normal" picks a theme named Normal, and every theme
                // with that name is handled.
                if (theme.Name.ToLower() != themeName.ToLower())
                    continue;

                // Select marks a theme already owned, applied at no cost.
                if (theme.CurrentState == MenuTheme.States.Select)
                {
                    ApplyTheme(theme);
                }
                else if (theme.CurrentState == MenuTheme.States.NeedCoins && PrefsCenter.CoinsCount >= theme.CoinsNeed)
                {
                    // Coins are taken before the unlock is saved: with 100 coins and a cost of 60,
                    // 40 remain. Too few coins, or any other state, does nothing.
                    PrefsCenter.CoinsCount -= theme.CoinsNeed;
                    // The unlock key is Constants._isUnlocked followed by the lower-case name, so
                    // it is the same for any spelling of the name.
                    PlayerPrefsX.SetBool(Constants._isUnlocked + theme.Name.ToLower(), true);
                    ApplyTheme(theme);
                }
            }
        }
        private void ApplyTheme(MenuTheme theme)
        {
            MenuEvent.OnThemeChange(theme.Name);
            // The refresh after the change lets the shop show the new selection and ownership.
            menuHandler.MenuThemesStatus();
        }
        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // Unlike RateUs and Revive, closing here passes no argument to GameOver.
            menuHandler.ChangeState(MenuStates.GameOver);
        }
        public override void Stop()
        {
            MenuEvent.OnBtnTheme -= ClickBtnTheme;
            MenuEvent.OnBtnClose -= ClickBtnClose;
            settings.PanelThemes.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelThemes;

            public GameObject PanelThemes { get { return panelThemes; } }
        }
    }
}
