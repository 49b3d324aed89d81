/*
 * Builds the MenuState subclass matching a MenuStates value through the Zenject container, so each
 * state's Settings and MenuHandler come from bindings while constructorArgs supply the remaining
 * parameters. A new instance is made on every call; nothing is cached.
 */
using UnityEngine;
using Zenject;
using ModestTree;

namespace QuickGolf
{
    public class MenuStateFactory
    {
        private DiContainer container;

        public MenuStateFactory(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Example: Create(MenuStates.EarnCoins, 25) instantiates MenuStateEarnCoins with 25 as its
        /// coinsEarned argument.
        /// </summary>
        public MenuState Create(MenuStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case MenuStates.InGameStart:
                    return container.Instantiate<MenuStateStart>(constructorArgs);

                case MenuStates.InGameTimer:
                    return container.Instantiate<MenuStateTimerShow>(constructorArgs);

                case MenuStates.GameOver:
                    return container.Instantiate<MenuStateGameOver>(constructorArgs);

                case MenuStates.ShowText:
                    return container.Instantiate<MenuStateShowText>(constructorArgs);

                case MenuStates.RateUs:
                    return container.Instantiate<MenuStateRateUs>(constructorArgs);

                case MenuStates.Gift:
                    return container.Instantiate<MenuStateGift>(constructorArgs);

                case MenuStates.ThemeShow:
                    return container.Instantiate<MenuStateTheme>(constructorArgs);

                case MenuStates.Revive4Video:
                    return container.Instantiate<MenuStateReviveForVideo>(constructorArgs);

                case MenuStates.EarnCoins:
                    return container.Instantiate<MenuStateEarnCoins>(constructorArgs);
                case MenuStates.Tutorial:
                    return container.Instantiate<MenuStateTutorial>(constructorArgs);

                // A value without a case fails the assertion and returns null, so every MenuStates
                // member MenuHandler raises needs a case here.
                default:
                    Assert.That(false);
                    return null;
            }
        }
    }
}
