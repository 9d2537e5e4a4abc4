// Stand-in for the Unity engine's Renderer and MeshRenderer: nothing is drawn; they hold the material.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material _sharedMaterial;
        private bool _instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _instanced = false;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!_instanced && _sharedMaterial != null)
                {
                    _sharedMaterial = new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" };
                    _instanced = true;
                }
                return _sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class ParticleSystemRenderer : Renderer
    {
    }
}
