/*
 * Wraps one level instance and finds its pieces by child name: edge field meshes, bottom and top
 * markers, ball spawn, coin and flag collider. The edge mesh vertices are cached so LevelsManager
 * can join levels edge to edge. Levels of type BetweenLevels skip the ball, coin and flag lookup,
 * so those stay null.
 */
namespace QuickGolf
{
	using System;
	using UnityEngine;

	public class Level
	{
		public enum LevelTypes
		{
			ForPlay,
			BetweenLevels,
		}

		public Level(Transform level, LevelTypes lvlType)
		{
			Type = lvlType;

			var fieldPartsHolder = level.FindChild(Constants._fieldPartHolder);
			if (fieldPartsHolder == null) Debug.LogError("'FieldPartsHolder' isn't exist in level: " + level.name);

			var meshFilters = fieldPartsHolder.GetComponentsInChildren<MeshFilter>();
			// Both edge pieces are chosen from the same MeshFilter set by Tools.FindEdgeMeshs, one
			// with Sides.LeftTop and one with Sides.RightTop; their shared-mesh vertices are
			// copied out once here.
			FieldL = Tools.FindEdgeMeshs(meshFilters, Sides.LeftTop);
			var meshL = FieldL.GetComponent<MeshFilter>().sharedMesh;
			if (meshL == null) Debug.LogError("meshL error: " + Name);
			MeshLVertices = meshL.vertices;

			FieldR = Tools.FindEdgeMeshs(meshFilters, Sides.RightTop);
			var meshR = FieldR.GetComponent<MeshFilter>().sharedMesh;
			if (meshR == null) Debug.LogError("meshR error: " + Name);
			MeshRVertices = meshR.vertices;

			LevelTrans = level;
			// True when the right edge piece sits higher than the left one.
			IsLevelUp = FieldR.position.y > FieldL.position.y;

			// GetComponentsInChildren includes the level root itself. With StartsWith matching,
			// the last matching transform in the list wins.
			var trs = level.GetComponentsInChildren<Transform>();
			for (int i = 0; i < trs.Length; i++)
			{
				if (trs[i].name.StartsWith("ButtomObj"))
				{
					buttom = trs[i];
				}
				else if (trs[i].name.StartsWith("TopObj"))
				{
					top = trs[i];
				}

				if (Type == LevelTypes.ForPlay)
				{
					if (trs[i].name.StartsWith("BallPos"))
					{
						ballPos = trs[i];
					}
					else if (trs[i].name.StartsWith("Coin"))
					{
						CoinObj = new Coin(trs[i]);
					}
					else if (trs[i].name == "Flag")
					{
						// Flag is set only when the object named exactly "Flag" carries a
						// BoxCollider2D.
						var flagBoxCol = trs[i].GetComponent<BoxCollider2D>();
						if (flagBoxCol != null)
							Flag = flagBoxCol;
					}
				}
			}

			if (buttom == null) Debug.LogError("Buttom isn't exist in level: " + Name);
			if (top == null) Debug.LogError("Top isn't exist in level: " + Name);
		}

		private Transform top;
		private Transform buttom;
		private Transform ballPos;

		public Transform LevelTrans
		{
			get; private set;
		}
		public BoxCollider2D Flag
		{
			get; private set;
		}
		public bool IsLevelUp
		{
			get; private set;
		}
		public float ButtomY { get { return buttom.position.y; } }
		public float TopY { get { return top.position.y; } }
		public Vector3 BallPos { get { return ballPos.position; } }
		public LevelTypes Type { get; private set; }
		public bool IsActive { get { return LevelTrans.gameObject.activeInHierarchy; } }
		public Vector3 GetPos { get { return LevelTrans.position; } }
		public Coin CoinObj { get; private set; }
		public Transform FieldL { get; private set; }
		public Vector3[] MeshLVertices { get; private set; }
		public string Name { get { return LevelTrans.name; } }
		public Transform FieldR { get; private set; }
		public Vector3[] MeshRVertices { get; private set; }

		public void SetActive(bool value)
		{
			LevelTrans.gameObject.SetActive(value);

			if (CoinObj != null)
			{
				// Reactivating a level rewrites the coin text from the stored Value, so a value
				// set while the level was hidden shows on screen.
				CoinObj.TextM.text = CoinObj.Value.ToString();
			}
		}
		public void SetPos2D(Vector3 pos)
		{
			LevelTrans.SetPos2D(pos);
		}
		public void SetPos2D(float xPos, float yPos)
		{
			LevelTrans.SetPos2D(xPos, yPos);
		}
		public void SetPos3D(Vector3 pos)
		{
			LevelTrans.position = pos;
		}

		public class Coin
		{
			public Coin(Transform coinTrans)
			{
				CoinTrans = coinTrans;
				// The coin's label is expected on its first child.
				TextM = coinTrans.GetChild(0).GetComponent<TextMesh>();
				if (TextM == null)
				{
					Debug.LogError("Text mesh of coin in level is null");
				}
			}

			public Transform CoinTrans
			{
				get; private set;
			}
			public TextMesh TextM
			{
				get; private set;
			}
			public int Value
			{
				get; set;
			}

			/// <summary>
			/// Updates the displayed text and the stored Value together; assigning Value alone
			/// leaves the text unchanged until the level's SetActive runs.
			/// </summary>
			public void SetValue(int value)
			{
				TextM.text = string.Empty + value;
				Value = value;
			}
			public void SetActive(bool value)
			{
				CoinTrans.gameObject.SetActive(value);
			}
		}
	}
}
