using UnityEngine;
using UnityEngine.UI;
using common;

/// <summary>
/// Analysis of a soldier or boss shown while the game is paused: the text of its AnalyseData and
/// a highlight over it (size and centerOffset in UI units when customSize).
/// </summary>
public class AnalyseView : MonoBehaviour {
	public Text txt;
	public RectTransform highlight;

	/// <summary>
	/// The AnalyseData is the target's own, or one naming it among its list (as Soldier finds it).
	/// </summary>
	public void analyse(Soldier s) {
		AnalyseData d = s.GetComponent<AnalyseData>();
		if (d == null) {
			foreach (AnalyseData a in s.transform.parent.GetComponentsInChildren<AnalyseData>(true)) {
				if (a.boss == s) {
					d = a;
				}
			}
		}
		txt.text = DataManager.instance.doc[d.analyseTxt].ToString();
		highlight.anchoredPosition = GuideMask.toUI(s.transform.position);
		if (d.customSize) {
			highlight.anchoredPosition += (Vector2)d.centerOffset;
			highlight.sizeDelta = d.size;
		}
	}

	public void onClickClose() {
		GameManager.instance.mainUI.hideAnalyseView();
		GameManager.instance.resume();
	}
}
