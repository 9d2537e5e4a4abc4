// Stand-in for the Unity engine's TextMesh: nothing is drawn; it holds the text.
namespace UnityEngine
{
    public partial class TextMesh : Component
    {
        public string text { get; set; }
    }
}
