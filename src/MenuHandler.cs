/*
 * Runs the in-game menu as a state machine: static MenuTestEvent events are mapped to MenuStates
 * values, and ChangeState stops the current MenuState, asks MenuStateFactory for the next one and
 * starts it. Each frame Tick hands control to the active state's Update. The handler also exposes
 * the scene's serialized UI, audio and game data through pass-through properties, so states reach
 * all of it through the MenuHandler they receive. At start it builds one MenuTheme per child of
 * the themes container and marks each as active, selectable or locked from saved prefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace QuickGolf
{
    public class MenuHandler : IInitializable, ITickable, IDisposable
    {
        private MenuSettings settings;

        [Inject] private GameController gameCtrl;
        [Inject] private ThemesController themCtrl;

        /// <summary>
        /// The live state object; null until the first ChangeState, and the only one that receives
        /// Update and Stop calls.
        /// </summary>
        private MenuState state;

        private MenuStateFactory stateFactory;

        /// <summary>
        /// Filled once in Initialize, in hierarchy order; MenuStateGameOver reads it to decide
        /// whether a locked theme is affordable.
        /// </summary>
        private List<MenuTheme> menuThemes = new List<MenuTheme>();

        public MenuHandler(MenuSettings settings, MenuStateFactory stateFactory, AsyncProcessor asyncProcessor)
        {
            this.stateFactory = stateFactory;
            this.settings = settings;
            Async = asyncProcessor;
        }

        public MenuStates State { get; private set; }
        public GameObject PanelInGame { get { return settings.panelInGame; } }

        public List<MenuTheme> MenuThemes { get { return menuThemes; } }

        public GameObject BackGroundFaded { get { return settings.backGroundFade; } }
        public GameObject BtnClose { get { return settings.btnClose; } }

        public Text TxtGameState { get { return settings.TxtGameState; } }
        public Text TxtLevelNumb { get { return settings.TxtLevelNumb; } }
        public Image Indicator { get { return settings.indicator; } }

        public RectTransform Clock { get { return settings.clock; } }

        public int LevelScore { get { return gameCtrl.LevelScore; } }
        public AdsData AdsDataObj { get { return gameCtrl.InitDataObj.Ads; } }
        public RateData RateDataObj { get { return gameCtrl.InitDataObj.Rate; } }
        public AsyncProcessor Async { get; private set; }
        public AudioSource AudioSource { get { return settings.MenuAudioSrc; } }
        public AudioClip Click { get { return settings.Click; } }
        public float VolumeClick { get { return settings.VolumeClick; } }

        /// <summary>
        /// Event handlers are added only here and removed in Dispose, so calling Initialize twice
        /// would run every transition twice.
        /// </summary>
        public void Initialize()
        {
            // Volume is 0 or 1 from the saved sound flag, the same two values the game-over sound
            // button writes.
            AudioSource.volume = PrefsCenter.IsSoundOn == false ? 0 : 1;
            TxtLevelNumb.text = ""+1;
            foreach(Transform child in settings.ThemesContent)
            {
                // Transform enumeration yields direct children in hierarchy order, so the first
                // child becomes the theme that MenuThemesStatus always unlocks.
                menuThemes.Add(new MenuTheme(child)); 
            }
            themCtrl.InitAfterMenu();
            // Runs once the list is complete, so every theme gets a state from the saved prefs.
            MenuThemesStatus();

            MenuTestEvent.InGameStart += InGameStart;
            MenuTestEvent.InGameTimer += InGameTimer;
            MenuTestEvent.GameOver += GameOver;
            MenuTestEvent.ShowText += ShowText;
            MenuTestEvent.RateUs += RateUs;
            MenuTestEvent.Gift += Gift;
            MenuTestEvent.EarnCoins += EarnCoins;
            MenuTestEvent.ThemeShow += ThemeShow;
            MenuTestEvent.RewardedVideo += RewardedVideo;
            MenuTestEvent.Tutorial += Tutorial;
        }

        /// <summary>
        /// Runs when the scene is left: the current state and every handler added in Initialize
        /// leave the static events, so the next scene's handler runs alone.
        /// </summary>
        public void Dispose()
        {
            if(state != null)
                state.Stop();
            MenuTestEvent.InGameStart -= InGameStart;
            MenuTestEvent.InGameTimer -= InGameTimer;
            MenuTestEvent.GameOver -= GameOver;
            MenuTestEvent.ShowText -= ShowText;
            MenuTestEvent.RateUs -= RateUs;
            MenuTestEvent.Gift -= Gift;
            MenuTestEvent.EarnCoins -= EarnCoins;
            MenuTestEvent.ThemeShow -= ThemeShow;
            MenuTestEvent.RewardedVideo -= RewardedVideo;
            MenuTestEvent.Tutorial -= Tutorial;
        }

        /// <summary>
        /// Called each frame by Zenject; it forwards to the active state, so ChangeState must have
        /// set one first.
        /// </summary>
        public void Tick()
        {
            state.Update();
        }

        private void Tutorial()
        { 
            ChangeState(MenuStates.Tutorial);
        }
        private void RewardedVideo()
        {
            ChangeState(MenuStates.Revive4Video);
        }

        private void InGameTimer()
        {
            ChangeState(MenuStates.InGameTimer);
        }
        private void ThemeShow()
        {
            ChangeState(MenuStates.ThemeShow);
        }
        /// <summary>
        /// The coin amount here, and the message in ShowText, become constructor arguments of the
        /// new state.
        /// </summary>
        private void EarnCoins(int value)
        {
            ChangeState(MenuStates.EarnCoins, value);
        }
        private void GameOver()
        {
            ChangeState(MenuStates.GameOver);
        }
        private void InGameStart()
        {
            ChangeState(MenuStates.InGameStart);
        }
        private void ShowText(string message)
        {
            ChangeState(MenuStates.ShowText, message);
        }
        private void Gift()
        {
            ChangeState(MenuStates.Gift);
        }
        private void RateUs()
        {
            ChangeState(MenuStates.RateUs);
        }

        /// <summary>
        /// Sets each theme's display state. The first theme's unlock key is written true on every
        /// call, so it can't be locked. A theme whose lowercased name equals
        /// PrefsCenter.CurrentTheme becomes Active, another with a true unlock key becomes Select,
        /// and the rest NeedCoins. Example: themes A, B, C, current theme "b", no saved keys gives
        /// A Select, B Active, C NeedCoins.
        /// </summary>
        public void MenuThemesStatus()
        {
            int count = 0;
            foreach(var theme in MenuThemes)
            {
                // Keys use the lowercased name, so hierarchy casing doesn't split them.
                string themeKey = Constants._isUnlocked + theme.Name.ToLower();
                if(count == 0)
                {
                    PlayerPrefsX.SetBool(themeKey, true);
                }
                if(theme.Name.ToLower() == PrefsCenter.CurrentTheme)
                {
                    theme.ChangeState(MenuTheme.States.Active);
                }
                else if(theme.Name.ToLower() != PrefsCenter.CurrentTheme.ToLower() && PlayerPrefsX.GetBool(themeKey) == true)
                {
                    theme.ChangeState(MenuTheme.States.Select);
                }
                else
                {
                    theme.ChangeState(MenuTheme.States.NeedCoins);
                }
                count++;
            }
        }

        /// <summary>
        /// Order matters: the old state's Stop runs before the new state is created, so its event
        /// handlers and panels are gone before the new Start adds its own. constructorArgs pass
        /// unchanged to the factory and fill parameters the container can't resolve, such as the
        /// coin count for EarnCoins.
        /// </summary>
        public void ChangeState(MenuStates state, params object[] constructorArgs)
        {
            State = state;

            if(this.state != null)
            {
                this.state.Stop();
            }

            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }

        /// <summary>
        /// Inspector-filled references for the menu scene; private fields are exposed read-only
        /// through the properties below.
        /// </summary>
        [Serializable]
        public class MenuSettings
        {
            [SerializeField] private AudioSource menuAudioSrc;
            [SerializeField] private AudioClip click;
            [Range(0, 1)]
            [SerializeField] private float volumeClick;

            [Space(5)]
            public GameObject panelInGame;

            public GameObject backGroundFade;
            public GameObject btnClose;

            [SerializeField] private Text txtGameState;
            public Text txtLevel;

            public RectTransform clock;
            public Image indicator;

            [SerializeField] private Text txtLevelNumb;

            [SerializeField] private Transform themesContent;

            public AudioSource MenuAudioSrc { get { return menuAudioSrc; } }
            public AudioClip Click { get { return click; } }
            public float VolumeClick { get { return volumeClick; } }
            public Text TxtLevelNumb { get { return txtLevelNumb; } }
            public Text TxtGameState { get { return txtGameState; } }
            public Transform ThemesContent { get { return themesContent; } }
        }
    }
}
