// Stand-in for the Unity engine's Material, Texture and Texture2D: no shaders or pixels, only what scripts read.
namespace UnityEngine
{
    public partial class Material : Object
    {
        /// <summary>A blank material (the game's art is not here).</summary>
        public Material()
        {
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Color color { get; set; }

        public Texture mainTexture { get; set; }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
