// Stands in for Unity's UI: graphics, text, buttons, canvas groups, scroll rects and masks (nothing drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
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

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;

        // No font: about half the font size per character.
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };

        // Also off inside a CanvasGroup that is not interactable.
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
            return interactable;
        }

        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) _onClick.Invoke();
        }
    }

    // No dragging or inertia: onValueChanged reports, once a frame, a move of the content by
    // anyone (a tween, the host), with the normalized position.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true, vertical = true;
        [SerializeField] ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        public ScrollRectEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        Vector2 _last;

        public void StopMovement() { }

        void Update()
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
