/*
 * Holds the texture a sprite shows and caches its pixel size at initialisation. Sizes are read
 * only from engine-backed textures, so any other ITexture2D, or null, reports 0 by 0.
 */
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;

namespace Uniject.Impl
{
    /// <summary>
    /// Shows a bitmap.
    /// </summary>
    public class UnityImageController : UnitySpriteController, IImageController
    {
        public ITexture2D Texture { get; private set; }
        public bool Readable { get; private set; }
        public int BitmapWidth { get; private set; }
        public int BitmapHeight { get; private set; }

        public void InitializeEmpty()
        {
            // Readable keeps its previous value; only the texture and size are cleared.
            Texture = null;
            BitmapWidth = BitmapHeight = 0;
        }

        public void InitializeBitmap(ITexture2D texture, bool readable)
        {
            Texture = texture;
            Readable = readable;
            var unityTexture = texture as UnityTexture2D;
            BitmapWidth = unityTexture == null ? 0 : unityTexture.Texture.width;
            BitmapHeight = unityTexture == null ? 0 : unityTexture.Texture.height;
        }
    }
}
