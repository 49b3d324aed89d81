/*
 * Drives a cursor made of dot sprites under a direction holder object, with one active PunchState
 * at a time that it swaps through PunchStateFactory. Tick forwards each frame to the current
 * state. States read the dots and holder back through the public properties and write
 * PowerCooficient. Initialize must run before Tick, because the first state is only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchCursor : IInitializable, ITickable
	{
		private Settings                              settings;

		private PunchStateFactory                     stateFactory;
		private PunchState                            state;
		private PunchStates                           currentState;

		private Transform        lastCursorDot;
		private List<SpriteRenderer>  cursorDots = new List<SpriteRenderer>();	

		public PunchCursor(Settings settings, PunchStateFactory stateFactory)
		{
			this.settings 					  = settings;
			this.stateFactory 				  = stateFactory;			
		}		
		
		public Transform       PunchDirHolder{get{return settings.PunchDirHolder.transform;}}
		/// <summary>
		/// PunchStatePower sets this to the 1-based index of the dot it last changed.
		/// </summary>
		public int                     PowerCooficient{get;set;}
		public List<SpriteRenderer>   CursorDots{get{return cursorDots;}}
		public PunchStates             CurrentState{get{return currentState;}}
		public Transform       LastCursorDot{get{return lastCursorDot;}}

		//--------------------------------------------------------------------
		public void Initialize()
		{
			// The dots are the children of the holder's first child, in hierarchy order. At least
			// one is needed, because the last one is stored below.
			foreach(Transform child in settings.PunchDirHolder.transform.GetChild(0))
				cursorDots.Add(child.GetComponent<SpriteRenderer>());

			ChangeState(PunchStates.NotShown);			
			lastCursorDot = cursorDots[cursorDots.Count- 1].transform;
		}
		
		//--------------------------------------------------------------------
		public void Tick()
		{
			state.Update();
		}
		
		//--------------------------------------------------------------------
		public void ChangeState(PunchStates state, params object[] constructorArgs)
		{
			// The outgoing state is stopped before the new one is created and started, so only one
			// state acts at a time. constructorArgs reach the factory as extra constructor
			// arguments.
			if (this.state != null)
				this.state.Stop();

			this.currentState = state;
			this.state = stateFactory.Create(state, constructorArgs);
			this.state.Start();
		}
		
		[System.Serializable]
		public class Settings
		{
			[SerializeField] private GameObject    punchDirHolder;
			
			public           GameObject PunchDirHolder{get{return punchDirHolder;}}
		}
		
	}
}
