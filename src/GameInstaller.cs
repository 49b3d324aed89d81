/*
 * Binds the ball, an AsyncProcessor and every serialized settings object into the Zenject
 * container as instances. It then binds the two state factories and the six game classes as
 * singles. Because settings are bound by their own type, any class gets the same object as the one
 * set on this installer just by asking for that type.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// The start: binds the scene's settings and objects, then every class. Initialize and Tick
    /// run in binding order, so LevelsManager, CameraCtrl, ThemesController, MenuHandler,
    /// PunchCursor and GameController are bound in the order each Initialize needs: the course
    /// before the camera reads it, the themes before the menu applies one, the cursor before the
    /// game enters its first state.
    /// </summary>
    public class GameInstaller : MonoInstaller
    {
        /// <summary>
        /// Set in the inspector and bound as an instance, so every class gets this one ball.
        /// </summary>
        [SerializeField] private Ball ball;
        [SerializeField] private LevelsManager.Settings levelsSettings;
        [SerializeField] private CameraCtrl.Settings cameraSettings;
        [SerializeField] private ThemesController.Settings themesSettings;
        [SerializeField] private MenuHandler.MenuSettings menuSettings;
        [SerializeField] private PunchCursor.Settings punchCursorSettings;
        [SerializeField] private PunchStateRotate.Settings punchRotateSettings;
        [SerializeField] private PunchStatePower.Settings punchPowerSettings;
        [SerializeField] private GameController.Settings gameSettings;
        [SerializeField] private MenuStateTutorial.Settings tutorialSettings;
        [SerializeField] private MenuStateTimerShow.Settings timerSettings;
        [SerializeField] private MenuStateGameOver.Settings gameOverSettings;
        [SerializeField] private MenuStateRateUs.Settings rateUsSettings;
        [SerializeField] private MenuStateGift.Settings giftSettings;
        [SerializeField] private MenuStateTheme.Settings themeSettings;
        [SerializeField] private MenuStateReviveForVideo.Settings reviveSettings;
        [SerializeField] private MenuStateEarnCoins.Settings earnCoinsSettings;

        public override void InstallBindings()
        {
            Container.BindInstance(ball);
            // Added to the installer's own object during binding, so each install adds a new
            // component.
            Container.BindInstance(gameObject.AddComponent<AsyncProcessor>());

            // Each settings object is bound under its own class, so no two fields here may share a
            // type.
            Container.BindInstance(levelsSettings);
            Container.BindInstance(cameraSettings);
            Container.BindInstance(themesSettings);
            Container.BindInstance(menuSettings);
            Container.BindInstance(punchCursorSettings);
            Container.BindInstance(punchRotateSettings);
            Container.BindInstance(punchPowerSettings);
            Container.BindInstance(gameSettings);
            Container.BindInstance(tutorialSettings);
            Container.BindInstance(timerSettings);
            Container.BindInstance(gameOverSettings);
            Container.BindInstance(rateUsSettings);
            Container.BindInstance(giftSettings);
            Container.BindInstance(themeSettings);
            Container.BindInstance(reviveSettings);
            Container.BindInstance(earnCoinsSettings);

            // Bound only as themselves, so they are reached by their own type and never through an
            // interface.
            Container.Bind<MenuStateFactory>().AsSingle();
            Container.Bind<PunchStateFactory>().AsSingle();

            // Registers each class as itself and as each interface it implements. This is how a
            // ResolveAll of IInitializable or ITickable finds them.
            Container.BindInterfacesAndSelfTo<LevelsManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<CameraCtrl>().AsSingle();
            Container.BindInterfacesAndSelfTo<ThemesController>().AsSingle();
            Container.BindInterfacesAndSelfTo<MenuHandler>().AsSingle();
            Container.BindInterfacesAndSelfTo<PunchCursor>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameController>().AsSingle();
        }
    }
}
