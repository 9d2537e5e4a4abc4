// Stand-in for the Unity engine's pointer events: the host hands a click to the clicked object's handlers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
