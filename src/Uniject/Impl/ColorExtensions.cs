/*
 * Extension methods that convert colours in both directions. Dividing by 255 and then multiplying
 * back with rounding returns the original channel values, so 128 becomes about 0.502 and then 128
 * again.
 */
using Lanvania.Common;

namespace Uniject.Impl
{
    /// <summary>
    /// Converts between the game's 0-255 colours and the engine's 0-1 colours.
    /// </summary>
    public static class ColorExtensions
    {
        public static UnityEngine.Color ToUnityColor(this Color color)
        {
            return new UnityEngine.Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
        }

        public static Color ToLanvaniaColor(this UnityEngine.Color color)
        {
            return new Color(Channel(color.r), Channel(color.g), Channel(color.b), Channel(color.a));
        }

        /// <summary>
        /// Clamping comes first, so out-of-range engine values still map into 0-255: 1.2 gives 255
        /// and -0.1 gives 0.
        /// </summary>
        private static int Channel(float value)
        {
            return UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Clamp01(value) * 255f);
        }
    }
}
