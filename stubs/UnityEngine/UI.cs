// Stands in for Unity's UI: graphics, text, buttons, canvas groups, scroll rects and masks (nothing drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";

        // No font: about half the font size (14) per character.
        public float preferredWidth => (text ?? "").Length * 14 * 0.5f;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };

        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => _onClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) _onClick.Invoke();
        }
    }

    // The content follows a drag, with no inertia or bounds: onValueChanged reports, once a frame,
    // a move of the content by anyone (a drag, a tween), with the normalized position.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        [SerializeField] ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        public ScrollRectEvent onValueChanged => _onValueChanged;
        Vector2 _last;

        public void StopMovement() { }

        public void OnDrag(PointerEventData eventData) { content.anchoredPosition += eventData.delta; }

        void LateUpdate()
        {
            if (content == null || content.anchoredPosition == _last) return;
            _last = content.anchoredPosition;
            Vector2 c = content.sizeDelta, v = ((RectTransform)transform).sizeDelta;
            _onValueChanged.Invoke(new Vector2(c.x > v.x ? -_last.x / (c.x - v.x) : 0, c.y > v.y ? _last.y / (c.y - v.y) : 0));
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : MonoBehaviour
    {
        public bool showMaskGraphic = true;
    }
}
