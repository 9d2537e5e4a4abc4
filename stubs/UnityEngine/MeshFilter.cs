// Stand-in for the Unity engine's Mesh and MeshFilter: a mesh keeps the triangles it is given (no geometry is drawn).
namespace UnityEngine
{
    public class Mesh : Object
    {
        /// <summary>Vertex indices, three a triangle.</summary>
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        /// <summary>The object's mesh (an empty one until a mesh is given).</summary>
        public Mesh mesh
        {
            get { return _mesh ?? (_mesh = new Mesh()); }
            set { _mesh = value; }
        }
    }
}
