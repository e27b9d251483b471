/*
 * Forwards pointer click, down and up events on its GameObject to assignable delegates, passing
 * the object and event data; Get finds or adds the component so callers can attach handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace common {
	/// <summary>
	/// Hands the pointer events of its object to delegates.
	/// </summary>
	public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
		public delegate void VoidDelegate (GameObject go, PointerEventData eventData);
		public VoidDelegate onClick;
		public VoidDelegate onDown;
		public VoidDelegate onUp;

		/// <summary>
		/// Reuses an existing listener so repeated Get calls share one set of delegates.
		/// </summary>
		public static EventTriggerListener Get (GameObject go) {
			EventTriggerListener listener = go.GetComponent<EventTriggerListener> ();
			if (listener == null) {
				listener = go.AddComponent<EventTriggerListener> ();
			}
			return listener;
		}

		public void OnPointerClick (PointerEventData eventData) {
			// Unassigned delegates are skipped.
			if (onClick != null) onClick (gameObject, eventData);
		}

		public void OnPointerDown (PointerEventData eventData) {
			if (onDown != null) onDown (gameObject, eventData);
		}

		public void OnPointerUp (PointerEventData eventData) {
			if (onUp != null) onUp (gameObject, eventData);
		}
	}
}
