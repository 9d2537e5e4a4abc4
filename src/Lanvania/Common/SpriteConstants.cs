namespace Lanvania.Common
{
    public static class SpriteConstants
    {
        /// <summary>The layer of the user interface (nav bar, screens), drawn over the activity.</summary>
        public const int UILayer = 5;

        /// <summary>Where sprites that must not be seen are parked.</summary>
        public static readonly Point OffscreenLocation = new Point(-10000, -10000);
    }
}
