/*
 * Base for menu screens: MenuHandler calls Start on entry, Update each frame and Stop on exit;
 * only Start must be overridden.
 */
namespace QuickGolf
{
    public abstract class MenuState
    {
        protected MenuHandler menuHandler;

        public MenuState(MenuHandler menuHandler)
        {
            this.menuHandler = menuHandler;
        }

        public virtual void StartWithCoroutine()
        {

        }
        public abstract void Start();
        public virtual void Update()
        {

        }
        public virtual void Stop()
        {

        }
    }
}
