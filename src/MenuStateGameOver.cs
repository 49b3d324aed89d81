/*
 * Game-over screen state: Start saves the button scales and fills the panel with best level,
 * coins, reached level and sound icon. It may reveal one bonus button (gift first, else rewarded
 * video) with a looping swing-and-pulse tween, and pulses the themes button when any locked theme
 * is affordable. MenuEvent button events and the AdsCtrl ad-finished event are handled only
 * between Start and Stop. The handlers play the click sound, then change state, start the rewarded
 * ad, open a link, restart the game or toggle sound. Stop kills tweens, restores scales and hides
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateGameOver : MenuState
    {
        private Settings settings;
        /// <summary>
        /// Scales read at Start so Stop can undo the pulse tween, which changes localScale.
        /// </summary>
        private Vector3 initBtnGiftScale;
        private Vector3 initBtnRewVideoScale;
        private Vector3 initBtnThemeScale;

        private Sequence seqBonusAngles;
        private Sequence seqBonusScale;

        private Sequence seqThemeAngles;
        private Sequence seqThemeScale;

        /// <summary>
        /// Set only by the constructor; when no bool argument is given, as from
        /// MenuHandler.GameOver or MenuStateEarnCoins, it is false and no bonus button shows.
        /// </summary>
        private bool useBonuses;

        private int giftCount;
        private int rewVideoCount;

        private string rewardedVideoZone;

        public MenuStateGameOver(Settings settings, MenuHandler menuHandler, bool useBonuses = false) : base(menuHandler)
        {
            this.settings = settings;
            this.useBonuses = useBonuses;
        }

        public override void Start()
        {
            initBtnGiftScale = settings.BtnGift.localScale;
            initBtnRewVideoScale = settings.BtnRewVideo.localScale;
            initBtnThemeScale = settings.BtnThemes.localScale;

            settings.BtnRewVideo.gameObject.SetActive(false);
            settings.BtnGift.gameObject.SetActive(false);
            settings.SignNewTheme.SetActive(false);
            // The themes button can be left tilted by an earlier swing tween; it starts level
            // here.
            settings.BtnThemes.localEulerAngles = Vector3.zero;

            settings.PanelGameOver.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(true);

            settings.TxtBestLvlNumb.text = ""+PrefsCenter.LvlBestScore;
            settings.TxtCoinsQTY.text = ""+PrefsCenter.CoinsCount;
            settings.TxtLvlAchieve.text = "LEVEL " + menuHandler.LevelScore;

            settings.IconSound.sprite = PrefsCenter.IsSoundOn == false ? settings.SoundOff : settings.SoundOn;

            rewVideoCount = PrefsCenter.GameOversCount;

            // Allows at most one bonus button per game over; the gift check runs first and wins.
            bool bonusFoundedForAnimation = false;

            if(useBonuses)
            {
                // The gift shows once at least GiftShowEvery game overs have passed since the last
                // gift. Example: GameOversCount 7, GiftCount 2, GiftShowEvery 5 gives 5 >= 5, so
                // the gift shows and GiftCount becomes 7, making 12 the next count that qualifies.
                if (Mathf.Abs( PrefsCenter.GameOversCount - PrefsCenter.GiftCount) >= settings.GiftShowEvery && !bonusFoundedForAnimation)
                {
                    bonusFoundedForAnimation = true;
                    settings.BtnGift.gameObject.SetActive(true);
                    BtnsAnimation(settings.BtnGift, initBtnGiftScale, 1.2f, seqBonusAngles, seqBonusScale);
                    PrefsCenter.GiftCount = PrefsCenter.GameOversCount;

                }

                // Same counting against the ad data's coinsRewFrequency; the counter moves only
                // when an ad is ready, so an unready ad leaves the video offer due at the next
                // game over.
                if(Mathf.Abs(PrefsCenter.GameOversCount - PrefsCenter.RewVideoCount) >= menuHandler.AdsDataObj.coinsRewFrequency && !bonusFoundedForAnimation)
                {
                    if(AdsCtrl.GetInstance().IsUnityAdsReady())
                    {
                        bonusFoundedForAnimation = true;
                        PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount;
                        settings.BtnRewVideo.gameObject.SetActive(true);
                        BtnsAnimation(settings.BtnRewVideo, initBtnRewVideoScale, 1.2f, seqBonusAngles, seqBonusScale);
                    }
                }
            }

            // Stops at the first NeedCoins theme the saved coin total covers, so the sign and
            // pulse start once at most.
            foreach (var theme in menuHandler.MenuThemes)
            {
                if(theme.CurrentState == MenuTheme.States.NeedCoins)
                {
                    if (PrefsCenter.CoinsCount >= theme.CoinsNeed)
                    {
                        settings.SignNewTheme.SetActive(true);
                        BtnsAnimation(settings.BtnThemes, initBtnThemeScale, 1.05f, seqThemeAngles, seqThemeScale);
                        break;
                    }
                }
            }
            // Handlers are added after the UI is set up and removed in Stop.
            MenuEvent.OnBtnThemesShow += ClickBtnThemesShow;
            MenuEvent.OnBtnLike += ClickBtnLike;
            MenuEvent.OnBtnGift += ClickBtnGift;
            MenuEvent.OnBtnSound += BtnSound;
            MenuEvent.OnBtnRewVideo4Coins += RewardedVideoWatch;
            MenuEvent.OnBtnRestart += ClickBtnRestart;
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
            // DOTween.Clear kills every running tween, including the endless loops from
            // BtnsAnimation, before the scales are reset.
            DOTween.Clear();
            MenuEvent.OnBtnThemesShow -= ClickBtnThemesShow;
            MenuEvent.OnBtnLike -= ClickBtnLike;
            MenuEvent.OnBtnGift -= ClickBtnGift;
            MenuEvent.OnBtnSound -= BtnSound;
            MenuEvent.OnBtnRewVideo4Coins -= RewardedVideoWatch;
            MenuEvent.OnBtnRestart -= ClickBtnRestart;
            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            settings.BtnGift.localScale = initBtnGiftScale;
            settings.BtnRewVideo.localScale = initBtnRewVideoScale;
            settings.BtnThemes.localScale = initBtnThemeScale;
            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelGameOver.SetActive(false);
        }

        /// <summary>
        /// Starts two endless two-step sequences on the button: a Z swing from -24 to +24 degrees
        /// and back, and a scale to initScale times scaler in x and y and back, each step 1.1
        /// seconds. Example: scaler 1.2 on scale (1,1,1) pulses between (1.2,1.2,1) and (1,1,1).
        /// </summary>
        private void BtnsAnimation(Transform trans, Vector3 initScale, float scaler, Sequence seqAngles, Sequence seqScale)
        {
            int angle = -24;

            trans.SetAngleZ(angle);

            Vector3 vectorRightAngle = new Vector3(trans.localRotation.x, trans.localRotation.y, - angle);
            Vector3 vectorLeftAngle = new Vector3(trans.localRotation.x, trans.localRotation.y, angle);
            Vector3 vectorEffectPulsationScaleMax = new Vector3(initScale.x * scaler, initScale.y * scaler, initScale.z);
            Vector3 vectorEffectPulsationScaleMin = initScale;

            float animDuration = 1.1f;

            seqAngles = DOTween.Sequence();
            seqAngles.Append(trans.DOLocalRotate(vectorRightAngle, animDuration, RotateMode.Fast));
            seqAngles.Append(trans.DOLocalRotate(vectorLeftAngle, animDuration, RotateMode.Fast));
            // -1 loops forever; the loop ends only when the tweens are killed, as in Stop.
            seqAngles.SetLoops(-1);

            seqScale = DOTween.Sequence();
            seqScale.Append(trans.DOScale(vectorEffectPulsationScaleMax, animDuration));
            seqScale.Append(trans.DOScale(vectorEffectPulsationScaleMin, animDuration));
            seqScale.SetLoops(-1);
        }

        private void RewardedVideoWatch()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }

            // Coins are granted only when AdsCtrl raises OnRewVideoFinished while this state is
            // subscribed.
            AdsCtrl.GetInstance().RewardedVideo();
        }

        private void RewVideoFinished()
        {
            // The reward comes from the ad data's minCoins and maxCoins and is handed to
            // MenuStateEarnCoins as its constructor argument.
            int randomCoins = Tools.RandomInt(menuHandler.AdsDataObj.minCoins, menuHandler.AdsDataObj.maxCoins);
            menuHandler.ChangeState(MenuStates.EarnCoins, randomCoins);
        }

        private void ClickBtnThemesShow()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            menuHandler.ChangeState(MenuStates.ThemeShow);
        }
        
        private void ClickBtnLike()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }

            Application.OpenURL(settings.LinkToLike);
        }

        private void ClickBtnRestart()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            GameEvent.OnRestartGame();
        }

        private void BtnSound()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }

            // Flips the saved flag, icon and menu audio volume together, using the same 0 or 1
            // values as MenuHandler.Initialize.
            if (PrefsCenter.IsSoundOn)
            {
                PrefsCenter.IsSoundOn = false;
                settings.IconSound.sprite = settings.SoundOff;
                menuHandler.AudioSource.volume = 0;
            }
            else
            {
                PrefsCenter.IsSoundOn = true;
                settings.IconSound.sprite = settings.SoundOn;
                menuHandler.AudioSource.volume = 1;
            }
        }
        private void ClickBtnGift()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            menuHandler.ChangeState(MenuStates.Gift);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelGameOver;
            [SerializeField] private Transform btnGift;
            [SerializeField] private Transform btnRewVideo;
            [SerializeField] private Transform btnThemes;
            [SerializeField] private Text txtBestLvlNumb;
            [SerializeField] private Text txtLvlAchieve;
            [SerializeField] private Text txtCoinsQTY;
            [SerializeField] private Image iconSound;
            [SerializeField] private Sprite soundOn;
            [SerializeField] private Sprite soundOff;
            /// <summary>
            /// Game overs required between gift offers, from 1 to 15 in the inspector.
            /// </summary>
            [SerializeField,Range(1,15), Space(5)] private int giftShowEvery;
            [SerializeField] private GameObject signNewTheme;
            [SerializeField, Space(5)] private string linkToLike;

            public GameObject PanelGameOver { get { return panelGameOver; } }
            public Transform BtnGift { get { return btnGift; } }
            public Transform BtnRewVideo { get { return btnRewVideo; } }
            public Transform BtnThemes { get { return btnThemes; } }
            public Text TxtBestLvlNumb { get { return txtBestLvlNumb; } }
            public Text TxtLvlAchieve { get { return txtLvlAchieve; } }
            public Text TxtCoinsQTY { get { return txtCoinsQTY; } }
            public Sprite SoundOn { get { return soundOn; } }
            public Sprite SoundOff { get { return soundOff; } }
            public Image IconSound { get { return iconSound; } }
            public GameObject SignNewTheme { get { return signNewTheme; } }
            public int GiftShowEvery { get { return giftShowEvery; } }
            public string LinkToLike { get { return linkToLike; } }
        }
    }
}
