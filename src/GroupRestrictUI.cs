/*
 * Shows a time limit and a counter of the form n/max. show stores the maxima that setTime and
 * setMstNum compare against, so it must run before any updates.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

public class GroupRestrictUI : MonoBehaviour {
	public Text timeTxt;
	public Text mstNumTxt;
	public Color originColor = new Color(1, 1, 1, 0.6f);
	public Color warningColor = new Color(1, 0, 0, 0.6f);
	int maxMstNum;
	float maxTime;

	public void init() {
		// The element is centred horizontally, 50 units below the top edge.
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0, UIModule.instance.actualHeight * 0.5f - 50);
		hide();
	}

	public void setTime(float time) {
		if (time < 0) {
			time = 0;
		}
		timeTxt.text = time.ToString("0.0");
		// Below 30% of maxTime the text turns to the warning colour; with a max of 20 that happens
		// under 6.0. Only show restores originColor.
		if (time < maxTime * 0.3f) {
			timeTxt.color = warningColor;
		}
	}

	public void setMstNum(int mstNum) {
		mstNumTxt.text = mstNum.ToString() + "/" + maxMstNum.ToString();
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	public void show(int mstNum, float time) {
		maxMstNum = mstNum;
		maxTime = time;
		setMstNum(0);
		setTime(time);
		gameObject.SetActive(true);
		// originColor is set after setTime, overriding any warning colour left over from a
		// previous run.
		timeTxt.color = originColor;

	}
}
