/*
 * Supplies fixed colours as static fields, and the IColors properties pick among them for sprite
 * tints and bits text.
 */
namespace Lanvania.Common
{
    /// <summary>
    /// Named colours, and the colours of the store buttons.
    /// </summary>
    public class Colors : IColors
    {
        /// <summary>
        /// One shared generator serves every Random read, so reads in quick succession still
        /// differ.
        /// </summary>
        private static readonly System.Random _random = new System.Random();

        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color Coral = new Color(255, 127, 80);
        public static readonly Color LightGray = new Color(211, 211, 211);
        public static readonly Color Tomato = new Color(255, 99, 71);

        /// <summary>A new opaque colour of random channels on each read.</summary>
        public static Color Random
        {
            // Next(256) returns 0 to 255, the full range of each channel.
            get { return new Color(_random.Next(256), _random.Next(256), _random.Next(256)); }
        }

        /// <summary>
        /// Normal sprites are tinted white and silhouettes black, and the sufficient-bits text
        /// shares the white.
        /// </summary>
        public Color DefaultSpriteTint { get { return White; } }
        public Color SilhouetteSpriteTint { get { return Black; } }
        public Color LevelLockedBitsTextColor { get { return LightGray; } }
        public Color InsufficientBitsTextColor { get { return Tomato; } }
        public Color SufficientBitsTextColor { get { return White; } }
    }
}
