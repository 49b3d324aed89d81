/*
 * Shows the in-game panel and the clock, then counts Update's deltaTime until the set seconds have
 * passed. It then moves to InGameStart, and Stop hides the clock and panel again.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// A countdown before play goes on: the clock's indicator empties from full over the set
    /// seconds, then play starts.
    /// </summary>
    public class MenuStateTimerShow : MenuState
    {
        private Settings settings;
        /// <summary>
        /// Seconds added up across Updates. Start does not set it back to zero.
        /// </summary>
        private float timePassed;

        public MenuStateTimerShow(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.Clock.gameObject.SetActive(true);
            // Starts full so the first frame shows the whole countdown.
            menuHandler.Indicator.fillAmount = 1;
        }
        public override void Update()
        {
            timePassed += Time.deltaTime;
            if (timePassed < settings.Seconds)
            {
                // With 3 seconds set, 1.5 seconds in, the indicator is at 0.5.
                menuHandler.Indicator.fillAmount = 1 - timePassed / settings.Seconds;
            }
            else
            {
                menuHandler.Indicator.fillAmount = 0;
                // Once the set time is reached, the fill is pinned at 0 and play starts. A setting
                // of 0 ends the countdown on the first Update.
                menuHandler.ChangeState(MenuStates.InGameStart);
            }
        }
        public override void Stop()
        {
            menuHandler.Clock.gameObject.SetActive(false);
            menuHandler.PanelInGame.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private float seconds;

            public float Seconds { get { return seconds; } }
        }
    }
}
