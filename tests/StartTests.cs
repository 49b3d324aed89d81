/*
 * Checks startup and the basic building blocks. The tests cover the first course and menu state
 * after start, a new Scene.Build not being moved by the old scene's handlers, and how a Level
 * reads edges, markers, coin and flag from child transforms. They also cover the earn-coins flow.
 * The Level test builds a piece by hand with Add, choosing positions that give known world values.
 */
using System.Linq;
using QuickGolf.Example;
using UnityEngine;
using Xunit;

namespace QuickGolf.Tests
{
    public class StartTests
    {
        [Fact]
        public void InstallerBuildsTheCourseAndEntersTheFirstState()
        {
            // With the tutorial not passed, the start shows the tutorial at y -5 with the camera
            // 2.5 right of the ball, and the menu is in Tutorial state with the in-game panel
            // shown.
            var scene = Game.Start(tutorialPassed: false);

            Assert.Empty(Game.Errors);
            Assert.Equal("Tutorial", scene.Current().Name);
            Assert.Equal(-5f, scene.Current().ButtomY, 3);
            Assert.Equal(scene.Current().BallPos.x + 2.5f, Camera.main.transform.position.x, 3);
            Assert.Equal(scene.Current().BallPos.x, scene.Ball.TransBall.position.x, 3);
            Assert.Equal(MenuStates.Tutorial, scene.Menu());
            Assert.True(scene.Get<MenuHandler>().PanelInGame.activeSelf);
            // The configured first theme "Normal" is applied and shown as the active one.
            Assert.Equal("normal", PrefsCenter.CurrentTheme);
            Assert.Equal(MenuTheme.States.Active, scene.Get<MenuHandler>().MenuThemes[0].CurrentState);
        }

        [Fact]
        public void ANewSceneRunsWithoutTheLastScenesHandlers()
        {
            // The old scene is left at game over and must stay there while the new scene scores,
            // restarts and opens the themes on its own.
            var old = Game.Start();
            old.Play("miss");
            var scene = Scene.Build();
            scene.Play("hit Flag", "wait 2", "click OnBtnRestart", "menu ThemeShow");

            Assert.Equal(MenuStates.GameOver, old.Menu());
            Assert.Equal(2, scene.Get<GameController>().LevelScore);
            Assert.Equal(scene.Ball.CoinsChipIn, PrefsCenter.CoinsCount);
            Assert.Equal(MenuStates.ThemeShow, scene.Menu());
        }

        [Fact]
        public void LevelFindsItsEdgeMeshesMarkersCoinAndFlag()
        {
            var piece = new GameObject("Piece").transform;
            // All four fields share one two-vertex mesh; LeftHigh at y 1 is expected to win the
            // left edge over LeftLow, and Right to be the right edge.
            var holder = Add(piece, Constants._fieldPartHolder, 0, 0);
            var mesh = new Mesh { vertices = new[] { new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) } };
            foreach (var field in new[] { Add(holder, "LeftLow", 0, -1), Add(holder, "LeftHigh", 0, 1), Add(holder, "Middle", 3, 5), Add(holder, "Right", 6, 2) })
                field.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
            Add(piece, "ButtomObj", 3, -3);
            Add(piece, "TopObj", 3, 6);
            Add(piece, "BallPos", 1, 1);
            Add(Add(piece, "Coin", 3, 3), "Value", 0, 0).gameObject.AddComponent<TextMesh>();
            Add(piece, "Flag", 5, 2).gameObject.AddComponent<BoxCollider2D>();
            // With the piece at (10, 1), LeftHigh vertex (-0.5, 0.5) lands at (9.5, 2.5);
            // ButtomObj gives 1 - 3 = -2, TopObj gives 1 + 6 = 7, and BallPos gives (11, 2).
            piece.position = new Vector3(10, 1, 0);

            var level = new Level(piece, Level.LevelTypes.ForPlay);

            Assert.Equal("LeftHigh", level.FieldL.name);
            Assert.Equal("Right", level.FieldR.name);
            Assert.Equal(new Vector3(9.5f, 2.5f), level.FieldL.TransformPoint(level.MeshLVertices[1]));
            Assert.True(level.IsLevelUp);
            Assert.Equal(-2f, level.ButtomY);
            Assert.Equal(7f, level.TopY);
            Assert.Equal(new Vector3(11, 2), level.BallPos);
            Assert.Equal("Coin", level.CoinObj.CoinTrans.name);
            level.CoinObj.SetValue(4);
            Assert.Equal("4", level.CoinObj.TextM.text);
            Assert.Equal("Flag", level.Flag.name);

            // A between piece takes no coin or flag even when those children exist.
            var between = new Level(piece, Level.LevelTypes.BetweenLevels);
            Assert.Null(between.CoinObj);
            Assert.Null(between.Flag);
        }

        [Fact]
        public void EarnCoinsShowsTheAmountAndAddsItOnlyOnGetCoins()
        {
            var scene = Game.Start();

            // Showing EarnCoins only displays 40; the first OnGetCoins adds the coins, the second
            // adds nothing, and the menu ends at GameOver.
            scene.Play("menu EarnCoins 40");
            Assert.Equal(MenuStates.EarnCoins, scene.Menu());
            Assert.Equal("40", scene.Settings<MenuStateEarnCoins.Settings>().TxtEarnedCoins.text);
            Assert.Equal(0, PrefsCenter.CoinsCount);

            scene.Play("click OnGetCoins", "click OnGetCoins");
            Assert.Equal(40, PrefsCenter.CoinsCount);
            Assert.Equal(MenuStates.GameOver, scene.Menu());
        }

        /// <summary>
        /// Creates a named child at local (x, y) under parent and returns it, for building pieces
        /// by hand.
        /// </summary>
        internal static Transform Add(Transform parent, string name, float x, float y)
        {
            var child = new GameObject(name).transform;
            child.parent = parent;
            child.localPosition = new Vector3(x, y, 0);
            return child;
        }
    }
}
