using UnityEngine;

/// <summary>
/// Pause panel: freezes play while shown; resume brings the HUD back.
/// </summary>
public class PauseView : MonoBehaviour {
	public void show() {
		GameManager.instance.pause();
		gameObject.SetActive(true);
	}

	public void onClickResume() {
		gameObject.SetActive(false);
		GameManager.instance.resume();
		GameManager.instance.mainUI.onDramaEnd();
	}

	public void onClickHome() {
		AppLoaderModule.instance.loadScene("openning");
	}

	public void onClickMusic() {
		GameManager.instance.audioController.onClickMusicBtn();
	}

	public void onClickEffect() {
		GameManager.instance.audioController.onClickEffectBtn();
	}
}
