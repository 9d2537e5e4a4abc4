// Stand-in for the Unity engine's BoxCollider: there is no physics; clicks on its object come from the host.
namespace UnityEngine
{
    public partial class Collider : Component
    {
    }

    public partial class BoxCollider : Collider
    {
    }
}
