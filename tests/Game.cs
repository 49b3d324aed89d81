using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using QuickGolf.Example;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickGolf.Tests
{
    /// <summary>
    /// Starts a new game through the host's scene, for a new player: prefs, events, tweens and
    /// ads as on a fresh start. Logs are kept.
    /// </summary>
    public static class Game
    {
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        static Game()
        {
            Application.logMessageReceived += (message, stack, type) => (type == LogType.Error ? Errors : Logs).Add(message);
        }

        public static Scene Start(bool testLevel = false, bool tutorialPassed = true)
        {
            PlayerPrefs.DeleteAll();
            PrefsCenter.IsTutorialPassed = tutorialPassed;
            // Each static event keeps only its empty default handler, the first of its list.
            foreach (var type in new[] { typeof(GameEvent), typeof(MenuEvent), typeof(MenuTestEvent), typeof(AdsCtrl) })
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(null) is Delegate handlers)
                        field.SetValue(null, handlers.GetInvocationList()[0]);
            DOTween.Clear();
            Advertisement.isReady = true;
            Application.platform = RuntimePlatform.Android;
            Logs.Clear();
            Errors.Clear();
            return Scene.Build(testLevel);
        }

        public static void Play(this Scene scene, params string[] lines)
        {
            foreach (var line in lines)
                scene.Run(line);
        }

        public static InitData Data(this Scene scene) { return scene.Get<GameController>().InitDataObj; }
        public static MenuStates Menu(this Scene scene) { return scene.Get<MenuHandler>().State; }
        public static Level Current(this Scene scene) { return scene.Get<LevelsManager>().CurrentLevel; }

        /// <summary>Holes the current level: aim, power, shot, flag, and the camera's move on.</summary>
        public static void Hole(this Scene scene)
        {
            scene.Play("tap", "tap", "tap", "hit Flag", "wait 2");
        }
    }
}
