/*
 * Keeps the main camera framed on the current level's ball position, shifted right by OffSetX,
 * moving it only along x. Initialize must run first because it caches the camera transform and
 * snaps it to the level. MoveToCurrentLevel tweens toward the checkpoint over 1.4 seconds and arms
 * canCheck. Tick then invokes GameEvent.OnNewSpot once the camera is within 0.3 units on x, and
 * disarms so it fires only once per move.
 */
namespace QuickGolf
{
	using DG.Tweening;
	using System;
	using UnityEngine;
	using Zenject;

	public class CameraCtrl : IInitializable, ITickable
	{
		[Serializable]
		public class Settings
		{
			[SerializeField]
			private Transform boundRight;
			[SerializeField]
			private float offSetX;

			public Transform BoundRight { get { return boundRight; } }
			public float OffSetX { get { return offSetX; } }
		}

		private Settings settings;
		private Transform cam;
		private LevelsManager levels;
		private Vector3 desirePos;
		private bool canCheck;

		public CameraCtrl(LevelsManager levels, Settings settings)
		{
			this.levels = levels;
			this.settings = settings;
		}

		public void Initialize()
		{
			// settings set up
			cam = Camera.main.transform;
			// The world x of the screen's right edge at the near clip plane; the right bound
			// marker goes one unit past it.
			var rightX = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)).x;
			settings.BoundRight.SetPosX(rightX + 1f);

			if (levels.CurrentLevel == null) Debug.LogError("CurrentLevel is NULL");
			cam.SetPosX(levels.CurrentLevel.BallPos.x + settings.OffSetX);
		}

		public void MoveToCurrentLevel()
		{
			desirePos = new Vector3(levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
			cam.DOMove(desirePos, 1.4f);
			canCheck = true;
		}

		public void SetToCurrentLevel()
		{
			Camera.main.transform.position = new Vector3(levels.CurrentCheckPoint.x + settings.OffSetX, cam.position.y, cam.position.z);
		}

		public void Tick()
		{
			// Example: camera x 10.0 and target 10.25 give a gap of 0.25, which is under 0.3, so
			// the event fires.
			if (Math.Abs(cam.position.x - desirePos.x) < 0.3f && canCheck)
			{
				GameEvent.OnNewSpot.Invoke();
				canCheck = false;
			}
		}
	}
}
