using System.Collections;
using System.Collections.Generic;
using common;
using UnityEngine;

/// <summary>
/// A scripted scene: its lines (doc keys) show one after another with the HUD hidden, then it hides
/// itself and the sequence goes on.
/// </summary>
public class Drama : MonoBehaviour {
	public List<string> talkTxts = new List<string>();
	public float lineTime = 1.5f;

	public void startDrama() {
		GameManager.instance.curStatus = GameManager.GameStatus.drama;
		GameManager.instance.mainUI.onDramaBegin();
		StartCoroutine(play());
	}

	IEnumerator play() {
		for (int i = 0; i < talkTxts.Count; i++) {
			GameManager.instance.mainUI.talk(DataManager.instance.doc[talkTxts[i]].ToString());
			yield return new WaitForSeconds(lineTime);
		}
		gameObject.SetActive(false);
		// The status goes back first, so onDramaEnd restores the HUD.
		GameManager.instance.curStatus = GameManager.GameStatus.playing;
		GameManager.instance.mainUI.onDramaEnd();
		GameManager.instance.actionSequence.playSequenceByOthers();
	}
}
