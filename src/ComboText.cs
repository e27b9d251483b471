/*
 * Floats a text from initPos to endPos over duration on unscaled time and fades it in over 0.2 s.
 * The text returns to the pool when the move finishes.
 */
using DG.Tweening;
using common;
using UnityEngine;
using UnityEngine.UI;

public class ComboText : MonoBehaviour
{
    public Text comboTxt;
    public RectTransform rectTf;

    public void play(string txt, Vector2 initPos, Vector2 endPos, float duration)
    {
        comboTxt.text = txt;
        ColorUtil.toAlpha(comboTxt, 0f);
        rectTf.anchoredPosition = initPos;
        ColorUtil.doFade(comboTxt, 1f, 0.2f);
        DOTween.To(() =>
        {
            return rectTf.anchoredPosition;
        }, x =>
        {
            rectTf.anchoredPosition = x;
        }, endPos, duration).SetUpdate(true).OnComplete(delegate
        {
            GameManager.instance.gamePool.Despawn(transform);
        });
        // Fades out over the last 0.2 s of the move, before the text returns to the pool.
        ColorUtil.doFade(comboTxt, 0f, 0.2f).SetDelay(duration - 0.2f);
    }
}
