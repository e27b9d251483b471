/*
 * Drives tutorial prompts. Each show call points the shared GuideMask at a soldier, a supply item
 * or a UI element, shows text looked up in DataManager, and installs a hot-zone click handler.
 * Unless a step returns early, it also pauses the game. The handler hides the mask, resumes the
 * game and performs the guided action. Some handlers change guideType and call show again to chain
 * the next step. Button targets fade in through DOTween tweens that ignore Time.timeScale;
 * GroupRestrict instead runs its callback after a fixed span of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using common;
using DG.Tweening;

public class Guide : MonoBehaviour {
	public enum GuideType{
		TapMonster,
		LoadBullet,
		Slow,
        SlowCancel,
		ChangeGun,
		GroupRestrict,
        GasUI,
	}
	public GuideType guideType;
	public RectTransform targetUI;
	/// <summary>
	/// Fetched from mainUI on the first show call, so mainUI must exist by then.
	/// </summary>
	private GuideMask _guideView;
	public string textIdx = "text0";
	public Vector2 certainSize;
	public bool isHorizontal =true;
	public Vector3 certainCenter;
	public bool useCertianCenter;

	//tap guide
	public void show(SupplyFloatItem bomb){
		if (_guideView == null) {
			_guideView = GameManager.instance.mainUI.guidemask;
		}
        _guideView.isHorizontal = isHorizontal;
        _guideView.draw(bomb, DataManager.instance.doc["text50"].ToString());
		// Clicking the item attacks it with an empty RaycastHit. It then reuses this Guide as a
		// GasUI step with text51 to point at the gas bar, and the game stays paused until that
		// step's handler resumes it.
		_guideView.onHotZoneClick = delegate() {            
            bomb.onAttack(default(RaycastHit), 1);
            guideType = GuideType.GasUI;
            textIdx = "text51";
            show();
		};
		GameManager.instance.pause ();
	}
	/// <summary>
	/// Counts unscaled seconds for the GroupRestrict delay; the delayed showUI resets it to zero
	/// before starting.
	/// </summary>
	private float _restrictTime;
	/// <summary>
	/// s is used only by TapMonster; the other cases ignore it.
	/// </summary>
	public void show(Soldier s = null){
		if (_guideView == null) {
			_guideView = GameManager.instance.mainUI.guidemask;
		}
        _guideView.isHorizontal = isHorizontal;
		switch (guideType) {
		case GuideType.TapMonster:
			// certainSize sets the highlighted area, and certainCenter is used only when
			// useCertianCenter is set. The click resumes the game before shooting s.
			_guideView.draw (s, DataManager.instance.doc [textIdx].ToString (), certainSize, useCertianCenter, certainCenter);
			_guideView.onHotZoneClick = delegate() {
				_guideView.hide ();
				GameManager.instance.resume ();
				GameManager.instance.shootCertainSoldier (s);
			};
			break;
		case GuideType.LoadBullet:
			GameManager.instance.mainUI.showLoad = true;
			GameObject loadObj = GameManager.instance.mainUI.loadBtn.gameObject;
			// If the button is already visible, the step returns before drawing and before the
			// pause at the end, though showLoad has already been set.
			if (loadObj.activeSelf) {
				return;
			}
			_guideView.draw (loadObj.GetComponent<RectTransform> (), DataManager.instance.doc [textIdx].ToString ());
			showUI (loadObj, onClickLoad);
			break;
        case GuideType.GasUI:
            loadObj = GameManager.instance.mainUI.gasBar.gameObject;
            _guideView.draw(loadObj.GetComponent<RectTransform>(), DataManager.instance.doc[textIdx].ToString());
            // Only hides the mask, resumes the game and records completion under the PlayerPrefs
            // key guideSupply; the gas bar gets no fade.
            showUIButNoColor(loadObj, delegate() {
                _guideView.hide();
                GameManager.instance.resume();
                PlayerPrefs.SetInt("guideSupply", 1);
            });
            break;
		case GuideType.SlowCancel:
			loadObj = GameManager.instance.mainUI.slowBtn.gameObject;
			// The reverse of Slow's check: this step only applies while the slow button is
			// showing.
			if (!loadObj.activeSelf) {
				return;
			}
			_guideView.draw (loadObj.GetComponent<RectTransform> (), DataManager.instance.doc ["text5"].ToString ());
			showUI (loadObj, onClickSlow);
			break;
		case GuideType.Slow:
			GameManager.instance.mainUI.showSlow = true;
			loadObj = GameManager.instance.mainUI.slowBtn.gameObject;
			if (loadObj.activeSelf) {
				return;
			}
			_guideView.draw (loadObj.GetComponent<RectTransform> (), DataManager.instance.doc [textIdx].ToString ());
			showUI (loadObj, onClickSlow);
			break;
		case GuideType.ChangeGun:
			loadObj = GameManager.instance.mainUI.changeBtn.gameObject;
			if (loadObj.activeSelf) {
				return;
			}
			_guideView.draw (loadObj.GetComponent<RectTransform> (), DataManager.instance.doc [textIdx].ToString ());
			showUI (loadObj, onClickChange);
			break;
		case GuideType.GroupRestrict:
			loadObj = GameManager.instance.mainUI.groupRestrict.gameObject;
			_guideView.draw (loadObj.GetComponent<RectTransform> (), DataManager.instance.doc [textIdx].ToString ());
			// No new click handler is installed; onHideRestrict runs after 3 unscaled seconds.
			showUI (loadObj, onHideRestrict, 3f);
			break;
		}
		// Reached only by cases that did not return early.
		GameManager.instance.pause ();
	}
	private void onClickLoad(){
		_guideView.hide ();
		GameManager.instance.onClickLoad ();
		GameManager.instance.resume ();
	}
	private void onClickSlow(){
		_guideView.hide ();
		GameManager.instance.resume ();
		GameManager.instance.onSlowClick ();
		// Slow chains into SlowCancel. WaitForSeconds counts scaled time, so waiting 1 × timeScale
		// is about one real second while the scale holds. Finishing SlowCancel sets guideType back
		// to Slow.
		if (guideType == GuideType.Slow) {
			StartCoroutine (delayCall (1f * Time.timeScale, delegate() {
				guideType = GuideType.SlowCancel;
				show ();
			}));
		} else {
			guideType = GuideType.Slow;
		}
	}
	private void onClickChange(){
		_guideView.hide ();
		GameManager.instance.onClickChangeGun ();
		GameManager.instance.resume ();
	}
	private void onHideRestrict(){
		_guideView.hide ();
		GameManager.instance.resume ();
	}
	private void showUI(GameObject obj, UnityEngine.Events.UnityAction callBack){
		// The image starts transparent and fades to white over 0.3 s after a 0.2 s delay.
		// SetUpdate(true) keeps the tween running regardless of Time.timeScale.
		obj.GetComponent<Image> ().color = ColorUtil.ALPHA0;
		DOTween.To (() => obj.GetComponent<Image> ().color, x => obj.GetComponent<Image> ().color = x, Color.white, 0.3f).SetDelay (0.2f).SetUpdate (true);
		// ColorBlock is a struct, so the tweened copy cb must be written back to the Button on
		// every update to take effect.
		var cb = obj.GetComponent<Button> ().colors;
		cb.normalColor = ColorUtil.ALPHA0;
		obj.GetComponent<Button> ().colors = cb;		
		DOTween.To (() => cb.normalColor, x => cb.normalColor = x,Color.white, 0.3f).SetUpdate (true).SetDelay (0.2f).OnUpdate(delegate() {
			obj.GetComponent<Button>().colors = cb;
		});
		obj.SetActive (true);
		_guideView.onHotZoneClick = delegate() {
			// On click, normalColor fades to a partly transparent white over 0.2 s while the
			// callback runs right away.
			DOTween.To(()=>cb.normalColor,x=>cb.normalColor=x,new Color(1, 1, 1, 0.392156869f),0.2f).SetUpdate(true).OnUpdate(delegate () {
                obj.GetComponent<Button>().colors = cb;
			});
			callBack ();
		};
	}
	private void showUI(GameObject obj, UnityEngine.Events.UnityAction callBack, float delay){
		_restrictTime = 0;
		StartCoroutine (updateCall (delay, callBack));
	}
    /// <summary>
    /// Installs only the callback and leaves the target's colors as they are.
    /// </summary>
    private void showUIButNoColor(GameObject obj, UnityEngine.Events.UnityAction callBack)
    {
        _guideView.onHotZoneClick = callBack;
    }

	IEnumerator delayCall(float delay, UnityEngine.Events.UnityAction callBack){
		yield return new WaitForSeconds (delay);
		callBack ();
	}
	/// <summary>
	/// Adds unscaled frame time, so the count advances even at timeScale 0. With a delay of 3 at 60
	/// fps, the callback fires after about 180 frames.
	/// </summary>
	IEnumerator updateCall(float delay, UnityEngine.Events.UnityAction callBack){
		while (true) {
			if (_restrictTime >= delay) {
				callBack ();
				break;
			}
			_restrictTime += Time.unscaledDeltaTime;
			print (_restrictTime);
			yield return new WaitForEndOfFrame ();
		}
	}
}
