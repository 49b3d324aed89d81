/*
 * Shows the in-game panel, the faded background and the tutorial panel on Start, and hides them in
 * reverse order on Stop. It has no handlers of its own.
 */
using UnityEngine;
using System;

namespace QuickGolf
{
    /// <summary>
    /// Play on the tutorial level, with the HUD and the tutorial's hints.
    /// </summary>
    public class MenuStateTutorial : MenuState
    {
        private Settings settings;

        public MenuStateTutorial(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelTutorial.SetActive(true);
        }
        public override void Stop()
        {
            // Hides in the reverse of Start's order.
            settings.PanelTutorial.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.PanelInGame.SetActive(false);
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private GameObject panelTutorial;

            public GameObject PanelTutorial { get { return panelTutorial; } }
        }
    }
}
