/*
 * Shows the faded background and the gift panel. While active, it answers the open-gift button by
 * drawing a random coin amount and moving to EarnCoins with it. Start subscribes and Stop
 * unsubscribes, so each Start needs a Stop before the next, or the handler runs twice per click.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// A gift box; opening it earns a random number of coins.
    /// </summary>
    public class MenuStateGift : MenuState
    {
        private Settings settings;

        public MenuStateGift(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelGift.SetActive(true);
            MenuEvent.OnBtnOpenGift += ClickBtnOpenGift;
        }
        private void ClickBtnOpenGift()
        {
            // The click sound plays only when a clip is set.
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // The bounds come from MenuHandler's ads data, and the drawn amount travels to
            // EarnCoins as its argument.
            int randomCoins = Tools.RandomInt(menuHandler.AdsDataObj.minCoins, menuHandler.AdsDataObj.maxCoins);
            menuHandler.ChangeState(MenuStates.EarnCoins, randomCoins);
        }
        public override void Stop()
        {
            // Stop undoes Start in reverse order: handler first, then the panel and background.
            MenuEvent.OnBtnOpenGift -= ClickBtnOpenGift;
            settings.PanelGift.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelGift;

            public GameObject PanelGift { get { return panelGift; } }
        }
    }
}
