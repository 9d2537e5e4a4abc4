using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Sprites
{
    public interface IImageController : ISpriteController
    {
        /// <summary>The size of the bitmap shown, 0 before one is.</summary>
        int BitmapWidth { get; }
        int BitmapHeight { get; }
        void InitializeEmpty();
        void InitializeBitmap(ITexture2D texture, bool readable);
    }
}
