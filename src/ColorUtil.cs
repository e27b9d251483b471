/*
 * Alpha helpers for UI: set a Graphic's alpha keeping its color, or tween a Graphic or CanvasGroup
 * alpha with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class ColorUtil {
	/// <summary>
	/// White with zero alpha.
	/// </summary>
	public static readonly Color ALPHA0 = new Color (1f, 1f, 1f, 0f);

	public static void toAlpha (Graphic g, float alpha) {
		Color c = g.color;
		c.a = alpha;
		g.color = c;
	}

	public static Tweener doFade (Graphic g, float alpha, float duration) {
		return DOTween.To (() => g.color.a, x => toAlpha (g, x), alpha, duration);
	}

	public static Tweener doFade (CanvasGroup cg, float alpha, float duration) {
		return DOTween.To (() => cg.alpha, x => cg.alpha = x, alpha, duration);
	}
}
