// Stands in for Unity's EventSystem: pointer events the host sends to a UI object (no raycasting).
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 delta;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) => false;

        // Host: pointer down, drag, up and click on an active object; each goes to the first object
        // from go upwards with a handler, as Unity does.
        public static void Click(GameObject go)
        {
            Press(go);
            Release(go, true);
        }

        public static void Press(GameObject go)
        {
            if (go != null && go.activeInHierarchy) Send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData(current)));
        }

        public static void Drag(GameObject go, Vector2 delta)
        {
            if (go != null && go.activeInHierarchy) Send<IDragHandler>(go, h => h.OnDrag(new PointerEventData(current) { delta = delta }));
        }

        /// Up, then a click when the pointer was not dragged.
        public static void Release(GameObject go, bool click)
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new PointerEventData(current);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (click) Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        static void Send<T>(GameObject go, System.Action<T> call)
        {
            for (var t = go.transform; t != null; t = t._parent)
            {
                var handlers = t._go._components.Where(c => c is T && (!(c is Behaviour b) || b._onEnabled)).ToArray();
                foreach (var h in handlers)
                    try { call((T)(object)h); }
                    catch (Exception e) { Player.log(e.ToString()); }
                if (handlers.Length > 0) return;
            }
        }
    }
}
