/*
 * Shows the revive panel with a close button. While active, it listens for the revive button, the
 * close button and the end of a rewarded video. Revive asks AdsCtrl for a video, and a finished
 * video restarts the level through GameEvent. Close moves to GameOver. All three subscriptions are
 * made in Start and removed in Stop.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// Offers a revive for watching a video: a finished video restarts the level, keeping the
    /// coin taken; closing leads to the game over screen with its bonuses.
    /// </summary>
    public class MenuStateReviveForVideo : MenuState
    {
        private Settings settings;

        public MenuStateReviveForVideo(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            menuHandler.BtnClose.SetActive(true);
            settings.PanelRevive.SetActive(true);
            MenuEvent.OnBtnRevive += ClickBtnRevive;
            MenuEvent.OnBtnClose += ClickBtnClose;
            // The video result arrives through AdsCtrl's static event, so it is heard only while
            // this state is current; a video that finishes after Stop restarts nothing.
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }
        private void ClickBtnRevive()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // Only requests the video. The restart waits for RewVideoFinished.
            AdsCtrl.GetInstance().RewardedVideo();
        }
        private void RewVideoFinished()
        {
            // The restart goes through GameEvent rather than ChangeState, so the listeners of that
            // event decide what follows.
            GameEvent.OnRestartLevel(false);
        }
        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // Closing leads to GameOver with true, the same argument RateUs passes.
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
        public override void Stop()
        {
            MenuEvent.OnBtnRevive -= ClickBtnRevive;
            MenuEvent.OnBtnClose -= ClickBtnClose;
            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;
            settings.PanelRevive.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelRevive;

            public GameObject PanelRevive { get { return panelRevive; } }
        }
    }
}
