/*
 * Loads AppLoaderModule's chosen scene in the background with activation held back, and moves the
 * bar toward the real progress by at most one point per frame. Unity stops reporting progress at
 * 0.9 while activation is held, so Update treats 0.9 as 100. Once the bar reaches 100 it lets the
 * scene activate. Destroying this view then tells the loader the scene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using PathologicalGames;

public class LoadingView : MonoBehaviour {
	public Bar loadingBar;
	public RectTransform bullet;
	private AsyncOperation _curLoading;
	private int _nowprocess = 0;
	// Use this for initialization
	void Start () {
		loadingBar.maxVal = 100;
		// StartCoroutine runs loadScene up to its first yield at once, so _curLoading is set
		// before the first Update reads it.
		StartCoroutine (loadScene ());
		bullet.anchoredPosition = Vector2.zero;
		loadingBar.isShowTxt = false;
		loadingBar.setText (string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
		uint temp;
		if (_curLoading.progress < 0.9f) {
			temp = (uint)(_curLoading.progress * 100);
		} else {
			temp = 100;
		}
		if (_nowprocess < temp) {
			_nowprocess++;//每帧更新一个百分点的进度??
		}
		loadingBar.val = _nowprocess;
		if (_nowprocess == 100) {
			_curLoading.allowSceneActivation = true;
		}

	}

	IEnumerator loadScene(){
		_curLoading = SceneManager.LoadSceneAsync (AppLoaderModule.instance.sceneToLoad);
		_curLoading.allowSceneActivation = false;
		yield return _curLoading;
	}
	void OnDestroy(){
		AppLoaderModule.instance.onSceneLoaded ();
	}
}
