/*
 * Swings the cursor's direction holder back and forth between two configured z angles at the ball.
 * Start places the holder at the ball, keeps its current x and y angles, shows it, and sets every
 * dot to the configured opacity. Update then drives the swing from the time accumulated since
 * Start.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStateRotate : PunchState 
	{
		private Settings            settings;

		private Transform	  punchDirHolder;
		private Quaternion	           qStart;
		private Quaternion			     qEnd;
		private Ball                      ball;

		private bool			    canRotate;
		private float				elapsedTime;

		public PunchStateRotate(Settings settings, PunchCursor punchCursor, Ball ball): base(punchCursor)
		{
			this.settings       = settings;
			this.ball           = ball;
			punchDirHolder      = punchCursor.PunchDirHolder;
		}

		//------------------------------------------------------
		public override void Start()
		{
			//We lock our angle in 2 planes and rotate in 1.
			qStart = Quaternion.Euler (punchDirHolder.eulerAngles.x, punchDirHolder.eulerAngles.y, settings.AngleStart);
			// Both ends keep the holder's current x and y, so the Lerp below changes only z.
			qEnd = Quaternion.Euler (punchDirHolder.eulerAngles.x, punchDirHolder.eulerAngles.y, settings.AngleEnd);

			// Only x and y move to the ball; the holder keeps its own z.
			punchDirHolder.SetPos2D(ball.TransBall.position);
			// Starting at AngleEnd matches where the swing curve begins, so the first frame does
			// not jump.
			punchDirHolder.SetAngleZ(settings.AngleEnd);
			punchDirHolder.gameObject.SetActive(true);

			foreach(SpriteRenderer dot in punchCursor.CursorDots)			
				dot.color = new Color(dot.color.r, dot.color.g, dot.color.b, settings.DotOpacity);			
			
			canRotate = true;
		}
		
		//------------------------------------------------------
		private IEnumerator WaitAndRotateAllow(float waitTime)
		{
			// When run as a coroutine, this allows rotation again after waitTime seconds.
			yield return new WaitForSeconds(waitTime);
			canRotate = true;
		}

		//------------------------------------------------------
		public override void Update()
		{			
			if(canRotate)
				AngleChange();
		}

		//------------------------------------------------------
		public override void Stop()
		{			
			canRotate = false;
			// Resetting elapsedTime makes a later Start on this instance begin again at AngleEnd.
			elapsedTime = 0f;
		}
		
		//---------------------------------------------------------
		private void AngleChange()
		{
			elapsedTime += Time.deltaTime;
			// (sin(t*speed + PI/2) + 1)/2 equals (cos(t*speed) + 1)/2. It is 1 at t = 0
			// (AngleEnd), 0 when t*speed = PI (AngleStart), and 1 again at 2*PI. With RotateSpeed
			// 2, AngleStart is reached after about 1.57 seconds.
			punchDirHolder.rotation = Quaternion.Lerp( qStart, qEnd,(Mathf.Sin(elapsedTime * settings.RotateSpeed + Mathf.PI/2) + 1)/2);		
		}
		
		//--------------------------------------------------------------------------------
		[System.Serializable]
		public class Settings
		{	
			[SerializeField] private float angleStart;
			public           float AngleStart{get{return angleStart;}}

			[SerializeField] private float angleEnd;
			public           float AngleEnd{get{return angleEnd;}}
			
			[SerializeField] private float rotateSpeed;
			public           float RotateSpeed{get{return rotateSpeed;}}			

			[Range(0,1)]
			[SerializeField] private float dotOpacity;
            public           float DotOpacity{get{return dotOpacity;}}
		}
	}
}
