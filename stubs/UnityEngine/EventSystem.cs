// Stand-in for the Unity engine's EventSystem: there is no UI ray casting; the host says when the pointer is over
// a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Set by the host while the pointer is over a UI object.</summary>
        public bool pointerOverGameObject;

        private void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverGameObject;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerOverGameObject;
        }
    }
}
