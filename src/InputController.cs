/*
 * Turns the first touch into hit tests. A new touch raycasts once. For guns whose effectPhase is
 * 1, holding the touch repeats the raycast every effectGap unscaled seconds. Each result goes to
 * GameManager.onTouchHit, and nothing runs while TimerManager is paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour {
    /// <summary>
    /// Unscaled seconds since the last shot of a held touch; reset to 0 when a touch begins and
    /// after each repeat.
    /// </summary>
    private float _dragTime = -1f;

	void Update ()
    {
        if (common.TimerManager.instance.paused)
        {
            return;
        }

        touchMode ();
	}
	private void touchMode(){
		if (Input.touchCount <= 0) {
			return;
		}
		switch (Input.GetTouch (0).phase) {
		case TouchPhase.Began:
			_dragTime = 0;
			notice ();
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (GameManager.instance.curGunSetting.effectPhase == 1) {
				_dragTime += Time.unscaledDeltaTime;
				// With an effectGap of 0.2 at 60 fps, a held touch fires roughly every 12 frames.
				if (_dragTime >= GameManager.instance.curGunSetting.effectGap) {
					_dragTime = 0;
					notice ();
				}
			}
			break;
		}
	}

	private void mouseMode(){
		if (Input.GetMouseButtonDown (0)) {
			if (GameManager.instance.curGunSetting.effectPhase == 1) {
				_dragTime = 0.0f;
			}
		}
		if (_dragTime >= 0) {
			if (GameManager.instance.curGunSetting.effectPhase == 1) {
				_dragTime += Time.unscaledDeltaTime;
				if (_dragTime >= GameManager.instance.curGunSetting.effectGap) {
					_dragTime = 0;
					notice ();
				}
			} else {
				_dragTime = -1;
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			_dragTime = -1;
			notice ();
		}
	}

	private void notice(){
		// Touches over UI elements produce no hit test, so pressing a button does not also shoot.
		if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hitInfo;
        bool hit = Physics.Raycast(ray, out hitInfo);
		GameManager.instance.onTouchHit (hitInfo,hit);
	}

}
