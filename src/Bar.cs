/*
 * Shows val against maxVal by resizing content along one axis, with optional whole-number text;
 * tweenVal eases to a target in 0.3 seconds through the val setter.
 */
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Value bar: content's width (or height when not isHorizon) is initWidth * val / maxVal.
/// </summary>
public class Bar : MonoBehaviour {
	public GameObject content;
	public GameObject tf;
	public bool isHorizon = true;
	public bool isShowTxt = true;
	public float initWidth;
	public float maxVal = 1;
	protected float _val;
	protected Text text;
	protected NumberFormatInfo nfi = new NumberFormatInfo { NumberDecimalDigits = 0 };
	Tweener _tween;

	protected void Awake () {
		// A zero initWidth means the full length is read from content's starting size on the bar's
		// axis.
		if (initWidth == 0) {
			Vector2 size = content.GetComponent<RectTransform> ().sizeDelta;
			initWidth = isHorizon ? size.x : size.y;
		}
		if (tf != null) {
			text = tf.GetComponent<Text> ();
		}
	}

	public virtual float val {
		get {
			return _val;
		}
		set {
			_val = value;
			RectTransform rt = content.GetComponent<RectTransform> ();
			Vector2 size = rt.sizeDelta;
			// Example: initWidth 200, maxVal 100, val 150 gives 300, clamped to 200.
			float len = Mathf.Clamp (initWidth * _val / maxVal, 0, initWidth);
			if (isHorizon) {
				size.x = len;
			} else {
				size.y = len;
			}
			rt.sizeDelta = size;
			if (isShowTxt) {
				setText (_val.ToString ("F", nfi));
			}
		}
	}

	public void tweenVal (float v) {
		// Kills a running tween so two never write val.
		if (_tween != null) {
			_tween.Kill ();
		}
		_tween = DOTween.To (() => val, x => val = x, v, 0.3f);
	}

	public void setText (string s) {
		if (text != null) {
			text.text = s;
		}
	}
}
