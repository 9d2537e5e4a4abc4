// Stand-in for the Unity engine's textures (Texture, Texture2D, MovieTexture) and AssetBundle: sizes read from the
// image data, no pixels kept.
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            isReadable = true;
        }

        public bool isReadable { get; private set; }

        /// <summary>Takes the size of a PNG image; other data leaves the texture as it was and gives false.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            isReadable = !markNonReadable;
            return true;
        }
    }

    public partial class MovieTexture : Texture
    {
        public float duration { get; internal set; }
    }

    public partial class AssetBundle : Object
    {
        public bool unloaded { get; private set; }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null ? null : new AssetBundle();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
        }
    }
}
