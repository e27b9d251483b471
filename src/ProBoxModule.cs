using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box of the Canvas: shows a text until OK is clicked.
/// </summary>
public class ProBoxModule : MonoBehaviour {
	public static ProBoxModule instance;
	public Text text;

	void Awake () {
		instance = this;
		gameObject.SetActive (false);
	}

	public void show (string content) {
		text.text = content;
		gameObject.SetActive (true);
	}

	public void onClickOk () {
		gameObject.SetActive (false);
	}
}
