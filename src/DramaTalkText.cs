/*
 * Shows one line of drama text with its canvas group fully opaque, then fades the alpha to 0 over
 * half a second and deactivates the object. Each entry point first kills any running fade, so only
 * one tween drives the alpha at a time.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DramaTalkText : MonoBehaviour {
	public CanvasGroup cg;
	public Text talkText;
	Tweener talkTween;

	public void talk(string txt) {
		gameObject.SetActive(true);
		if (talkTween != null) {
			talkTween.Kill();
		}
		cg.alpha = 1;
		talkText.text = txt;
		// talk holds full alpha for one second before the fade starts, while endTalk fades at once
		// from whatever alpha is current.
		talkTween = DOTween.To(()=>cg.alpha, x=> cg.alpha = x, 0, 0.5f).SetDelay(1).OnComplete(()=> {
			gameObject.SetActive(false);
		});
	}

	public void talkNoDisappear(string txt) {
		gameObject.SetActive(true);
		if (talkTween != null) {
			talkTween.Kill();
		}
		cg.alpha = 1;
		talkText.text = txt;
	}

	public void endTalk() {
		if (talkTween != null) {
			talkTween.Kill();
		}
		talkTween =  DOTween.To(()=> cg.alpha, x=> cg.alpha = x, 0, 0.5f).OnComplete(()=> {
			gameObject.SetActive(false);
		});
	}	

	public void hide() {
		gameObject.SetActive(false);
	}
}
