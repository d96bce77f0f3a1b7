// Stand-in for Unity's UI event system (namespace UnityEngine.EventSystems). Covers what the game
// calls: the EventSystem component (EventSystemManager adds one when a scene has none), the
// pointer enter/exit handler interfaces (HoverOver) and PointerEventData. No raycasting is done:
// the host decides which UI element the pointer is over and calls the handlers itself.

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scene's UI event system. The one most recently enabled is <see cref="current"/>; it is
    /// cleared when that one is disabled or destroyed.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (ReferenceEquals(current, this)) current = null;
        }
    }

    /// <summary>
    /// Data that comes with a pointer event. HoverOver reads nothing from it, so it holds nothing;
    /// the host makes one with the scene's EventSystem when it moves the pointer onto or off an
    /// element.
    /// </summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>Implemented by components that react when the pointer comes onto their element.</summary>
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>Implemented by components that react when the pointer leaves their element.</summary>
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
