/*
 * Hides the whole cursor by deactivating the direction holder when this state starts, and does
 * nothing per frame. PunchCursor starts in this state.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStateNotShown : PunchState
    {        
        public PunchStateNotShown(PunchCursor punchCursor) : base(punchCursor) {}
		
		//--------------------------------------------------------------------
		public override void Update()
        {
        }

		//--------------------------------------------------------------------
		public override void Start()
        {
			punchCursor.PunchDirHolder.gameObject.SetActive(false);
        }

    }	
}
