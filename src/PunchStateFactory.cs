/*
 * Maps a PunchStates value to a new state built by the Zenject container. The container fills
 * constructor parameters from its bindings, plus any extra arguments passed in.
 */
using ModestTree;
using UnityEngine;
using Zenject;

namespace QuickGolf
{

    public class PunchStateFactory
    {
        DiContainer _container;
		
        public PunchStateFactory(DiContainer container)
        {
            _container = container;
        }

		public PunchState Create(PunchStates state, params object[] constructorArgs)
		{		
			switch(state)
			{
				case PunchStates.Power:
					return _container.Instantiate<PunchStatePower>(constructorArgs);
				case PunchStates.Rotate:
					return _container.Instantiate<PunchStateRotate>(constructorArgs);
				case PunchStates.NotShown:
					return _container.Instantiate<PunchStateNotShown>(constructorArgs);
				default:
					// Any value without a case fails this assertion.
					Assert.That(false);
					return null;
			}
		}	
	}

}
