// Stand-in for the Unity engine's SkinnedMeshRenderer (blend shape weights kept by index) and a renderer's material
// slots and a material's named textures and colours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();

        /// <summary>
        /// Any index is kept, as there is no mesh; Unity checks it against the mesh's blend shape
        /// count.
        /// </summary>
        public void SetBlendShapeWeight(int index, float value) { _weights[index] = value; }

        public float GetBlendShapeWeight(int index)
        {
            float value;
            return _weights.TryGetValue(index, out value) ? value : 0f;
        }
    }

    public partial class Renderer
    {
        private Material[] _otherMaterials = new Material[0];

        /// <summary>The material slots; the first is sharedMaterial. Each get is a new array, as in the engine.</summary>
        public Material[] sharedMaterials
        {
            get { return sharedMaterial == null && _otherMaterials.Length == 0 ? new Material[0] : new[] { sharedMaterial }.Concat(_otherMaterials).ToArray(); }
            set
            {
                sharedMaterial = value.Length > 0 ? value[0] : null;
                _otherMaterials = value.Skip(1).ToArray();
            }
        }
    }

    public partial class Material
    {
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        /// <summary>
        /// Any name is kept, as there is no shader; Unity checks names against the material's
        /// shader.
        /// </summary>
        public void SetTexture(string name, Texture value)
        {
            if (name == "_MainTex") mainTexture = value;
            else _textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return name == "_MainTex" ? mainTexture : _textures.TryGetValue(name, out value) ? value : null;
        }

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            if (name == "_Color") color = value;
            else _colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return name == "_Color" ? color : _colors.TryGetValue(name, out value) ? value : default(Color);
        }
    }
}
