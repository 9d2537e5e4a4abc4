// Stand-in for the Unity engine's Light and AudioListener: nothing is lit or heard; they keep their enabled state.
namespace UnityEngine
{
    public partial class Light : Behaviour
    {
    }

    public partial class AudioListener : Behaviour
    {
    }
}
