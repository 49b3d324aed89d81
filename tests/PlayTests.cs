/*
 * Drives a started game through scripted input steps and frame ticks, then checks the visible
 * results of play. The areas covered are the punch cursor's aim sweep and power pulse, the shot
 * velocity, scoring and camera travel after a hole, coin collection, restart, revive for video and
 * the test level. Each test starts its own scene with Game.Start and feeds steps through
 * scene.Play, so later assertions depend on the state that earlier steps in the same test left
 * behind. Global values such as the PrefsCenter counts and Game.Errors are read after the steps to
 * confirm side effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace QuickGolf.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TapsSwingTheAimPulseThePowerAndShootAlongTheAim()
        {
            var scene = Game.Start();
            var cursor = scene.Get<PunchCursor>();

            // The first tap starts the aim swinging, and over 200 sampled frames the z angle is
            // expected to reach both ends of its sweep, about 15 and 75 degrees.
            scene.Play("tap");
            var angles = new List<float>();
            for (int i = 0; i < 200; i++)
            {
                scene.Frame();
                angles.Add(cursor.PunchDirHolder.eulerAngles.z);
            }
            Assert.InRange(angles.Min(), 15f, 15.5f);
            Assert.InRange(angles.Max(), 74.5f, 75f);

            // The second tap switches to the power phase: PowerCooficient must first show 1, 2, 3,
            // 4, 5 in that order, and after reaching 5 it must fall back to 1, so the value keeps
            // cycling instead of stopping at the top.
            scene.Play("tap");
            var powers = new List<int>();
            for (int i = 0; i < 80; i++)
            {
                scene.Frame();
                powers.Add(cursor.PowerCooficient);
            }
            // IndexOf gives the first frame at 5; if 5 never appeared it would be -1 and Skip
            // would keep the whole list, so reaching 5 is enforced by the Distinct check alone.
            var top = powers.IndexOf(5);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, powers.Distinct().Take(5));
            Assert.Contains(1, powers.Skip(top));

            // Aim and power are read before the third tap because the shot must follow them:
            // velocity = (cos aim, sin aim) × power × 1.5, so an aim of 45° with power 4 gives
            // about (4.243, 4.243).
            var aim = cursor.PunchDirHolder.eulerAngles.z * Mathf.Deg2Rad;
            var power = cursor.PowerCooficient;
            scene.Play("tap");
            var velocity = scene.Ball.RigidBall.velocity;
            Assert.Equal(Math.Cos(aim) * power * 1.5f, velocity.x, 3);
            Assert.Equal(Math.Sin(aim) * power * 1.5f, velocity.y, 3);
            Assert.Equal(PunchStates.NotShown, cursor.CurrentState);

            // A tap after a miss must not bring the cursor back.
            scene.Play("miss", "tap");
            Assert.Equal(PunchStates.NotShown, cursor.CurrentState);
        }

        [Fact]
        public void HoleScoresMovesTheCameraToTheNextTeeAndRecyclesPieces()
        {
            // The tutorial is not yet passed, so the first hole is the tutorial and scoring it can
            // be checked to mark it passed.
            var scene = Game.Start(tutorialPassed: false);
            var first = scene.Current();
            var menu = scene.Get<MenuHandler>();

            // Three taps set the aim, set the power and shoot, then the flag is hit; LevelScore
            // goes from 1 to 2, that becomes the best score, and 5 coins are added and shown as
            // +5.
            scene.Play("tap", "tap", "tap", "hit Flag");
            Assert.Equal(2, scene.Get<GameController>().LevelScore);
            Assert.Equal("2", menu.TxtLevelNumb.text);
            Assert.Equal(2, PrefsCenter.LvlBestScore);
            Assert.Equal(5, PrefsCenter.CoinsCount);
            Assert.Equal("+5", menu.TxtGameState.text);
            Assert.True(PrefsCenter.IsTutorialPassed);
            var next = scene.Current();
            // The next level lies further right, and the flag collider of the scored level is left
            // disabled.
            Assert.True(next.GetPos.x > first.GetPos.x);
            Assert.False(first.Flag.enabled);

            // At 0.7 s the camera is still moving, with x between 3 past the old tee and 2 past
            // the new one, while the menu shows text. One second later it rests 2.5 past the new
            // tee, the ball sits on that tee and the start state is back.
            scene.Play("wait 0.7");
            Assert.InRange(Camera.main.transform.position.x, first.BallPos.x + 3, next.BallPos.x + 2);
            Assert.Equal(MenuStates.ShowText, scene.Menu());
            scene.Play("wait 1");
            Assert.Equal(next.BallPos.x + 2.5f, Camera.main.transform.position.x, 1);
            Assert.Equal(next.BallPos, scene.Ball.TransBall.position);
            Assert.Equal(MenuStates.InGameStart, scene.Menu());

            // After nine more holes the list holds eleven levels; any repeat means pieces were
            // reused, and the first one is inactive by then. The best score of 11 is one more than
            // the ten holes scored.
            var played = new List<Level> { first, next };
            for (int i = 0; i < 9; i++)
            {
                scene.Hole();
                played.Add(scene.Current());
            }
            Assert.False(first.IsActive);
            Assert.True(played.Distinct().Count() < played.Count);
            Assert.Equal(11, PrefsCenter.LvlBestScore);
            Assert.Empty(Game.Errors);
        }

        [Fact]
        public void CoinCountsOnceAndShowsAgainInANewGame()
        {
            var scene = Game.Start();
            // Each play level carries a coin worth 1 to 4, and that value is printed on its
            // TextMesh.
            var coin = scene.Current().CoinObj;
            Assert.InRange(coin.Value, 1, 4);
            Assert.Equal("" + coin.Value, coin.TextM.text);

            // The coin is hit and the taken event is then raised once more by hand; the count must
            // still equal one coin value, so the extra notice adds nothing.
            scene.Play("hit Coin");
            GameEvent.OnCoinTaken();
            Assert.Equal(coin.Value, PrefsCenter.CoinsCount);
            Assert.False(coin.CoinTrans.gameObject.activeSelf);

            // Restarting shows the collected coin again.
            GameEvent.OnRestartGame();
            Assert.True(coin.CoinTrans.gameObject.activeSelf);
        }

        [Fact]
        public void RestartBuildsANewCourseBackAtLevelOne()
        {
            // Two holes are scored and the next shot misses before the restart; the restart must
            // set the level score back to 1, start over on a first level whose bottom is at y -5,
            // put the camera 2.5 right of the tee, and reset the ball's position and velocity,
            // while the best score of 3 is kept.
            var scene = Game.Start();
            scene.Hole();
            scene.Hole();
            scene.Play("tap", "tap", "tap", "miss", "click OnBtnRestart");

            var current = scene.Current();
            Assert.Equal(1, scene.Get<GameController>().LevelScore);
            Assert.Equal("1", scene.Get<MenuHandler>().TxtLevelNumb.text);
            Assert.Equal(MenuStates.InGameStart, scene.Menu());
            Assert.Equal(-5f, current.ButtomY, 3);
            Assert.Equal(current.BallPos.x + 2.5f, Camera.main.transform.position.x, 3);
            Assert.Equal(current.BallPos, scene.Ball.TransBall.position);
            Assert.Equal(Vector3.zero, scene.Ball.RigidBall.velocity);
            Assert.Equal(3, PrefsCenter.LvlBestScore);
        }

        [Fact]
        public void ReviveForVideoReplaysTheLevelAfterTheTimer()
        {
            var scene = Game.Start();
            // The interstitial chance is zeroed, so the only ad logged is the rewarded one; with
            // GameOversCount at 1 the miss is expected to offer Revive4Video.
            scene.Data().Ads.interAdChance = 0;
            scene.Hole();
            scene.Hole();
            PrefsCenter.GameOversCount = 1;
            var level = scene.Current();
            scene.Play("hit Coin", "tap", "tap", "tap", "miss");
            Assert.Equal(MenuStates.Revive4Video, scene.Menu());

            // Reviving plays the rewarded video, keeps the same level and a score of 3, returns
            // the ball to the tee and leaves the taken coin hidden.
            scene.Play("click OnBtnRevive");
            Assert.Contains("Unity Ads video shown: rewardedVideo", Game.Logs);
            Assert.Equal(MenuStates.InGameTimer, scene.Menu());
            Assert.Same(level, scene.Current());
            Assert.Equal(3, scene.Get<GameController>().LevelScore);
            Assert.Equal(level.BallPos, scene.Ball.TransBall.position);
            Assert.False(level.CoinObj.CoinTrans.gameObject.activeSelf);

            // While the timer runs a tap does nothing: at 1.5 s the indicator is about half full
            // and the cursor stays hidden; after 3.1 s in all, play resumes and a tap starts the
            // rotation.
            scene.Play("tap", "wait 1.5");
            Assert.Equal(0.5f, scene.Get<MenuHandler>().Indicator.fillAmount, 1);
            Assert.Equal(PunchStates.NotShown, scene.Get<PunchCursor>().CurrentState);
            scene.Play("wait 1.6", "tap");
            Assert.Equal(MenuStates.InGameStart, scene.Menu());
            Assert.Equal(PunchStates.Rotate, scene.Get<PunchCursor>().CurrentState);
        }

        [Fact]
        public void TestLevelSitsOnTheScreenBottomAndRestarts()
        {
            // The testLevel flag starts on the fixed piece named Level1, whose bottom sits at y
            // -5.
            var scene = Game.Start(testLevel: true);
            var level = scene.Current();
            Assert.Empty(Game.Errors);
            Assert.Equal("Level1", level.Name);
            Assert.Equal(-5f, level.ButtomY, 3);

            // A miss followed by a restart shows the coin again; scoring afterwards keeps this
            // same level and its flag stays enabled.
            scene.Play("hit Coin", "miss", "click OnBtnRestart");
            Assert.True(level.CoinObj.CoinTrans.gameObject.activeSelf);

            scene.Play("tap", "tap", "tap", "hit Flag", "wait 2");
            Assert.Same(level, scene.Current());
            Assert.True(level.Flag.enabled);
            Assert.Equal(2, scene.Get<GameController>().LevelScore);
            Assert.Equal(MenuStates.InGameStart, scene.Menu());
            Assert.Empty(Game.Errors);
        }
    }
}
