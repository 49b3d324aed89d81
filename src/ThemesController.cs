/*
 * Applies a visual and physics theme to the game. Initialize parses every theme JSON under
 * Resources into ListThemes and subscribes to game and menu events. InitAfterMenu prices the
 * menu's theme entries and applies the stored theme. SetTheme is where a theme takes effect: it
 * recolors shared materials, swaps their textures, sets the ball's gravity, physics material and
 * coin values, and colors HUD elements. Tick applies a theme again whenever settings.currentTheme
 * changes. Reload puts the theme's physics material back on the ball after restart and new-spot
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf {    
	public class ThemesController : IInitializable, ITickable, IDisposable
	{
		[Inject] private Ball             ball;
		[Inject] private MenuHandler      menuHandler;
		[Inject] private LevelsManager     levelManager;

		/// <summary>
		/// Holds the last physics material SetTheme assigned, for Reload to restore. It is null
		/// until a theme has been applied.
		/// </summary>
		private PhysicsMaterial2D         ballPhys;
		private Settings                  settings;
		/// <summary>
		/// Holds the theme Tick last saw. It starts at the enum default Normal, so when
		/// InitAfterMenu picks another theme, the next Tick applies that theme a second time.
		/// </summary>
		private ThemesType              themeCheck;

		private readonly string _mainTex  = "_MainTex";
		/// <summary>
		/// These two markers are passed to Between to cut a Resources.Load path out of a theme's
		/// stored asset path.
		/// </summary>
		private readonly string _resources= "Resources/";
		private readonly string _dot      = ".";
		
		public ThemesController(Settings settings)
		{
			this.settings = settings;
		}		
		
		public List<Theme>  ListThemes{get;set;}		

		//------------------------------------------------------------------
		public void Initialize()
		{			
			ListThemes = new List<Theme>();

			// The path is relative to a Resources folder, and every TextAsset there is treated as
			// one theme.
			TextAsset[]jsonsThemes = Resources.LoadAll<TextAsset>(Constants._themesSettings);
			foreach(TextAsset json in jsonsThemes)
			{
				Theme theme = JsonUtility.FromJson<Theme>(json.text);
				// A null parse result is skipped. ListThemes keeps load order, and every lookup
				// below stops at the first name match.
				if(theme != null)
					ListThemes.Add(theme);
			}

			// Restart and new-spot events go to Reload, and the theme-change event goes to
			// SetTheme with a theme name. Which Reload overload is used depends on each event's
			// signature.
			GameEvent.OnRestartGame          += Reload;
			GameEvent.OnRestartLevel         += Reload;
			GameEvent.OnNewSpot              += Reload;
			MenuEvent.OnThemeChange          += SetTheme;			
		}

		//------------------------------------------------------------------
		public void Dispose()
		{
			// Runs when the scene is left, so the next scene's controller handles these alone.
			GameEvent.OnRestartGame          -= Reload;
			GameEvent.OnRestartLevel         -= Reload;
			GameEvent.OnNewSpot              -= Reload;
			MenuEvent.OnThemeChange          -= SetTheme;
		}
		
		//------------------------------------------------------------------
		public void InitAfterMenu()
		{			
			// Falls back to the configured first theme, lower-cased, when no theme is stored yet.
			if(PrefsCenter.CurrentTheme == string.Empty || PrefsCenter.CurrentTheme == null)
				PrefsCenter.CurrentTheme = settings.FirstTheme.ToLower();

			// Each menu entry gets the cost of the theme whose name matches case-insensitively.
			// Entries with no matching theme keep whatever they had.
			foreach(MenuTheme mTheme in menuHandler.MenuThemes)
			{
				foreach(Theme theme in ListThemes)
				{
					if(mTheme.Name.ToLower() == theme.name.ToLower())
					{
						mTheme.SetCoins(theme.coinSetting.themeCost);
						break;
					}
				}
			}

			// Maps the stored name to an enum value. A stored theme that has JSON but no
			// ThemesType member is not applied here.
			foreach(ThemesType themeType in Enum.GetValues(typeof(ThemesType)))
			{
				if(themeType.ToString().ToLower() == PrefsCenter.CurrentTheme)
				{
					settings.currentTheme = themeType;
					SetTheme(settings.currentTheme.ToString());
					break;
				}
			}

			// This runs after SetTheme has written the level manager's CoinMin and CoinMax.
			levelManager.CoinsSetUp();
		}
		
		//------------------------------------------------------------------
		public void Tick()
		{
			// Polls every frame, so assigning settings.currentTheme from any code is enough to
			// switch themes on the next frame.
			if(settings.currentTheme != themeCheck)
			{
				themeCheck = settings.currentTheme;
				SetTheme(settings.currentTheme.ToString());
			}
		}
		
		//------------------------------------------------------------------
		private void  Reload()
		{
			// Puts back the material cached by SetTheme, in case something swapped the ball's
			// collider material.
			ball.ColliderBall.sharedMaterial = ballPhys;
		}
		
		//------------------------------------------------------------------
		private void  Reload(bool value)
		{
			// Same as the overload above; the bool is ignored, so this fits events that pass one.
			ball.ColliderBall.sharedMaterial = ballPhys;
		}
		
		//------------------------------------------------------------------
		private void  SetTheme(string themeName)
		{
			// Lowercasing once makes the lookup and the stored preference case-insensitive: an
			// enum name "Desert" and a JSON name "DESERT" both become "desert".
			themeName = themeName.ToLower();
			Theme needTheme = null;
			foreach(Theme theme in ListThemes)
			{
				if(theme.name.ToLower() == themeName)
				{
					needTheme = theme;
					break;
				}
			}

			if(needTheme != null)
			{
				// The preference is stored only after the theme is found, so an unknown name never
				// overwrites it.
				PrefsCenter.CurrentTheme = themeName;
				
				//		Colors
				//-------------------------------------
				settings.GrassUpMat.color     = needTheme.fieldsColors.colUp;
				// Setting a color on a shared material asset updates every renderer that uses it
				// at once.
				settings.GrassMiddleMat.color = needTheme.fieldsColors.colMiddle;
				settings.ShadowMat.color      = needTheme.fieldsColors.colShadow;
				settings.GroundMat.color      = needTheme.fieldsColors.colGround;
				//-------------------------------------

				//		Textures
				//-------------------------------------
				Texture texture = Resources.Load(needTheme.textures.backG.pathTexture.Between(_resources, _dot)) as Texture;
				// Example: a pathTexture of "Assets/Game/Resources/Themes/sand.png" loads
				// "Themes/sand" and sets it as the material's main texture.
				settings.BackGMat.SetTexture(_mainTex, texture);
				settings.BackGMat.color = needTheme.textures.backG.color;

				texture =         Resources.Load(needTheme.textures.themeObj.pathTexture.Between(_resources, _dot)) as Texture;
				settings.ThemeObjMat.SetTexture(_mainTex, texture);
				settings.ThemeObjMat.color = needTheme.textures.themeObj.color;

    			texture =         Resources.Load(needTheme.textures.environ.pathTexture.Between(_resources, _dot)) as Texture;
				settings.EnvironMat.SetTexture(_mainTex, texture);
				settings.EnvironMat.color = needTheme.textures.environ.color;

				texture =         Resources.Load(needTheme.textures.flag.pathTexture.Between(_resources, _dot)) as Texture;
				settings.FlagMat.SetTexture(_mainTex, texture);
				settings.FlagMat.color = needTheme.textures.flag.color;

				texture =         Resources.Load(needTheme.textures.holeAbove.pathTexture.Between(_resources, _dot)) as Texture;
				settings.HoleAboveMat.SetTexture(_mainTex, texture);
				settings.HoleAboveMat.color = needTheme.textures.holeAbove.color;

				texture =         Resources.Load(needTheme.textures.holeUnder.pathTexture.Between(_resources, _dot)) as Texture;
				settings.HoleUnderMat.SetTexture(_mainTex, texture);
				settings.HoleUnderMat.color = needTheme.textures.holeUnder.color;
				//-------------------------------------

				//		Physics
				//-------------------------------------
				ball.RigidBall.gravityScale      = needTheme.physics.Gravity;
				
				// Loaded the same way as the textures, then cached in ballPhys for Reload.
				ball.ColliderBall.sharedMaterial = Resources.Load(needTheme.physics.pathBallPh2dMat.Between(_resources, _dot)) as PhysicsMaterial2D;
				ballPhys                         = ball.ColliderBall.sharedMaterial;
				//-------------------------------------

				//		Menu
				//-------------------------------------
				//Coins
				menuHandler.TxtGameState.color   = needTheme.menuSettings.colTxtGameState;
				//Level
				menuHandler.TxtLevelNumb.color   = needTheme.menuSettings.colTxtLevelHUD;
				// The theme's HUD level color goes both to the menu handler's level text and to
				// the label held in settings.
				settings.LabelLevel.color        = needTheme.menuSettings.colTxtLevelHUD;

				//Timer
				menuHandler.Indicator.color      = needTheme.menuSettings.colClockHUD;
				// The clock color is likewise shared by the menu indicator and the settings image.
				settings.ImgClock.color          = needTheme.menuSettings.colClockHUD;
				//-------------------------------------

				//		Coins
				//-------------------------------------
				ball.CoinsChipIn                 = needTheme.coinSetting.chipIn;
				// The theme's coin range goes to the level manager, and the ball gets its chip-in
				// value just above.
				levelManager.CoinMin = needTheme.coinSetting.min;
				levelManager.CoinMax = needTheme.coinSetting.max;
				//-------------------------------------

			}
			else
				Debug.LogError("Theme " + themeName + " doesnt exist");

		}		

		//------------------------------------------------------------------
		public enum ThemesType
		{
			/// <summary>
			/// Member names, lowercased, must equal theme JSON names for InitAfterMenu and Tick to
			/// apply a theme.
			/// </summary>
			Normal = 0,
			Desert = 1,
			Winter = 2,
			Space  = 3
		}

		[Serializable]
		public class Settings
		{	
			/// <summary>
			/// Tick watches this field; writing a different value applies that theme.
			/// </summary>
			public ThemesType currentTheme;

			/// <summary>
			/// This must name a ThemesType member, or the fallback stored by InitAfterMenu is not
			/// applied there.
			/// </summary>
			public string FirstTheme {get{return firstTheme;} }

			[Space(5)]
			[SerializeField] private string firstTheme;
			
			//Clock white, level
			[SerializeField] private Image imgClock;
			[SerializeField] private Text  labelLevel;
			public           Image ImgClock{get{return imgClock;}}
			public           Text  LabelLevel{get{return labelLevel;}}		
			//--------------------------	
			[Header("Materials")]
			//Fields colors
			[SerializeField] private Material grassUpMat;
			[SerializeField] private Material grassMiddleMat;
			[SerializeField] private Material shadowMat;
			[SerializeField] private Material groundMat;
			//Textures
			[SerializeField] private Material backGMat;
			[SerializeField] private Material themeObjMat;
			[SerializeField] private Material environMat;
			[SerializeField] private Material flagMat;
			[SerializeField] private Material holeAboveMat;
			[SerializeField] private Material holeUnder;
			//Fields colors
			public  Material GrassUpMat{get{return grassUpMat;}}
			public  Material GrassMiddleMat{get{return grassMiddleMat;}}
			public  Material ShadowMat{get{return shadowMat;}}
			public  Material GroundMat{get{return groundMat;}}
			//Textures
			public  Material BackGMat{get{return backGMat;}}
			public  Material ThemeObjMat{get{return themeObjMat;}}
			public  Material EnvironMat{get{return environMat;}}
			public  Material FlagMat{get{return flagMat;}}
			public  Material HoleAboveMat{get{return holeAboveMat;}}
			public  Material HoleUnderMat{get{return holeUnder;}}
			
		}
		
	}
}
