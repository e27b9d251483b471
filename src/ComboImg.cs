/*
 * Plays a short banner: the panel slides in, its word image grows and then fades, and the object
 * deactivates at the end. All three steps use unscaled time. Start must run before show, because
 * show uses the rect and wordImg that Start caches.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComboImg : MonoBehaviour
{
    private RectTransform rect;
    private Image wordImg;
    public RectTransform word;

    public static Vector2 endPos = new Vector2(32, -20);
    public static Vector2 initPos = new Vector2(210, -20);
    public static Vector3 endScale = new Vector3(1.3f, 1.3f, 1.3f);

    // Use this for initialization
    public void Start()
    {
        rect = gameObject.GetComponent<RectTransform>();
        rect.anchoredPosition = initPos;
        wordImg = word.GetComponent<Image>();
    }

    Sequence _curTween = null;
    public void show()
    {
        word.localScale = Vector2.one;
        wordImg.color = Color.white;

        rect.anchoredPosition = initPos;
        // Killing the running sequence lets a repeated show restart from the initial state.
        if (null != _curTween)
        {
            _curTween.Kill();
        }
        // Three steps of 0.5 s each: slide to endPos, scale the word to 1.3 with a back-in ease,
        // then fade it and deactivate, for 1.5 s in total.
        _curTween = DOTween.Sequence()
            .Append(DOTween.To(() =>
            {
                return rect.anchoredPosition;
            }, x =>
            {
                rect.anchoredPosition = x;
            }, endPos, 0.5f).SetEase(Ease.InOutSine).SetUpdate(true))
        .Append(DOTween.To(() =>
        {
            return word.localScale;
        }, x =>
        {
            word.localScale = x;
        }, endScale, 0.5f).SetUpdate(true).SetEase(Ease.InBack))
        .Append(ColorUtil.doFade(wordImg, 0f, 0.5f).SetUpdate(true).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
        }));
    }
}
