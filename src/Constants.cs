/*
 * Shared string constants: editor mesh folder paths, Resources-relative paths that InitData and
 * ThemesController pass to Resources.Load, and names and labels for other lookups.
 */
using UnityEngine;

namespace QuickGolf 
{
	public class Constants
	{
		/// <summary>
		/// The two mesh paths differ only in the trailing slash.
		/// </summary>
		public static readonly string _pathMeshes        =  "Assets/QuickGolf/Media/Meshes/";
	    public static readonly string pathMeshesNoDash   = "Assets/QuickGolf/Media/Meshes";
		
		public static readonly string _fieldPartHolder   = "FieldPartsHolder";
		/// <summary>
		/// This names a folder, not a file: ThemesController loads every TextAsset inside it with
		/// Resources.LoadAll.
		/// </summary>
		public static readonly string _themesSettings    = "Settings/Themes";
		public static readonly string _pathRateData      = "Settings/RateData";
		public static readonly string _pathAdsData       = "Settings/AdsData";
		

		public static readonly string _path              = " Path ";

		public static readonly string _resources         = "/QuickGolf/Resources/";
		public static readonly string _Canvas            = "Canvas";
		public static readonly string _fieldPt           = "FieldPt";
		public static readonly string _isUnlocked        = "IsUnlocked";
		
	}
}
