/*
 * Animates a power meter on the cursor dots. Every interval it raises the next dot to full
 * opacity; once all are full, it lowers them one by one from the last back to alphaCursorDot, then
 * repeats. PowerCooficient follows the dot just changed, so it rises and falls between 1 and the
 * dot count.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStatePower : PunchState 
	{
		private	const float alphaCursorDot = 0.6f;
		private	const float interval       = 0.1f;
		private Settings                    settings;

		private bool                       isPowerUp;
		private float                      nextTime;

		public PunchStatePower(Settings settings, PunchCursor punchCursor): base(punchCursor)
		{
			this.settings    = settings;			
		}		

		//--------------------------------------------------------------------
		public override void Start()
        {
			isPowerUp   = true;						
        }
		
		//--------------------------------------------------------------------
		public override void Update()
        {
			// nextTime starts at 0, so the first Update animates at once. Later steps are at least
			// interval seconds apart, at most one per frame.
			if (Time.time >= nextTime) 
            {
                nextTime = Time.time + interval;				
				AnimPower();
            }
        }
		
		//--------------------------------------------------------------------
		private void AnimPower()
		{	
		    int dotChecker;		
			// Upward pass: the first dot below full opacity is raised and the scan stops, so one
			// dot changes per step.
			if(isPowerUp)
			{
				dotChecker = 0;
				for(int i = 0; i < punchCursor.CursorDots.Count; i++)
				{
					SpriteRenderer dot = punchCursor.CursorDots[i];

					if(dot.color.a != 1)
					{
						dotChecker++;
						dot.ColorSetAlpha(1);
						punchCursor.PowerCooficient = i + 1;
						break;
					}			
				}
				
				// When no dot changed, the direction flips on that step. Example with 3 dots at
				// 0.6: steps give coefficients 1, 2, 3, the fourth step only flips, then lowering
				// gives 3, 2, 1.
				if(dotChecker == 0)
					isPowerUp = false;
			}

			else if(isPowerUp == false)
			{
				dotChecker = 0;
				
				// The downward pass scans from the last dot, so dots dim in reverse order.
				for(int i = punchCursor.CursorDots.Count - 1; i >= 0 ; i--)
				{
					SpriteRenderer dot = punchCursor.CursorDots[i];
					
					if(dot.color.a != alphaCursorDot)
					{
						dotChecker++;														
						dot.ColorSetAlpha(alphaCursorDot);
						punchCursor.PowerCooficient = i + 1;
						break;							
					}
				}

				if(dotChecker == 0)
					isPowerUp = true;
			} 
		}				
		
		//--------------------------------------------------------------------------------
		[System.Serializable]
		public class Settings
		{
			public Settings(){}
		}	
	}
}
