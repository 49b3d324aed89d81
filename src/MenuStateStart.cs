namespace QuickGolf
{
    /// <summary>
    /// Play: only the in-game HUD is shown.
    /// </summary>
    public class MenuStateStart : MenuState
    {
        public MenuStateStart(MenuHandler menuHandler) : base(menuHandler)
        {
        }
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
        }
        public override void Stop()
        {
            menuHandler.PanelInGame.SetActive(false);
        }
    }
}
