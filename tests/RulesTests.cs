/*
 * Checks course layout and theme rules on a started game. The course test collects the active
 * pieces under the level holders after every hole. It checks that play pieces and between pieces
 * alternate, that each left joint meets the previous piece's right joint exactly, and that pieces
 * ahead of the current level lie between y -5 and 5. The theme tests set preferences directly,
 * then check each menu theme's state and that an unknown theme is rejected with a logged error.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuickGolf.Tests
{
    public class RulesTests
    {
        [Fact]
        public void CourseJoinsItsPiecesWithinTheScreenAndStartsWithTheTutorialUntilPassed()
        {
            var scene = Game.Start(tutorialPassed: false);
            // While the tutorial is not passed, a miss and restart must still begin on the
            // tutorial.
            scene.Play("miss", "click OnBtnRestart");
            Assert.Equal("Tutorial", scene.Current().Name);

            var holders = scene.Settings<LevelsManager.Settings>().AllLevels;
            for (int hole = 0; hole < 10; hole++)
            {
                // Pieces are the active grandchildren of AllLevels; the parent's name sets each
                // piece's type, and ordering by x gives course order.
                var pieces = holders.GetComponentsInChildren<Transform>()
                    .Where(t => t.parent != null && t.parent.parent == holders && t.gameObject.activeSelf)
                    .Select(t => new Level(t, t.parent.name == "LevelsHolder" ? Level.LevelTypes.ForPlay : Level.LevelTypes.BetweenLevels))
                    .OrderBy(l => l.GetPos.x).ToList();
                for (int i = 1; i < pieces.Count; i++)
                {
                    Assert.NotEqual(pieces[i - 1].Type, pieces[i].Type);
                    // Vertex 0 of the previous right mesh, in world space, must equal vertex 1 of
                    // the next left mesh, so the ground has no gap or step.
                    var joint = pieces[i - 1].FieldR.TransformPoint(pieces[i - 1].MeshRVertices[0]);
                    Assert.Equal(joint, pieces[i].FieldL.TransformPoint(pieces[i].MeshLVertices[1]));
                    if (pieces[i].GetPos.x > scene.Current().GetPos.x)
                        Assert.True(pieces[i].ButtomY > -5 && pieces[i].TopY < 5, pieces[i].Name);
                }
                Assert.NotNull(scene.Current().Flag);
                scene.Hole();
            }
            Assert.Empty(Game.Errors);
        }

        [Fact]
        public void MenuThemesStatusMarksTheCurrentUnlockedAndLockedThemes()
        {
            var scene = Game.Start();
            var menu = scene.Get<MenuHandler>();
            // With winter current and space unlocked, the expected states in MenuThemes order are
            // Select, NeedCoins, Active, Select.
            PrefsCenter.CurrentTheme = "winter";
            PlayerPrefsX.SetBool(Constants._isUnlocked + "space", true);

            menu.MenuThemesStatus();

            Assert.Equal(new[] { MenuTheme.States.Select, MenuTheme.States.NeedCoins, MenuTheme.States.Active, MenuTheme.States.Select },
                         menu.MenuThemes.Select(t => t.CurrentState));
            var winter = scene.Settings<MenuHandler.MenuSettings>().ThemesContent.Find("Winter");
            Assert.True(winter.Find("Active").gameObject.activeSelf);
            Assert.False(winter.Find("NeedCoins").gameObject.activeSelf);
            Assert.Equal("200", winter.Find("Coins").GetComponent<Text>().text);
        }

        [Fact]
        public void ThemeChangeToAnUnknownThemeChangesNothing()
        {
            var scene = Game.Start();
            // Space is stored in lowercase with gravity 0.5; jungle logs an error and leaves the
            // theme and gravity unchanged.
            MenuEvent.OnThemeChange("Space");
            MenuEvent.OnThemeChange("Jungle");

            Assert.Equal("space", PrefsCenter.CurrentTheme);
            Assert.Equal(0.5f, scene.Ball.RigidBall.gravityScale);
            Assert.Equal(new[] { "Theme jungle doesnt exist" }, Game.Errors);
        }
    }
}
