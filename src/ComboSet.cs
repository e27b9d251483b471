/*
 * Shows the combo counter as "X" plus the count and a combo image. Each hit makes both pop from
 * 1.3 times their size and fade out. Start empties the text and makes the image transparent, so
 * nothing shows before the first combo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComboSet : MonoBehaviour 
{
    public Text comboText;
    public ComboImg good;
    public ComboImg perfect;
    public Image comboImg;

    public Tweener _curTween = null;
    public Sequence _curSequence = null;

    private RectTransform txtObj;
    public void Start()
    {
        comboText.text = string.Empty;
        txtObj = comboText.rectTransform;
        ColorUtil.toAlpha(comboImg, 0f);
    }

    public void setCombo(int combo)
    {
        // Counts of zero or less leave the display unchanged.
        if (combo <= 0)
        {
            return;
        }
        // Killing the previous sequence lets a quick new combo restart the pop and fade.
        if (null != _curSequence)
        {
            _curSequence.Kill();
        }

        comboText.text = "X" + combo;
        comboText.color = Color.white;
        comboImg.color = Color.white;

        txtObj.localScale = Vector2.one * 1.3f;
        comboImg.rectTransform.localScale = Vector2.one * 1.3f;

        _curSequence = DOTween.Sequence();
        _curTween = DOTween.To(() =>
        {
            return txtObj.localScale;
        }, x =>
        {
            txtObj.localScale = x;
        }, Vector3.one, 0.3f).SetUpdate(true);
        _curSequence.Append(_curTween);
        _curTween = ColorUtil.doFade(comboText, 0f, 0.2f).SetUpdate(true);
        // The text scales down over 0.3 s and fades from 0.8 s to 1.0 s.
        _curSequence.Insert(0.8f, _curTween);

        _curTween = DOTween.To(() =>
        {
            return comboImg.rectTransform.localScale;
        }, x =>
        {
            comboImg.rectTransform.localScale = x;
        }, Vector3.one, 0.3f).SetUpdate(true);
        // The image tweens run alongside the text's, starting at 0 and fading at 0.8 s. _curTween
        // only keeps the last tween created.
        _curSequence.Insert(0f, _curTween);
        _curTween = ColorUtil.doFade(comboImg, 0f, 0.2f).SetUpdate(true);
        _curSequence.Insert(0.8f, _curTween);
    }
}
