/*
 * Builds pools of play levels and between-levels from the Resources folders "Levels" and
 * "BtwLevels", keeps them hidden under holder objects, and lays out an endless strip by activating
 * pooled levels left to right. Each new level is moved so its edge field mesh meets the previous
 * one's. Initialize either uses the single test level or spawns both pools and calls
 * RestartNewGame. NewLvls activates batches of four that alternate play and between levels.
 * LevelNext hides levels left behind the camera, advances currLvl to the nearest active play level
 * ahead, and appends a batch when fewer than two remain.
 */
namespace QuickGolf
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Zenject;

	public class LevelsManager : IInitializable, ITickable
	{
		[Serializable]
		public class Settings
		{
			[SerializeField]
			private Transform allLevels;
			[SerializeField]
			[Space(10)]
			private bool isLevelTest;
			[SerializeField]
			private Transform testLevel;
			[SerializeField]
			[Space(10)]
			private Transform tutorialLevel;
			[SerializeField]
			private bool useInGame;
			[SerializeField]
			[Space(10)]
			private float distInactive;
			[SerializeField]
			private Transform pointToDown;

			public Transform AllLevels { get { return allLevels; } }
			public bool IsLevelTest { get { return isLevelTest; } }
			public Transform TestLevel { get { return testLevel; } }
			public Transform TutorialLevel { get { return tutorialLevel; } }
			public bool UseTutLvlInGame { get { return useInGame; } }
			public float DistInactive { get { return distInactive; } }
			public Transform PointToDown { get { return pointToDown; } }
		}

		/// <summary>
		/// Filled by Zenject field injection; only its z is read, in Initialize.
		/// </summary>
		[Inject]
		private Ball ball;

		private Settings settings;
		private Level lvlTutorial;
		private Level lvlTest;
		private Level currLvl;
		private List<Level> btwLvls = new List<Level>();
		private List<Level> playLvls = new List<Level>();
		/// <summary>
		/// The last level placed by NewLvls. The next batch chains from it.
		/// </summary>
		private Level lvlLastActive;
		public LevelsManager(Settings settings)
		{
			this.settings = settings;
		}

		public int CoinMin { get; set; }
		public int CoinMax { get; set; }
		public Level CurrentLevel { get { return currLvl; } }
		public Transform TestLevel { get { return settings.TestLevel; } }
		public bool IsLevelTest { get { return settings.IsLevelTest; } }
		public Vector3 CurrentCheckPoint { get { return currLvl.BallPos; } }

		/// <summary>
		/// RBCamPos and RTCamPos are the bottom-right and top-right screen corners in world space.
		/// Levels are accepted only between their y values.
		/// </summary>
		private Vector3 RBCamPos { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)); } }
		private Vector3 RTCamPos { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane)); } }


		public void Initialize()
		{
			if (settings.IsLevelTest)
			{
				if (settings.TestLevel == null)
				{
					Debug.LogError("TestLevel is null");
				}

				// A test level already present in the scene (found by name) is wrapped in place;
				// otherwise a copy is spawned.
				if (GameObject.Find(settings.TestLevel.name) == null)
					currLvl = LevelSpawn(settings.TestLevel, settings.AllLevels, Level.LevelTypes.ForPlay);
				else
					currLvl = new Level(settings.TestLevel, Level.LevelTypes.ForPlay);

				// The margin is the pivot's height above the bottom marker. Example: pivot y 2 and
				// bottom y -1 give a margin of 3, so the pivot goes 3 above the screen bottom and
				// the bottom marker lands on the screen edge.
				var margin = currLvl.GetPos.y - currLvl.ButtomY;
				currLvl.SetPos2D(currLvl.GetPos.x, RBCamPos.y + margin);
				currLvl.SetActive(true);

				lvlTest = currLvl;
				RestartLevel(lvlTest, true);
			}
			else
			if (!settings.IsLevelTest)
			{
				if (settings.AllLevels.childCount > 0)
				{
					Debug.LogError("Please, remove unnecessary levels from 'AllLevels'");
				}

				#region Levels
				var lvlTrsArrFromResources = Resources.LoadAll<Transform>("Levels");
				var parentLvls = new GameObject("LevelsHolder").transform;
				parentLvls.parent = settings.AllLevels;
				playLvls = LevelsSpawn(lvlTrsArrFromResources, playLvls, parentLvls, Level.LevelTypes.ForPlay);
				foreach (var item in playLvls)
				{
					RestartLevel(item, true);
					// The tutorial is recognized by matching the name of settings.TutorialLevel.
					if (item.Name == settings.TutorialLevel.name)
					{
						lvlTutorial = item;
					}

					if (item.Flag != null)
						item.Flag.transform.position = new Vector3(item.Flag.transform.position.x, item.Flag.transform.position.y, ball.TransBall.position.z + 0.2f);
				}
				#endregion

				#region Level Between
				var btwLvlTrsArrFromResources = Resources.LoadAll<Transform>("BtwLevels");
				var parentBtwLvls = new GameObject("BtwLvlsHolder").transform;
				parentBtwLvls.parent = settings.AllLevels;
				btwLvls = LevelsSpawn(btwLvlTrsArrFromResources, btwLvls, parentBtwLvls, Level.LevelTypes.BetweenLevels);
				#endregion

				RestartLevel(lvlTutorial, true);
				RestartNewGame();
			}
		}


		#region Interface impl
		/// <summary>
		/// The nearest play level strictly to the right of currLvl becomes current. Only active
		/// levels count, and the check runs after culling, so hidden ones are skipped.
		/// </summary>
		public void LevelNext()
		{
			var cntActives = 0;
			Level lvlNearest = null;
			var minDist = float.MaxValue;

			if (playLvls.Count == 0) Debug.LogError("playLvls.Count == 0");
			foreach (var lvl in playLvls)
			{
				CheckLevelActual(lvl);

				if (lvl.IsActive)
				{
					if (lvl.GetPos.x > currLvl.GetPos.x) // lvl is the next
					{
						cntActives++;
						var dist = lvl.GetPos.x - currLvl.GetPos.x;
						if (minDist > dist)
						{
							minDist = dist;
							lvlNearest = lvl;
						}
					}
				}
			}

			foreach (var item in btwLvls)
			{
				CheckLevelActual(item);
			}

			// With fewer than two play levels ahead, a new batch of four is chained from
			// lvlLastActive before the new current level is chosen.
			if (cntActives < 2)
				NewLvls(false);

			if (lvlNearest != null)
			{
				RestartLevel(lvlNearest, true);
				currLvl = lvlNearest;
			}
			else Debug.LogError("lvlNearest is NUll");
		}

		/// <summary>
		/// Makes a level playable again by showing its coin (when asked) and re-enabling its flag
		/// collider. Missing pieces are logged and skipped.
		/// </summary>
		public void RestartLevel(Level level, bool isReActiveCoin)
		{
			if (level != null)
			{
				if (isReActiveCoin)
				{
					if (level.CoinObj != null)
					{
						level.CoinObj.SetActive(true);
					}
					else
					{
						Debug.LogError("Restart level " + level.Name + " has NOT a coin");
					}
				}

				if (level.Flag != null)
				{
					level.Flag.enabled = true;
				}
				else
				{
					Debug.LogError("Restart level " + level.Name + " has NOT a flag");
				}
			}
			else Debug.LogError("Restart level is NULL");
		}

		/// <summary>
		/// Hides every pooled level, builds the first batch, and then attaches a between-level to
		/// the left of the first one.
		/// </summary>
		public void RestartNewGame()
		{
			if (!settings.IsLevelTest)
			{
				foreach (var lvl in playLvls)
				{
					RestartLevel(lvl, true);
					if (lvl.IsActive)
					{
						lvl.SetActive(false);
					}
				}

				foreach (var lvl in btwLvls)
				{
					if (lvl.IsActive)
					{
						lvl.SetActive(false);
					}
				}

				var lvls = NewLvls(true);

				currLvl = lvls[0];

				var btwLvl = FindNonActive(Level.LevelTypes.BetweenLevels);
				// Placing the between-level 10 units left of the first level makes Match see it on
				// the left, so Match joins the first level's left edge to the between-level's
				// right edge.
				btwLvl.SetPos2D(lvls[0].GetPos.x - 10, btwLvl.GetPos.y);
				Match(lvls[0], btwLvl);

				btwLvl.SetActive(true);
			}
			else
				RestartLevel(lvlTest, true);
		}

		/// <summary>
		/// Rerolls the coin value of every active play level.
		/// </summary>
		public void CoinsSetUp()
		{
			foreach (var lvl in playLvls)
			{
				if (lvl.IsActive)
				{
					lvl.CoinObj.SetValue(RandomCoins());
				}
			}
		}


		public void Tick()
		{

		}
		#endregion


		#region private functions
		/// <summary>
		/// Four passes. Even indices (0 and 2) pick play levels and odd ones (1 and 3) pick
		/// between-levels. Each level after the first chains from the previous list entry. On a
		/// first batch, index 0 is the tutorial until it is passed, or else a random hidden level,
		/// and it is set on the screen bottom. Otherwise index 0 chains from lvlLastActive.
		/// </summary>
		private List<Level> NewLvls(bool isFirstLvl)
		{
			var listRes = new List<Level>();
			for (int i = 0; i < 4; i++)
			{
				Level playLvl = null;

				if (!Tools.IsOdd(i)) // even
				{
					if (i == 0)
					{
						if (isFirstLvl)
						{
							if (!PrefsCenter.IsTutorialPassed)
							{
								playLvl = lvlTutorial;
							}
							else if (PrefsCenter.IsTutorialPassed)
							{
								playLvl = FindNonActive(Level.LevelTypes.ForPlay);
							}

							var margin = playLvl.GetPos.y - playLvl.ButtomY;
							playLvl.SetPos2D(playLvl.GetPos.x, RBCamPos.y + margin);
						}
						else
						{
							playLvl = FindProperLvl(lvlLastActive, Level.LevelTypes.ForPlay);
						}
					}
					else
					{
						playLvl = FindProperLvl(listRes[i - 1], Level.LevelTypes.ForPlay);
					}

					if (playLvl != null && playLvl.CoinObj != null)
					{
						playLvl.CoinObj.SetValue(RandomCoins());
					}
				}
				else
				{
					playLvl = FindProperLvl(listRes[i - 1], Level.LevelTypes.BetweenLevels);

					if (playLvl == null)
					{
						Debug.LogError("ilv between is " + ExtensionMethods.StrColored("NULL", DebugColors.red));
					}
				}

				// Activating before the next pass keeps the random pickers from choosing the same
				// level twice. The SetActive call also refreshes the coin text.
				playLvl.SetActive(true);
				listRes.Add(playLvl);

				lvlLastActive = listRes[listRes.Count - 1];
			}

			return listRes;
		}

		/// <summary>
		/// Moves lvlAdj so that its facing edge vertex lands on lvlStatic's facing edge vertex.
		/// When lvlAdj lies to the right, vertex 0 of lvlStatic's right field meets vertex 1 of
		/// lvlAdj's left field; otherwise the indices swap. Example: joint at (20,3,0), lvlAdj
		/// pivot at (30,0,0), lvlAdj vertex at (28,1,0) give an offset of (2,-1,0), so the pivot
		/// moves to (22,2,0).
		/// </summary>
		private void Match(Level lvlStatic, Level lvlAdj)
		{
			var isLvlRight = lvlStatic.GetPos.x < lvlAdj.GetPos.x;

			int adjIndexPoint1 = 0, adjIndexPoint2 = 0;
			Transform p1Trans = null; Vector3[] p1Verts = null;
			Transform p2Trans = null; Vector3[] p2Verts = null;

			if (isLvlRight)
			{
				adjIndexPoint1 = 0; adjIndexPoint2 = 1;
				p1Trans = lvlStatic.FieldR; p1Verts = lvlStatic.MeshRVertices;
				p2Trans = lvlAdj.FieldL; p2Verts = lvlAdj.MeshLVertices;
			}
			else
			{
				adjIndexPoint1 = 1; adjIndexPoint2 = 0;
				p1Trans = lvlStatic.FieldL; p1Verts = lvlStatic.MeshLVertices;
				p2Trans = lvlAdj.FieldR; p2Verts = lvlAdj.MeshRVertices;
			}

			var jointWorldPos = p1Trans.TransformPoint(p1Verts[adjIndexPoint1]);
			var jointToPivot = lvlAdj.GetPos - p2Trans.TransformPoint(p2Verts[adjIndexPoint2]);

			lvlAdj.SetPos3D(jointWorldPos + jointToPivot);
		}

		/// <summary>
		/// Hides a level whose pivot is more than DistInactive left of the camera. Example: camera
		/// x 40 and DistInactive 25 give 15, so a level at x 14 is hidden. This method never
		/// reactivates a level.
		/// </summary>
		private void CheckLevelActual(Level lvl)
		{
			var camPos = Camera.main.transform.position;
			if (camPos.x - settings.DistInactive > lvl.GetPos.x)
			{
				lvl.SetActive(false);
			}
		}

		/// <summary>
		/// Draws random pool entries until a hidden one fits on screen once joined to lvlBfr.
		/// Between-levels must also end with their right field below PointToDown. Play levels
		/// exclude the tutorial unless UseTutLvlInGame is set. Every draw counts toward the limits,
		/// including draws of active levels.
		/// </summary>
		private Level FindProperLvl(Level lvlBfr, Level.LevelTypes lvlNeededType)
		{
			List<Level> lvls = null;

			if (lvlNeededType == Level.LevelTypes.BetweenLevels)
			{
				lvls = btwLvls;
			}
			else if (lvlNeededType == Level.LevelTypes.ForPlay)
			{
				lvls = playLvls;
			}

			var maxRecycles = 0;
			var isFind = false;
			Level result = null;
			while (!isFind)
			{
				result = lvls[Tools.RandomInt(0, lvls.Count)];
				if (!result.IsActive)
				{
					// Starting 15 units right of lvlBfr makes Match attach the candidate on
					// lvlBfr's right side.
					result.LevelTrans.SetPosX(lvlBfr.GetPos.x + 15);
					Match(lvlBfr, result);

					if (lvlNeededType == Level.LevelTypes.BetweenLevels)
					{
						if (result.ButtomY > RBCamPos.y)
						{
							if (result.TopY < RTCamPos.y)
							{
								if (result.FieldR.position.y < settings.PointToDown.position.y)
								{
									isFind = true;
								}
							}
						}
					}
					else if (lvlNeededType == Level.LevelTypes.ForPlay)
					{
						if (settings.UseTutLvlInGame)
						{
							if (result.ButtomY > RBCamPos.y)
							{
								if (result.TopY < RTCamPos.y)
								{
									isFind = true;
								}
							}
						}
						else
						{
							if (result.ButtomY > RBCamPos.y)
							{
								if (result.TopY < RTCamPos.y)
								{
									if (result.Name != settings.TutorialLevel.name)
									{
										isFind = true;
									}
								}
							}
						}

						// After more than 30 draws without a fitting play level, the search
						// switches to the between-level pool.
						if (!isFind && maxRecycles > 30)
						{
							lvlNeededType = Level.LevelTypes.BetweenLevels;
							lvls = btwLvls;
						}
					}
				}

				maxRecycles++;
				// After more than 60 draws the loop stops and returns the last candidate drawn,
				// whether or not it fit.
				if (maxRecycles > 60)
				{
					Debug.LogError("Recycle more than 60 times in FindProperLvl: " + lvlBfr.Name);
					break;
				}
			}

			// Only a play result is reset. A search that fell back to between-levels returns a
			// level without that reset.
			if (lvlNeededType == Level.LevelTypes.ForPlay && result != null)
			{
				RestartLevel(result, true);
			}

			return result;
		}

		private List<Level> LevelsSpawn(Transform[] arr, List<Level> list2Add, Transform parent, Level.LevelTypes levelType)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				list2Add.Add(LevelSpawn(arr[i], parent, levelType));
			}

			return list2Add;
		}
		/// <summary>
		/// Instantiated copies keep the source name without Unity's "(Clone)" suffix, so name
		/// comparisons against settings still match. Each copy starts hidden, with local y set to 0
		/// under its holder.
		/// </summary>
		private Level LevelSpawn(Transform transLevel, Transform parent, Level.LevelTypes levelType)
		{
			var level = GameObject.Instantiate(transLevel, transLevel.position, transLevel.rotation);
			level.name = transLevel.name;
			level.parent = parent;
			level.gameObject.SetActive(false);

			level.localPosition = new Vector3(level.localPosition.x, 0, level.localPosition.z);

			return new Level(level, levelType);
		}

		/// <summary>
		/// Redraws at random until it finds a hidden level. After more than 50 redraws it logs and
		/// returns the last draw, even if that level is active.
		/// </summary>
		private Level FindNonActive(Level.LevelTypes lvlNeededType)
		{
			List<Level> lvls = null;
			if (lvlNeededType == Level.LevelTypes.BetweenLevels)
			{
				lvls = btwLvls;
			}
			else if (lvlNeededType == Level.LevelTypes.ForPlay)
			{
				lvls = playLvls;
			}

			var result = lvls[Tools.RandomInt(0, lvls.Count)];
			var maxRecycles = 0;

			while (result.IsActive)
			{
				result = lvls[Tools.RandomInt(0, lvls.Count)];

				maxRecycles++;
				if (maxRecycles > 50)
				{
					Debug.LogError("Recycle more than 50 times to find Active level type: " + lvlNeededType.ToString());
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// The coin range comes from CoinMin and CoinMax, which are set from outside this class.
		/// </summary>
		private int RandomCoins()
		{
			return Tools.RandomInt(CoinMin, CoinMax);
		}
		#endregion
	}
}
