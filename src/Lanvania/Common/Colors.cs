namespace Lanvania.Common
{
    /// <summary>
    /// Named colours.
    /// </summary>
    public class Colors
    {
        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color Coral = new Color(255, 127, 80);
    }
}
