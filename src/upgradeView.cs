/*
 * A horizontal strip of upgrade cards, one per UpgradesSetting entry, each placed 300 units apart.
 * Holding the before or next arrow scrolls the strip by a coroutine, and buttonStatus records
 * which arrow is held: -1 for none, 0 for before, 1 for next. An arrow is hidden when the scroll
 * is near its end, using the scroll position from onValChange.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PathologicalGames;
public class UpgradeView : MonoBehaviour {
	public List<UpgradeUnit> upgradeList;
	public RectTransform unitPrefab;
	public RectTransform root;
	public GameObject needToAddMask;
	public GameObject before,next;
	public ScrollRect scrollRect;
	public UnityAction onclose;
	private Coroutine _curMove;
	private float _curVal;
	/// <summary>
	/// A press is accepted only when this is -1, and a release only from the button that set it, so
	/// the two arrows cannot move the strip together.
	/// </summary>
	public int buttonStatus=-1;
	private float speed=800;

	void Awake(){
		create ();

	}
	// Use this for initialization
	void Start () {
		needToAddMask.AddComponent <Mask> ().showMaskGraphic = false;
		onValChange (Vector2.zero);
	}
	public void show(){
		gameObject.SetActive (true);
		RectTransform rect = transform.GetComponent <RectTransform> ();
		rect.anchoredPosition = new Vector2 (-1024, 0);
		// Slides in from 1024 units left to its rest position over 0.3 s.
		DOTween.To (() => rect.anchoredPosition, (Vector2 x) => rect.anchoredPosition = x, Vector2.zero, 0.3f);
	}
	public void hide(){
		if (onclose != null) {
			onclose ();
		}
		gameObject.SetActive (false);

	}
	/// <summary>
	/// val is the ScrollRect's normalized position, so below 0.1 hides the back arrow and above 0.9
	/// hides the forward one.
	/// </summary>
	public void onValChange(Vector2 val){
		_curVal = val.x;
		before.SetActive (val.x < 0.1f ? false : true);
		next.SetActive (val.x > 0.9f ? false : true);
	}
	public void onNextDown(GameObject go,BaseEventData eventData){
		if (buttonStatus != -1) {
			
			return;
		}
		scrollRect.StopMovement ();
		buttonStatus = 1;
		_curMove = StartCoroutine( move ());

	}
	public void onNextUp(GameObject go,BaseEventData eventData){
		if (buttonStatus != 1) {
			
			return;
		}
		buttonStatus = -1;
		before.SetActive (_curVal < 0.1f ? false : true);
		next.SetActive (_curVal > 0.9f ? false : true);
		StopCoroutine (_curMove);
	}
	public void onBeforeDown(GameObject go,BaseEventData eventData){
		if (buttonStatus != -1) {
			
			return;
		}
		buttonStatus = 0;
		_curMove =StartCoroutine( move ());

		scrollRect.StopMovement ();
	}
	public void onBeforeUp(GameObject go,BaseEventData eventData){
		if (buttonStatus != 0) {
			
			return;
		}
		buttonStatus = -1;
		StopCoroutine (_curMove);
		before.SetActive (_curVal < 0.1f ? false : true);
		next.SetActive (_curVal > 0.9f ? false : true);
	}
	void create(){
		common.EventTriggerListener.Get (before).onDown = onBeforeDown;
		common.EventTriggerListener.Get (before).onUp = onBeforeUp;
		common.EventTriggerListener.Get (next).onDown = onNextDown;
		common.EventTriggerListener.Get (next).onUp = onNextUp;

		upgradeList = new List<UpgradeUnit>();
		List<UpgradesData> list = UpgradesSetting.instance._actionList;
		UpgradeUnit unit;
		RectTransform rect;
		for (int i = 0; i < list.Count; i++) {
			rect = GameObject.Instantiate<RectTransform> (unitPrefab);
			rect.SetParent (root, false);
			rect.anchoredPosition = new Vector2 (300*i, 0);
			unit = rect.GetComponent <UpgradeUnit> ();
			unit.setData (list [i]);
			upgradeList.Add (unit);
		}
		// The content width matches the cards, e.g. 5 cards make it 1500 wide.
		root.sizeDelta = new Vector2 (300 * list.Count,100);
	}

	IEnumerator move(){
		RectTransform rect = scrollRect.content.GetComponent <RectTransform> ();
		Vector2 vec = Vector2.zero;
		// The farthest left the content may go so that the last card stays in view, e.g. 5 cards
		// in a 600-wide view give -1500 + 600 = -900.
		float maxMoveforward = -(upgradeList.Count*300) + scrollRect.GetComponent <RectTransform> ().sizeDelta.x;//300是一个单元格的宽度
		while (true) {
			switch (buttonStatus) {
			case -1:
				break;

			case 0:
				// Moves at 800 units per second toward x = 0, the left end, and stops once it is
				// past it.
				if (rect.anchoredPosition.x < 0) {
					vec.x = speed * Time.deltaTime;
					rect.anchoredPosition += vec;
				}
				break;
			case 1:
				if (rect.anchoredPosition.x > maxMoveforward) {
					vec.x = speed * Time.deltaTime;
					rect.anchoredPosition -= vec;
				}
				break;
			}
			yield return null;
		}
	}
}
