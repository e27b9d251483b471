using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using common;

/// <summary>
/// Guide overlay: a hot zone over the target and the guide text; a tap on the hot zone (its
/// Button wired to onClickHotZone) calls onHotZoneClick.
/// </summary>
public class GuideMask : MonoBehaviour {
	public RectTransform hotZone;
	public Text txt;
	public bool isHorizontal;
	public UnityAction onHotZoneClick;

	/// <summary>
	/// A world point in UI units from the centre of the canvas, as GameUI places its children.
	/// </summary>
	public static Vector2 toUI(Vector3 world) {
		Vector3 v = Camera.main.WorldToViewportPoint(world);
		return new Vector2((v.x - 0.5f) * UIModule.instance.actualWidth, (v.y - 0.5f) * UIModule.instance.actualHeight);
	}

	/// <summary>
	/// The crate keeps the hot zone's own size.
	/// </summary>
	public void draw(SupplyFloatItem item, string text) {
		show(toUI(item.transform.position), hotZone.sizeDelta, text);
	}

	/// <summary>
	/// With useCenter (or no soldier) the hot zone goes over the world point center instead of the
	/// soldier.
	/// </summary>
	public void draw(Soldier s, string text, Vector2 size, bool useCenter, Vector3 center) {
		show(toUI(useCenter || s == null ? center : s.transform.position), size, text);
	}

	public void draw(RectTransform target, string text) {
		show(target.anchoredPosition, target.sizeDelta, text);
	}

	void show(Vector2 pos, Vector2 size, string text) {
		gameObject.SetActive(true);
		hotZone.anchoredPosition = pos;
		hotZone.sizeDelta = size;
		txt.text = text;
	}

	public void onClickHotZone() {
		if (onHotZoneClick != null) {
			onHotZoneClick();
		}
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
