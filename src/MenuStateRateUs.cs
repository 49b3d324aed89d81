/*
 * Shows the rate-us panel with the close button over a faded background. Rating opens the store
 * page for the current platform, and either button then moves to GameOver. Start subscribes both
 * handlers and Stop removes them, so they act only while this state is current.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// Asks for a rating: rating opens the store page of the platform; either way the game over
    /// screen follows, with its bonuses.
    /// </summary>
    public class MenuStateRateUs : MenuState
    {
        private Settings settings;

        public MenuStateRateUs(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            menuHandler.BtnClose.SetActive(true);
            settings.PanelRateUs.SetActive(true);
            // Both handlers are static event subscriptions and must be removed in Stop, or another
            // state's close button would also trigger this one.
            MenuEvent.OnBtnRate += ClickBtnRate;
            MenuEvent.OnBtnClose += ClickBtnClose;
        }
        private void ClickBtnRate()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // Only iPhone gets the iOS address. Every other platform, the editor included, gets
            // the Android one.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                Application.OpenURL(menuHandler.RateDataObj.urlIOS);
            else
                Application.OpenURL(menuHandler.RateDataObj.urlAndroid);
            // Rating and closing both move to GameOver with the same true argument.
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
        public override void Stop()
        {
            // Stop reverses Start, taking the handlers off before hiding the panel, close button
            // and background.
            MenuEvent.OnBtnRate -= ClickBtnRate;
            MenuEvent.OnBtnClose -= ClickBtnClose;
            settings.PanelRateUs.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelRateUs;

            public GameObject PanelRateUs { get { return panelRateUs; } }
        }
    }
}
