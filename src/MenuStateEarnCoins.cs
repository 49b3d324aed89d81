/*
 * Shows the coins-earned panel over the faded background with the amount the state was created
 * with; when MenuEvent.OnGetCoins fires, the amount is added to the saved coin total and the menu
 * returns to the game-over state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace QuickGolf
{
    public class MenuStateEarnCoins : MenuState
    {
        private Settings settings;
        private int coinsEarned;

        public MenuStateEarnCoins(Settings settings, MenuHandler menuHandler, int coinsEarned) : base(menuHandler)
        {
            this.settings = settings;
            this.coinsEarned = coinsEarned;
        }
        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelCoinsEarned.SetActive(true);
            settings.TxtEarnedCoins.text = ""+coinsEarned;
            // Subscribed only while this state is active; Stop removes the handler before hiding
            // the panel.
            MenuEvent.OnGetCoins += GetCoins;
        }
        private void GetCoins()
        {
            PrefsCenter.CoinsCount += coinsEarned;
            // Passing no extra argument leaves MenuStateGameOver's useBonuses false, so the gift
            // and video buttons stay hidden on return. This call runs Stop on this state first,
            // after the coins are saved.
            menuHandler.ChangeState(MenuStates.GameOver);
            menuHandler.AudioSource.PlayOneShot(settings.ClipGetCoins, settings.VolumeGetCoins);
        }
        public override void Stop()
        {
            MenuEvent.OnGetCoins -= GetCoins;
            settings.PanelCoinsEarned.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private Text txtEarnedCoins;
            [SerializeField] private GameObject panelCoinsEarned;
            [SerializeField] private AudioClip getCoins;
            [SerializeField, Range(0,1)] private float volumeGetCoins;

            public Text TxtEarnedCoins { get { return txtEarnedCoins; } }
            public GameObject PanelCoinsEarned { get { return panelCoinsEarned; } }
            public AudioClip ClipGetCoins { get { return getCoins; } }
            public float VolumeGetCoins { get { return volumeGetCoins; } }
        }
    }
}
