/*
 * Drives the golf game's menus end to end with xUnit: each test starts a scene through Game.Start,
 * feeds it scripted steps through scene.Play (strings such as "miss", "tap", "click" plus a
 * handler name, "menu" plus a screen name, "ui" plus a button), then checks the menu state, widget
 * texts and activity, PrefsCenter values and the lines gathered in Game.Logs. Behaviour is steered
 * beforehand through scene.Data(), PrefsCenter and the static Advertisement.isReady and
 * Application.platform. Choices that must outlast a scene are checked by building a second one
 * with QuickGolf.Example.Scene.Build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace QuickGolf.Tests
{
    public class MenuTests
    {
        [Fact]
        public void BallLostShowsGameOverWithScoresAndTheNewThemeSign()
        {
            var scene = Game.Start();
            // With the chance at 100, the final check expects an interstitial log line from this
            // single loss.
            scene.Data().Ads.interAdChance = 100;
            scene.Hole();
            PrefsCenter.CoinsCount = 150;
            // The coins are set after the hole and before the loss, so the game-over screen is
            // expected to show exactly 150; after one Hole call it is expected to read LEVEL 2
            // with best level 2.
            scene.Play("tap", "miss");

            var gameOver = scene.Settings<MenuStateGameOver.Settings>();
            Assert.Equal(MenuStates.GameOver, scene.Menu());
            Assert.Equal(PunchStates.NotShown, scene.Get<PunchCursor>().CurrentState);
            Assert.Equal(1, PrefsCenter.GameOversCount);
            Assert.Equal("LEVEL 2", gameOver.TxtLvlAchieve.text);
            Assert.Equal("2", gameOver.TxtBestLvlNumb.text);
            Assert.Equal("150", gameOver.TxtCoinsQTY.text);
            Assert.True(gameOver.SignNewTheme.activeSelf);
            Assert.Contains(Game.Logs, l => l.StartsWith("AdMob interstitial shown"));
        }

        [Fact]
        public void GameOverOffersTheGiftOrTheVideoByTheirFrequencies()
        {
            var scene = Game.Start();
            scene.Data().Rate.isEnabled = false;
            scene.Data().Ads.isUnityEnabled = false;
            var gameOver = scene.Settings<MenuStateGameOver.Settings>();
            var offers = new List<string>();
            // Each round loses the ball once, records which offer the game-over screen shows, then
            // restarts; a video ad is made unavailable only in the seventh round.
            for (int i = 0; i < 7; i++)
            {
                Advertisement.isReady = i < 6;
                scene.Play("miss");
                // Gift is checked first, so a round showing both buttons counts as "gift"; "-"
                // means neither button is active.
                offers.Add(gameOver.BtnGift.gameObject.activeSelf ? "gift" : gameOver.BtnRewVideo.gameObject.activeSelf ? "video" : "-");
                scene.Play("click OnBtnRestart");
            }
            // The expected pattern: nothing in rounds one, five and seven, video in rounds two and
            // four, gift in rounds three and six.
            Assert.Equal(new[] { "-", "video", "gift", "video", "-", "gift", "-" }, offers);
            Assert.False(gameOver.SignNewTheme.activeSelf);
        }

        [Fact]
        public void BallLostOffersAReviveOrRateUsByTheAdsAndRateData()
        {
            var scene = Game.Start();
            scene.Hole();
            scene.Hole();
            var states = new List<MenuStates>();
            // The ball is lost four times without a restart; ads are ready for the first three
            // misses only, and the fourth, with no ad ready, is expected to fall back to game
            // over.
            for (int i = 0; i < 4; i++)
            {
                Advertisement.isReady = i < 3;
                scene.Play("miss");
                states.Add(scene.Menu());
            }
            Assert.Equal(new[] { MenuStates.GameOver, MenuStates.Revive4Video, MenuStates.RateUs, MenuStates.GameOver }, states);
        }

        [Fact]
        public void RateUsOpensThePlatformsStoreThenGameOverWithBonuses()
        {
            var scene = Game.Start();
            var rate = scene.Data().Rate;
            // The first click runs on the platform the scene starts with and is expected to log
            // the Android link, so that platform must not be the iPhone player.
            scene.Play("menu RateUs", "click OnBtnRate");
            Application.platform = RuntimePlatform.IPhonePlayer;
            scene.Play("menu RateUs", "click OnBtnRate");
            Assert.Equal(new[] { "OpenURL " + rate.urlAndroid, "OpenURL " + rate.urlIOS }, Game.Logs.Where(l => l.StartsWith("OpenURL")));

            // With three game overs recorded, closing rate us is expected to land on game over
            // with the gift button shown.
            PrefsCenter.GameOversCount = 3;
            scene.Play("menu RateUs", "click OnBtnClose");
            Assert.Equal(MenuStates.GameOver, scene.Menu());
            Assert.True(scene.Settings<MenuStateGameOver.Settings>().BtnGift.gameObject.activeSelf);
        }

        [Fact]
        public void GiftAndVideoEarnCoinsInTheAdsRange()
        {
            var scene = Game.Start();
            var ads = scene.Data().Ads;
            var earned = scene.Settings<MenuStateEarnCoins.Settings>().TxtEarnedCoins;

            scene.Play("menu GameOver", "click OnBtnGift", "click OnBtnOpenGift");
            Assert.Equal(MenuStates.EarnCoins, scene.Menu());
            // InRange is inclusive at both ends, so maxCoins - 1 expresses an exclusive upper
            // bound of maxCoins.
            Assert.InRange(int.Parse(earned.text), ads.minCoins, ads.maxCoins - 1);

            scene.Play("click OnGetCoins", "click OnBtnRewVideo4Coins");
            Assert.Equal(MenuStates.EarnCoins, scene.Menu());
            Assert.Contains("Unity Ads video shown: rewardedVideo", Game.Logs);
            Assert.InRange(int.Parse(earned.text), ads.minCoins, ads.maxCoins - 1);
        }

        [Fact]
        public void ThemesShopBuysOnlyWithEnoughCoinsAndAppliesTheTheme()
        {
            var scene = Game.Start();
            var themes = scene.Settings<ThemesController.Settings>();
            var desert = scene.Get<MenuHandler>().MenuThemes.First(t => t.Name == "Desert");

            // Losing opens game over, from which the shop is shown; with the starting coins the
            // Desert purchase is expected to fail and leave the normal theme.
            scene.Play("miss", "click OnBtnThemesShow", "click OnBtnTheme Desert");
            Assert.Equal("normal", PrefsCenter.CurrentTheme);
            Assert.Equal(MenuTheme.States.NeedCoins, desert.CurrentState);

            PrefsCenter.CoinsCount = 150;
            scene.Play("click OnBtnTheme Desert");
            // 150 coins less a Desert price of 100 leaves 50; the checks that follow trace the
            // theme into physics, materials, text colour and coin rewards.
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Assert.Equal("desert", PrefsCenter.CurrentTheme);
            Assert.Equal(MenuTheme.States.Active, desert.CurrentState);
            Assert.Equal(1.2f, scene.Ball.RigidBall.gravityScale);
            Assert.Equal("BallDesert", scene.Ball.ColliderBall.sharedMaterial.name);
            // Assert.Same needs Resources.Load to return the same texture object on each call.
            Assert.Same(Resources.Load("Textures/Desert/backG"), themes.BackGMat.GetTexture("_MainTex"));
            Assert.Equal(0.95f, themes.GrassUpMat.color.r);
            Assert.Equal(0.4f, scene.Get<MenuHandler>().TxtLevelNumb.color.r);
            Assert.Equal(6, scene.Ball.CoinsChipIn);
            Assert.Equal(2, scene.Get<LevelsManager>().CoinMin);

            // Switching away and back is expected to cost nothing once Desert is owned, so the
            // coins stay at 50.
            scene.Play("click OnBtnTheme Normal", "click OnBtnTheme Desert");
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Assert.Equal("desert", PrefsCenter.CurrentTheme);
            scene.Play("click OnBtnClose");
            Assert.Equal(MenuStates.GameOver, scene.Menu());

            // A scene built afterwards still has the desert gravity, so the chosen theme is
            // expected to survive a rebuild.
            var again = QuickGolf.Example.Scene.Build();
            Assert.Equal(1.2f, again.Ball.RigidBall.gravityScale);
        }

        [Fact]
        public void SoundToggleMutesAndIsKeptAndLikeOpensTheLink()
        {
            var scene = Game.Start();
            var gameOver = scene.Settings<MenuStateGameOver.Settings>();
            var audio = scene.Get<MenuHandler>().AudioSource;

            scene.Play("miss", "click OnBtnSound");
            Assert.Equal(0, audio.volume);
            Assert.Same(gameOver.SoundOff, gameOver.IconSound.sprite);
            scene.Play("click OnBtnSound");
            Assert.Equal(1, audio.volume);
            Assert.Same(gameOver.SoundOn, gameOver.IconSound.sprite);

            // The third press leaves sound off, and a freshly built scene is expected to read this
            // back as volume 0.
            scene.Play("click OnBtnSound", "click OnBtnLike");
            Assert.Contains("OpenURL " + gameOver.LinkToLike, Game.Logs);
            Assert.Equal(0, QuickGolf.Example.Scene.Build().Get<MenuHandler>().AudioSource.volume);
        }

        [Fact]
        public void EveryMenuTestEventOpensItsScreenAndLeavingDropsItsButtons()
        {
            var scene = Game.Start();
            // Keys are the names passed after "menu"; RewardedVideo opens Revive4Video.
            var screens = new Dictionary<string, MenuStates>
            {
                { "InGameTimer", MenuStates.InGameTimer }, { "GameOver", MenuStates.GameOver }, { "RateUs", MenuStates.RateUs },
                { "Gift", MenuStates.Gift }, { "ThemeShow", MenuStates.ThemeShow }, { "RewardedVideo", MenuStates.Revive4Video },
                { "Tutorial", MenuStates.Tutorial }, { "InGameStart", MenuStates.InGameStart },
            };
            foreach (var screen in screens)
            {
                scene.Play("menu " + screen.Key);
                Assert.Equal(screen.Value, scene.Menu());
            }
            scene.Play("menu ShowText hello");
            Assert.Equal(MenuStates.ShowText, scene.Menu());
            Assert.Equal("hello", scene.Get<MenuHandler>().TxtGameState.text);

            // Buttons of screens already left, clicked while ShowText is up, are expected to
            // change nothing: the state stays ShowText and the faded background stays off.
            foreach (var button in new[] { "OnBtnClose", "OnBtnRate", "OnBtnOpenGift", "OnBtnRevive", "OnBtnRestart", "OnBtnGift", "OnBtnTheme Desert" })
                scene.Play("click " + button);
            Assert.Equal(MenuStates.ShowText, scene.Menu());
            Assert.False(scene.Get<MenuHandler>().BackGroundFaded.activeSelf);
        }

        [Fact]
        public void UImanagerLoadsScenesOpensTheLinkAndQuits()
        {
            var scene = Game.Start();
            var quit = false;
            Application.quitting += () => quit = true;
            // Each entry pairs a ui button with the level name expected to be loaded after
            // pressing it.
            foreach (var button in new[] { "Home:main menu", "Help:Help", "mathGame:MainScene", "Home:main menu", "Restaurant:MainScene" })
            {
                scene.Play("ui " + button.Split(':')[0]);
                Assert.Equal(button.Split(':')[1], Application.loadedLevelName);
            }
            // More, then review, are expected to log the two store links in that order.
            scene.Play("ui More", "ui review");
            Assert.Equal(new[] { "OpenURL https://play.google.com/store/apps/dev?id=DEVELOPER_ID", "OpenURL https://play.google.com/store/apps/details?id=com.quickgolf.game" },
                         Game.Logs.Where(l => l.StartsWith("OpenURL")));
            // Quit is detected through the Application.quitting handler subscribed above.
            scene.Play("ui Quit");
            Assert.True(quit);
        }
    }
}
