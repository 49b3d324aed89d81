/*
 * Base for the cursor states. PunchCursor creates each state through the factory, calls Start
 * once, calls Update on every Tick, and calls Stop before replacing it. Stop does nothing unless
 * overridden.
 */
namespace QuickGolf
{
	public abstract class PunchState
	{
		protected PunchCursor punchCursor;
		
		//--------------------------------------------------------------------
		public abstract void Start();

		//--------------------------------------------------------------------
		public abstract void Update();
		
		//--------------------------------------------------------------------
		public PunchState(PunchCursor punchCursor)
		{
			this.punchCursor                  = punchCursor;			
		}
		
		//--------------------------------------------------------------------
		public virtual void Stop() {}
	}
}
