/*
 * Drives the mission-failed screen. show resets the bottom panel and the title to their start
 * positions, points the coin counter at coin changes, then starts a coroutine that builds one
 * DOTween sequence: the panel slides in, the title bounces, the coin total rolls up and the group
 * fades in. Every button handler ignores taps until that sequence completes. Refresh and home then
 * clear the flag again, so a second tap does nothing until show runs again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class FailView : MonoBehaviour {
	public RectTransform bottom;
	public Image title;
	public CanvasGroup cg;
	public ScoreRolling coin;
	public UnityEngine.Events.UnityAction refreshHandler;
	public BuyCoinView coinView;
	public Text homeTxt;
	public Text gunTxt;
	public Text refreshTxt;
	public Sprite titleSpr;
	public Sprite titleSprEn;
	/// <summary>
	/// _wait adds a one-second pause before the sequence starts, and _touchEnable gates every
	/// button handler.
	/// </summary>
	bool _wait;
	bool _touchEnable;

	void Start() {
		homeTxt.text = common.DataManager.instance.doc["text13"].ToString();
		gunTxt.text = common.DataManager.instance.doc["text14"].ToString();
		refreshTxt.text = common.DataManager.instance.doc["text16"].ToString();
		// The title sprite comes from the language-specific resource path, and the image is then
		// sized to the sprite's own rect so it is not stretched.
		title.sprite = Resources.Load<SpriteRenderer>(Config.LANGUAGE_PATH + "/MissionFailed").sprite;
		title.GetComponent<RectTransform>().sizeDelta = new Vector2(title.sprite.rect.width, title.sprite.rect.height);
	}

	public void show(int valBefore = 0, bool wait = true) {
		GameManager.instance.audioController.play(GameManager.instance.setting.failAudio);
		_wait = wait;
		gameObject.SetActive(true);
		_touchEnable = false;
		bottom.anchoredPosition = new Vector2(-1024, -36);
		title.rectTransform.anchoredPosition = new Vector2(0, 530);
		cg.alpha = 0;
		coin.showScore(valBefore, false, 5);
		// Each show clears the coin view's close callback and replaces setting.onCoinChange, which
		// drops a handler left by an earlier show, so coin changes now roll this counter.
		coinView.onClose = null;

		GameManager.instance.setting.onCoinChange = (int val) => {
			coin.showScore(val, false, 5);
		};

		StartCoroutine(openBox());
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	public void onRefresh() {
		if (!_touchEnable) {
			return;
		}
		if (refreshHandler != null) {
			refreshHandler();
		}
		_touchEnable = false;
	}

	public void onHome() {
		if (!_touchEnable) {
			return;
		}
		AppLoaderModule.instance.loadScene("openning");
		_touchEnable = false;
	}

	/// <summary>
	/// Unlike refresh and home, this handler and onClickCoin leave touch enabled, so the weapon and
	/// coin views can be opened more than once.
	/// </summary>
	public void onWeapon() {
		if (!_touchEnable) {
			return;
		}
		GameManager.instance.mainUI.gunView.show();
	}

	public void onClickCoin() {
		if (!_touchEnable) {
			return;
		}
		coinView.show();
	}

	/// <summary>
	/// Timeline: the panel slides from x -1024 to 0 in 0.5 s and the title drops from y 530 to 125.
	/// The title then rises to 185, swings to 200 and back (two yoyo loops), and swings three times
	/// toward 190, ending at 190. The coins roll, and a 0.3 s fade-in follows, about 1.6 s in all.
	/// </summary>
	IEnumerator openBox() {
		if (_wait) {
			yield return new WaitForSeconds(1);
		}
		Sequence s = DOTween.Sequence();
		s.Append(DOTween.To(()=> {
			return bottom.anchoredPosition;
		}
		, x=> {
			bottom.anchoredPosition = x;
		}
		, new Vector2(0, -36), 0.5f));

		s.Append(DOTween.To(()=> {
			return title.rectTransform.anchoredPosition;
		}
		, x=> {
			title.rectTransform.anchoredPosition = x;
		}
		, new Vector2(0, 125), 0.2f).SetEase(Ease.InOutSine));

		s.Append(DOTween.To(()=> {
			return title.rectTransform.anchoredPosition;
		}
		, x=> {
			title.rectTransform.anchoredPosition = x;
		}
		, new Vector2(0, 185), 0.1f));

		s.Append(DOTween.To(()=> {
			return title.rectTransform.anchoredPosition;
		}
		, x=> {
			title.rectTransform.anchoredPosition = x;
		}
		, new Vector2(0, 200), 0.1f).SetLoops(2, LoopType.Yoyo));

		s.Append(DOTween.To(()=> {
			return title.rectTransform.anchoredPosition;
		}
		, x=> {
			title.rectTransform.anchoredPosition = x;
		}
		, new Vector2(0, 190), 0.1f).SetLoops(3, LoopType.Yoyo).OnComplete(()=> {
			// The third argument is ceil(myCoin / 60), so 250 coins gives 5 and 0 coins gives 0.
			coin.showScore(GameManager.instance.setting.myCoin, true, (int) Mathf.Ceil(GameManager.instance.setting.myCoin / 60.0f));
		}));

		s.Append(ColorUtil.doFade(cg, 1, 0.3f));
		// Touch is enabled once the whole sequence has played.
		s.OnComplete(()=> {
			_touchEnable = true;
		});
	}
}
