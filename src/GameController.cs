using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// The play loop: taps aim, set the power and shoot; the game events move the course on,
    /// count coins and end or restart the round.
    /// </summary>
    public class GameController : IInitializable, ITickable, IDisposable
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private float punchForce;

            public float PunchForce { get { return punchForce; } }
        }

        [Inject] private LevelsManager levelsManager;
        [Inject] private CameraCtrl cameraCtrl;
        [Inject] private MenuHandler menuHandler;
        [Inject] private PunchCursor punchCursor;
        [Inject] private Ball ball;

        private Settings settings;

        public GameController(Settings settings)
        {
            this.settings = settings;
            InitDataObj = new InitData();
            LevelScore = 1;
        }

        /// <summary>
        /// The number of the level being played, 1 in a new game.
        /// </summary>
        public int LevelScore { get; private set; }
        public InitData InitDataObj { get; private set; }

        private MenuStates FirstState { get { return PrefsCenter.IsTutorialPassed ? MenuStates.InGameStart : MenuStates.Tutorial; } }

        public void Initialize()
        {
            if (InitDataObj.Ads.isAdmobEnabled)
                AdsCtrl.GetInstance().InitAdmob(InitDataObj);

            GameEvent.OnNewSpot += NewSpot;
            GameEvent.OnBallInHole += BallInHole;
            GameEvent.OnCoinTaken += CoinTaken;
            GameEvent.OnBallLost += BallLost;
            GameEvent.OnRestartGame += RestartGame;
            GameEvent.OnRestartLevel += RestartLevel;

            BallToTee();
            menuHandler.ChangeState(FirstState);
        }

        /// <summary>
        /// Runs when the scene is left, so the next scene's game handles the events alone.
        /// </summary>
        public void Dispose()
        {
            GameEvent.OnNewSpot -= NewSpot;
            GameEvent.OnBallInHole -= BallInHole;
            GameEvent.OnCoinTaken -= CoinTaken;
            GameEvent.OnBallLost -= BallLost;
            GameEvent.OnRestartGame -= RestartGame;
            GameEvent.OnRestartLevel -= RestartLevel;
        }

        /// <summary>
        /// Only while the player may shoot, each tap moves the cursor on: shown swinging, then
        /// pulsing power, then the shot.
        /// </summary>
        public void Tick()
        {
            if (!Input.GetMouseButtonDown(0))
                return;
            if (menuHandler.State != MenuStates.InGameStart && menuHandler.State != MenuStates.Tutorial)
                return;

            if (punchCursor.CurrentState == PunchStates.NotShown)
                punchCursor.ChangeState(PunchStates.Rotate);
            else if (punchCursor.CurrentState == PunchStates.Rotate)
                punchCursor.ChangeState(PunchStates.Power);
            else
                Punch();
        }

        private void Punch()
        {
            var direction = (punchCursor.LastCursorDot.position - punchCursor.PunchDirHolder.position).normalized;
            ball.RigidBall.velocity = direction * (punchCursor.PowerCooficient * settings.PunchForce);
            punchCursor.ChangeState(PunchStates.NotShown);
        }

        private void BallToTee()
        {
            ball.TransBall.SetPos2D(levelsManager.CurrentCheckPoint);
            ball.RigidBall.velocity = Vector3.zero;
        }

        private void BallInHole()
        {
            LevelScore++;
            menuHandler.TxtLevelNumb.text = ""+LevelScore;
            if (LevelScore > PrefsCenter.LvlBestScore)
                PrefsCenter.LvlBestScore = LevelScore;
            PrefsCenter.CoinsCount += ball.CoinsChipIn;
            PrefsCenter.IsTutorialPassed = true;
            menuHandler.ChangeState(MenuStates.ShowText, "+" + ball.CoinsChipIn);

            // The test level has no course to go on to, so it is played again.
            if (levelsManager.IsLevelTest)
                levelsManager.RestartNewGame();
            else
                levelsManager.LevelNext();
            cameraCtrl.MoveToCurrentLevel();
        }

        private void NewSpot()
        {
            BallToTee();
            menuHandler.ChangeState(MenuStates.InGameStart);
        }

        private void CoinTaken()
        {
            var coin = levelsManager.CurrentLevel.CoinObj;
            if (coin.CoinTrans.gameObject.activeSelf)
            {
                PrefsCenter.CoinsCount += coin.Value;
                coin.SetActive(false);
            }
        }

        /// <summary>
        /// A revive for a video when the ads allow it, else rate us once, else the game over
        /// screen with its bonuses; an interstitial may show over any of them.
        /// </summary>
        private void BallLost()
        {
            punchCursor.ChangeState(PunchStates.NotShown);
            PrefsCenter.GameOversCount++;

            var ads = InitDataObj.Ads;
            var rate = InitDataObj.Rate;
            if (ads.isUnityEnabled && LevelScore >= ads.revivePassedLevel
                && PrefsCenter.GameOversCount % ads.reviveShowEvery == 0 && AdsCtrl.GetInstance().IsUnityAdsReady())
                menuHandler.ChangeState(MenuStates.Revive4Video);
            else if (rate.isEnabled && PrefsCenter.GameOversCount == rate.showAfter)
                menuHandler.ChangeState(MenuStates.RateUs);
            else
                menuHandler.ChangeState(MenuStates.GameOver, true);

            if (ads.isAdmobEnabled && Tools.RandomInt(0, 100) < ads.interAdChance)
                AdsCtrl.GetInstance().AdmobShowinterstitial();
        }

        private void RestartGame()
        {
            levelsManager.RestartNewGame();
            cameraCtrl.SetToCurrentLevel();
            LevelScore = 1;
            menuHandler.TxtLevelNumb.text = ""+LevelScore;
            BallToTee();
            menuHandler.ChangeState(FirstState);
        }

        private void RestartLevel(bool isReActiveCoin)
        {
            levelsManager.RestartLevel(levelsManager.CurrentLevel, isReActiveCoin);
            BallToTee();
            menuHandler.ChangeState(MenuStates.InGameTimer);
        }
    }
}
