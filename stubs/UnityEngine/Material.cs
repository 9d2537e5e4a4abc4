// Stand-in for the Unity engine's Material: no shader, only what scripts read.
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
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get; set; }

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureOffset { get; set; }
    }
}
