/*
 * Holds the settings of one theme as plain serializable data: a name, coin costs and amounts,
 * field colours, texture paths with tints, physics values and HUD colours. Each group is its own
 * nested class, so a theme file fills them by matching field names.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// One theme file under Resources/Settings/Themes, as ThemesController applies it.
    /// </summary>
    [Serializable]
    public class Theme
    {
        public string name;
        public CoinSetting coinSetting;
        public FieldsColors fieldsColors;
        public Textures textures;
        public Physics physics;
        public MenuSettings menuSettings;

        [Serializable]
        public class CoinSetting
        {
            /// <summary>
            /// Coin figures for the theme: its cost, a chip-in, and a min and max.
            /// </summary>
            public int themeCost;
            public int chipIn;
            public int min;
            public int max;
        }

        [Serializable]
        public class FieldsColors
        {
            public Color colUp;
            public Color colMiddle;
            public Color colShadow;
            public Color colGround;
        }

        [Serializable]
        public class Textures
        {
            public TextureSetting backG;
            public TextureSetting themeObj;
            public TextureSetting environ;
            public TextureSetting flag;
            public TextureSetting holeAbove;
            public TextureSetting holeUnder;
        }

        [Serializable]
        public class TextureSetting
        {
            /// <summary>
            /// A resource path paired with the colour it is tinted.
            /// </summary>
            public string pathTexture;
            public Color color;
        }

        [Serializable]
        public class Physics
        {
            /// <summary>
            /// Gravity and the path to the ball's physics material.
            /// </summary>
            public float Gravity;
            public string pathBallPh2dMat;
        }

        [Serializable]
        public class MenuSettings
        {
            /// <summary>
            /// Colours of the state text, the level HUD and the HUD clock.
            /// </summary>
            public Color colTxtGameState;
            public Color colTxtLevelHUD;
            public Color colClockHUD;
        }
    }
}
