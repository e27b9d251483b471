/*
 * Draws divider marks across a bar: one fewer than maxVal, capped at maxGapCount, spaced evenly
 * over initWidth. Gap objects are pooled in gaps; new ones are created only when the pool is
 * short, and any surplus are deactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using common;

public class GapBar : Bar {
	public RectTransform gap;
	public List<RectTransform> gaps;
	public RectTransform rectTransform;
	public int maxGapCount = 8;
	public Vector2 gapSize;
	public float gapBorder;

	public void resetGap() {
		if (rectTransform == null) {
			rectTransform = gameObject.GetComponent<RectTransform>();
		}
		RectTransform gap;
		// Example: with maxVal 4, initWidth 300 and gapBorder 0 there are 3 gaps, len is 75, and
		// they sit at x 75, 150 and 225. With maxVal 20, the count caps at 8 and len becomes
		// initWidth / 9.
		int realMaxVal = (int) maxVal - 1;
		if (realMaxVal > maxGapCount) {
			realMaxVal = maxGapCount;
		}
		float len = initWidth / (realMaxVal + 1);
		int i=0;
		for(; i < realMaxVal; i++) {
			if (i >= gaps.Count) {
				gap = GameObject.Instantiate(this.gap);
				gap.SetParent(this.rectTransform);
				gap.sizeDelta = this.gapSize;
				// Newly created gaps have their x truncated to an int, while reused ones keep the
				// fraction.
				gap.anchoredPosition = new Vector2((int)(i*len+len + gapBorder), 0);
				gap.localScale = Vector3.one;
				gaps.Add(gap);
			} else {
				gaps[i].gameObject.SetActive(true);
				gaps[i].anchoredPosition = new Vector2(i*len+len + gapBorder, 0);
			}
		}
		for(; i < gaps.Count; i++) {
			gaps[i].gameObject.SetActive(false);
		}
	}
}
