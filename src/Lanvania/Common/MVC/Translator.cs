namespace Lanvania.Common.MVC
{
    public static class Translator
    {
        /// <summary>
        /// Turns a point of the activity space into a point of an image whose top-left corner is at spriteScreenXY.
        /// </summary>
        public static Point GlobalPointToImagePoint(Point global, Point spriteScreenXY)
        {
            return global - spriteScreenXY;
        }
    }
}
