using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question box of the Canvas with OK and cancel; each hides it and calls its handler.
/// </summary>
public class PopUpBox : MonoBehaviour {
	public static PopUpBox instance;
	public Text contentTxt;
	public Text okTxt;
	PopUpBoxData _data;

	void Awake () {
		instance = this;
		gameObject.SetActive (false);
	}

	public void show (PopUpBoxData data) {
		_data = data;
		contentTxt.text = data.content;
		okTxt.text = data.okTxt;
		gameObject.SetActive (true);
	}

	public void onClickOk () {
		gameObject.SetActive (false);
		if (_data.okHandler != null) {
			_data.okHandler ();
		}
	}

	public void onClickCancel () {
		gameObject.SetActive (false);
		if (_data.cancelHandler != null) {
			_data.cancelHandler ();
		}
	}
}
