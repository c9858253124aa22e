// Stand-in for the Unity engine: UnityEngine.EventSystems. No UI raycasting here: nothing is ever under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public struct RaycastResult { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, whereas Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        public bool IsPointerOverGameObject(int pointerId) => false;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }
}
