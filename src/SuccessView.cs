using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-cleared panel: results against the old bests, the coins rolling up to the current total.
/// </summary>
public class SuccessView : MonoBehaviour {
	public Text timeTxt, comboTxt, scoreTxt, oldTimeTxt, oldComboTxt, oldScoreTxt;
	public ScoreRolling coin;
	string _nextScene;

	public void show(float time, int combo, int score, float oldTime, int oldCombo, int oldScore, int coinBefore, string nextSceneName) {
		gameObject.SetActive(true);
		_nextScene = nextSceneName;
		timeTxt.text = time.ToString("0.0");
		comboTxt.text = combo.ToString();
		scoreTxt.text = score.ToString();
		oldTimeTxt.text = oldTime.ToString("0.0");
		oldComboTxt.text = oldCombo.ToString();
		oldScoreTxt.text = oldScore.ToString();
		int myCoin = GameManager.instance.setting.myCoin;
		coin.showScore(coinBefore, false);
		// About 60 steps whatever the gain, like FailView's roll.
		coin.showScore(myCoin, true, Mathf.Max(1, (int)Mathf.Ceil((myCoin - coinBefore) / 60.0f)));
	}

	public void onClickNext() {
		AppLoaderModule.instance.loadScene(string.IsNullOrEmpty(_nextScene) ? "openning" : _nextScene);
	}

	public void onClickHome() {
		AppLoaderModule.instance.loadScene("openning");
	}
}
