namespace QuickGolf
{
    /// <summary>
    /// Shows a message, such as the coins for a hole, over the HUD until the next state.
    /// </summary>
    public class MenuStateShowText : MenuState
    {
        private string message;

        public MenuStateShowText(MenuHandler menuHandler, string message) : base(menuHandler)
        {
            this.message = message;
        }
        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.TxtGameState.gameObject.SetActive(true);
            menuHandler.TxtGameState.text = message;
        }
        public override void Stop()
        {
            menuHandler.TxtGameState.gameObject.SetActive(false);
            menuHandler.PanelInGame.SetActive(false);
        }
    }
}
