/*
 * A bar whose colour follows its fill level. At or below a quarter of maxVal it uses quaterColor,
 * at or below half it uses halfColor, and otherwise it is white. init computes those thresholds
 * from maxVal and caches initWidth from the content size along the bar's axis, so it must run
 * before val is set and again if maxVal changes.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

public class GasBar : Bar {
	public Image contentImg;
	public Color halfColor;
	public Color quaterColor;
	public GameObject go;
	float halfVal;
	float quarterVal;

	public override float val {
		get {
			return _val;
		}
		set {
			base.val = value;
			// Example with maxVal 100: a value of 25 gives quaterColor, 40 gives halfColor and 60
			// gives white.
			if (_val <= quarterVal) {
				contentImg.color = quaterColor;
			} else if (_val <= halfVal) {
				contentImg.color = halfColor;
			} else {
				contentImg.color = Color.white;
			}
		}
	}

	public void init() {
		halfVal = maxVal * 0.5f;
		quarterVal = maxVal * 0.25f;
		go = base.gameObject;
		if(isHorizon) {
			initWidth = ((RectTransform)content.GetComponent("RectTransform")).sizeDelta.x;  
		}
		else
			initWidth = ((RectTransform)content.GetComponent("RectTransform")).sizeDelta.y; 
		if(tf != null && !isShowTxt)
			tf.SetActive(false);
		if (tf != null) {
			text = tf.GetComponent<Text>();
		}
		nfi.NumberDecimalDigits = 2;
	}

	public void hide() {
		go.SetActive(false);
	}

	public void show() {
		go.SetActive(true);
	}
}
