/*
 * Extension helpers for Unity objects and strings. The transform setters rebuild position,
 * rotation or scale from the current values and replace only the named components. There is also a
 * sprite alpha setter, rich-text wrappers for log messages, a substring extractor used to build
 * Resources paths, and a recursive child search.
 */
using UnityEngine;

namespace QuickGolf
{
    public static class ExtensionMethods
    {
		/// <summary>
		/// Replaces the whole color with a new one that keeps r, g and b.
		/// </summary>
		public static void ColorSetAlpha(this SpriteRenderer spriteRen, float alpha)
		{
			Color col = spriteRen.color;
			spriteRen.color = new Color(col.r, col.g, col.b, alpha);
		}

		/// <summary>
		/// Only x and y come from pos; the transform's own z is kept.
		/// </summary>
		public static void SetPos2D(this Transform trans, Vector3 pos)
		{
			trans.position = new Vector3(pos.x, pos.y, trans.position.z);
		}
		
		public static void SetPos2D(this Transform trans, float xPos, float yPos)
		{
			trans.position = new Vector3(xPos, yPos, trans.position.z);
		}

		public static void SetPosX(this Transform trans, float xPos)
		{
			trans.position = new Vector3(xPos, trans.position.y, trans.position.z);
		}
		
		public static void SetPosY(this Transform trans, float yPos)
		{
			trans.position = new Vector3(trans.position.x, yPos, trans.position.z);
		}

		public static void SetAngleZ(this Transform trans, float angle)
		{
			trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, angle);
		}
		
		/// <summary>
		/// x and y scale both become value; z scale is left unchanged.
		/// </summary>
		public static void SetScaleOneValue(this Transform trans, float value)
		{
			trans.localScale = new Vector3(value, value, trans.localScale.z);
		}
		
		public static void SetLocalAngleZ(this Transform trans, float angle)
		{
			trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y, angle);
		}

		/// <summary>
		/// The color tag uses the enum member's name as its value.
		/// </summary>
		public static string StrColored(this string message, DebugColors color)
		{
			return string.Format("<color={0}>{1}</color>", color.ToString(),message);
		}

		public static string StrSized(this string message, int size)
		{
			return string.Format("<size={0}>{1}</size>", size, message);
		}

		public static string StrBold(this string message)
		{
			return string.Format("<b>{0}</b>", message);
		}

		public static string StrItalics(this string message)
		{
			return string.Format("<i>{0}</i>", message);
		}
		
		/// <summary>
		/// The text after the first 'from' up to the next 'to'.
		/// </summary>
		public static string Between(this string value, string from, string to)
		{
			// Example: "Assets/Game/Resources/Themes/sand.png" with from "Resources/" and to "."
			// gives start just past the slash, and the first dot after it ends the result,
			// "Themes/sand".
			int start = value.IndexOf(from) + from.Length;
			return value.Substring(start, value.IndexOf(to, start) - start);
		}

		/// <summary>
		/// Searches depth first: it checks the direct children by name, then recurses into each
		/// child in hierarchy order. It returns the first match, or null if nothing matches.
		/// </summary>
		public static Transform FindDeepChild(this Transform aParent, string aName)
		{
			Transform result = aParent.Find(aName);
			if (result != null)
				return result;

			foreach(Transform child in aParent)
			{
				result = child.FindDeepChild(aName);
				if (result != null)
					return result;
			}
			return null;
		}
    }
}
