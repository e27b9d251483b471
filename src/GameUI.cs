/*
 * Acts as the in-game HUD hub. It places the widgets around screen centre in Start, then forwards
 * game events to its child views. The show flags record which of the slow, load and change buttons
 * and the gas bar belong in the current level. onDramaBegin hides every HUD control, and
 * onDramaEnd restores only the flagged ones, so each modal view opened here begins with
 * onDramaBegin. Gun-change animators are created lazily and cached by gun id, and loadAni always
 * points at the one currently shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using common;


public class GameUI : MonoBehaviour {
	public GasBar gasBar;
	public Image slowTimeImg;
	public LoadBtn changeBtn;
	public LoadBtn loadBtn;
	public Button slowBtn;
	public Button restart;
	public BulletSet bulletSet;
	public Transform comboParent;
	public CanvasGroup fire;
	public ImageAnimation fireAni;
	public Animator loadAni;
	public AnalyseView analyse;
	public ComboSet comboText;
	public GameObject brokenImg;
	public SuccessView successView;
	public FailView failview;
	public PauseView pauseView;
	public RewindView rewindView;
	public RandomView randomView;
	public Conversition conversition;
	public ScoreRolling scoreRolling;
	public ScoreRolling coinRolling;
	public GameObject pauseBtn;
	public GuideMask guidemask;
	public RectTransform hurtRoot;
	public GroupRestrictUI groupRestrict;
	public SceneTitle sceneTitle;
	public DramaTalkText dramaTalkText;
	public GunChoseView gunView;

	/// <summary>
	/// These flags can only be written from outside, through the setters below, and only this class
	/// reads them.
	/// </summary>
	bool _showLoad;
	bool _showSlow;
	bool _showChange;
	bool _showGas;
	float _maxSlowTime;
	int _fireIdx;
	Tweener _fireTween;

	public bool showLoad {
		set {
			_showLoad = value;
		}
	}

	public bool showSlow {
		set {
			_showSlow = value;
		}
	}

	public bool showChange {
		set {
			_showChange = value;
		}
	}

	public bool showGas {
		set {
			_showGas = value;
		}
	}

	/// <summary>
	/// Entries are never removed, so each gun id instantiates its animator at most once.
	/// </summary>
	Dictionary<int, Animator> _loadAnis = new Dictionary<int, Animator>();

	void Start() {
		// 288 is used as the half-height offset: for example, the pause button sits at y 238 and
		// the bottom buttons at y -268.
		float _moveDis = 288;
		HeadFactory.instance.bossBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _moveDis - 50);
		conversition.GetComponent<RectTransform>().anchoredPosition = new Vector2(-512, -_moveDis - 12);
		bulletSet.GetComponent<RectTransform>().anchoredPosition = new Vector2(490, _moveDis - 70);
		comboText.GetComponent<RectTransform>().anchoredPosition = new Vector2(463, _moveDis - 185);
		slowBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-445, -_moveDis + 20);
		loadBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(445, -_moveDis + 20);
		changeBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(310, -_moveDis + 20);
		fire.alpha = 0;
		fire.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -_moveDis);
		pauseBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-470, _moveDis - 50);
		hurtRoot.anchoredPosition = new Vector2(-512, -_moveDis);
		groupRestrict.init();
		// The button clicks are routed through EventTriggerListener straight to GameManager
		// handlers.
		EventTriggerListener.Get(slowBtn.gameObject).onClick = (GameObject obj, UnityEngine.EventSystems.PointerEventData data) => {
			GameManager.instance.onSlowClick();
		};
		EventTriggerListener.Get(loadBtn.gameObject).onClick = (GameObject obj, UnityEngine.EventSystems.PointerEventData data) => {
			GameManager.instance.onClickLoad();
		};
		EventTriggerListener.Get(changeBtn.gameObject).onClick = (GameObject obj, UnityEngine.EventSystems.PointerEventData data) => {
			GameManager.instance.onClickChangeGun();
		};
		dramaTalkText.hide();
	}

	/// <summary>
	/// In random mode both counters share y 239; otherwise the score sits at y 208 and the coins at
	/// y 248.
	/// </summary>
	public void setRandomUI(bool isRandom) {
		float _moveDis = 288;
		if (isRandom) {
			scoreRolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(-364, _moveDis -49);
			coinRolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(-364, _moveDis -49);
		} else {
			scoreRolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(-364, _moveDis -80);
			coinRolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(-364, _moveDis -40);
		}
	}

	/// <summary>
	/// A max of -1 keeps the stored maximum; for example, setBar(3, 6) fills 0.5 and a later
	/// setBar(1.5) fills 0.25.
	/// </summary>
	public void setBar(float val, float max = -1) {
		if (max != -1) {
			_maxSlowTime = max;
		}
		slowTimeImg.fillAmount = val / _maxSlowTime;
	}

	public void setBullet(int num, int max, int remain, bool showWarning) {
		bulletSet.setBullets(num, max, remain, showWarning);
	}


	/// <summary>
	/// A zero or negative value ends the load button's cooldown, and a positive value updates its
	/// progress.
	/// </summary>
	public void setLoading(float num) {
		if (num <= 0) {
			loadBtn.stopCd();
		} else {
			loadBtn.onUpdate(num);
		}
	}

	public void setChanging(float num) {
		if (num <= 0) {
			changeBtn.stopCd();
		} else {
			changeBtn.onUpdate(num);
		}
	}

	public void onTrigger() {
		slowBtn.gameObject.SetActive(true);
	}

	public void onMoving() {
		slowBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Guide levels drop the slow and load buttons. The change button appears only when more than
	/// one gun has been collected and the equipped gun id is not 0.
	/// </summary>
	public void onGameStart() {
		if (GameManager.instance.isGuideLevel) {
			showSlow = false;
			showLoad = false;
			loadBtn.gameObject.SetActive(false);
		} else {
			showSlow = true;
			showLoad = true;
		}

		if (GameManager.instance.gunSetting.getCollectedNum() == 1 || GameManager.instance.gunSetting.equipedGunId == 0) {
			changeBtn.gameObject.SetActive(false);
			_showChange = false;
		} else {
			_showChange = true;
		}

		if (_showSlow) {
			slowBtn.gameObject.SetActive(true);
		}
		if (_showLoad) {
			loadBtn.gameObject.SetActive(true);
		}
		if (_showChange) {
			changeBtn.gameObject.SetActive(true);
		}
		scoreRolling.show();
		coinRolling.show();
		// The slow button is switched off again regardless of _showSlow, and onTrigger later shows
		// it.
		slowBtn.gameObject.SetActive(false);
		bulletSet.gameObject.SetActive(true);
		conversition.gameObject.SetActive(false);
		pauseBtn.gameObject.SetActive(true);
		loadBtn.stopCd();
		changeBtn.stopCd();
		// _showGas is never set inside this class; it comes only through the showGas setter.
		if (_showGas) {
			gasBar.show();
		}
	}

	/// <summary>
	/// A negative hp (the default) opens the fail view; any other value opens the rewind view with
	/// that hp. loadAni is null-checked because it exists only after initGun or onChangeGun.
	/// </summary>
	public void onPlayerDie(int moneyBefore, int hp = -1, bool wait = true) {
		onDramaBegin();
		brokenImg.SetActive(true);
		if (loadAni) {
			loadAni.gameObject.SetActive(false);
			stopLoadAni();
		}
		if (hp < 0) {
			failview.show(moneyBefore, wait);
		} else {
			rewindView.show(hp);	
		}
	}

	/// <summary>
	/// The animator speed is the inverse of the load time, so a 0.5 s load plays at speed 2.
	/// </summary>
	public void onLoadBullet(float loadTime) {
		loadAni.speed = 1.0f / loadTime;
		loadBtn.startCD(loadTime);
		GameManager.instance.audioController.play(GameManager.instance.setting.loadAudio);
		playLoadAni();
	}

	/// <summary>
	/// The animator is driven through the integer parameter isPlaying, where 1 plays and 0 stops.
	/// </summary>
	void playLoadAni() {
		loadAni.gameObject.SetActive(true);
		loadAni.SetInteger("isPlaying",1);
	}

	public void stopLoadAni() {
		loadAni.SetInteger("isPlaying",0);
	}

	public void onLoadBulletDone() {

	}	

	public void onPlayBack() {
		bulletSet.gameObject.SetActive(false);
		bulletSet.hide();
		brokenImg.SetActive(false);
	}

	public void onDramaBegin() {
		pauseBtn.gameObject.SetActive(false);
		slowBtn.gameObject.SetActive(false);
		bulletSet.gameObject.SetActive(false);
		loadBtn.gameObject.SetActive(false);
		changeBtn.gameObject.SetActive(false);
		bulletSet.hide();
		scoreRolling.hide();
		coinRolling.hide();
		if (_showGas) {
			gasBar.hide();
		}
	}

	/// <summary>
	/// While the game status is still drama this returns early, so the controls stay hidden.
	/// </summary>
	public void onDramaEnd() {
		if (GameManager.instance.curStatus == GameManager.GameStatus.drama) {
			return;
		}
		if (_showSlow) {
			slowBtn.gameObject.SetActive(true);
		}
		if (_showLoad) {
			loadBtn.gameObject.SetActive(true);
		}
		if (_showChange) {
			changeBtn.gameObject.SetActive(true);
		}
		pauseBtn.gameObject.SetActive(true);
		bulletSet.gameObject.SetActive(true);
		bulletSet.show();
		scoreRolling.show();
		coinRolling.show();
		if (_showGas) {
			gasBar.show();
		}
	}

	public void onConversitionBegin(DramaTalk talk) {
		conversition.show(talk);
		onDramaBegin();
	}

	public void onConversitionEnd() {
		onDramaEnd();
	}

	/// <summary>
	/// The flash alternates between the first two sprites of fireAni and restarts at alpha 1,
	/// fading out over 0.3 s. The previous fade is killed first, so rapid shots do not fight over
	/// the alpha.
	/// </summary>
	public void onFire() {
		fireAni.spr.sprite = fireAni._spriteList[_fireIdx];
		_fireIdx = (_fireIdx + 1) % 2;
		if (_fireTween != null) {
			_fireTween.Kill();
		}
		fire.alpha = 1;
		_fireTween = DOTween.To(()=> fire.alpha, x=> fire.alpha = x, 0, 0.3f);
	}

	public void showCombo(int combo) {
		comboText.setCombo(combo);
	}

	public void talk(string txt) {
		dramaTalkText.talk(txt);
	}

	public void talkNoDisappear(string txt) {
		dramaTalkText.talkNoDisappear(txt);
	}

	public void endTalk() {
		dramaTalkText.endTalk();
	}

	public void showAnalyseView(Soldier s) {
		analyse.gameObject.SetActive(true);
		analyse.analyse(s);
		onDramaBegin();
	}

	public void showAnalyseView(RandomBoss s) {
		analyse.gameObject.SetActive(true);
		analyse.analyse(s);
		onDramaBegin();
	}

	public void hideAnalyseView() {
		analyse.gameObject.SetActive(false);
		onDramaEnd();
	}


	/// <summary>
	/// On a cache miss, the prefab comes from GameManager.instance.curGunSetting rather than being
	/// looked up by gunID.
	/// </summary>
	public void initGun(int gunID) {
		Animator loadAniCom;
		if (!_loadAnis.TryGetValue(gunID, out loadAniCom)) {
			GameObject bulletLoadEffect = GameObject.Instantiate(GameManager.instance.curGunSetting.gunChangeAni);
			loadAniCom = bulletLoadEffect.GetComponent<Animator>();
			bulletLoadEffect.transform.SetParent(gameObject.transform, true);
			// The effect is placed half the actual UI height below centre and runs in unscaled
			// time, so Time.timeScale changes do not slow it.
			bulletLoadEffect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0 ,- UIModule.instance.actualHeight * 0.5f);
			loadAniCom.updateMode = AnimatorUpdateMode.UnscaledTime;
			_loadAnis.Add(gunID, loadAniCom);	
		}
		loadAni = loadAniCom;
		loadAniCom.updateMode = AnimatorUpdateMode.UnscaledTime;
	}

	/// <summary>
	/// A cached animator is reactivated, and the previous loadAni is stopped and hidden before the
	/// switch. The speed is 1.2 / loadTime, so a 0.6 s change plays at speed 2.
	/// </summary>
	public void onChangeGun(int gunID, float loadTime) {
		Animator loadAniCom;
		if (!_loadAnis.TryGetValue(gunID, out loadAniCom)) {
			GameObject bulletLoadEffect = GameObject.Instantiate(GameManager.instance.curGunSetting.gunChangeAni);
			loadAniCom = bulletLoadEffect.GetComponent<Animator>();
			bulletLoadEffect.transform.SetParent(gameObject.transform, true);
			bulletLoadEffect.GetComponent<RectTransform>().anchoredPosition = new Vector2(0 ,- UIModule.instance.actualHeight * 0.5f);
			loadAniCom.updateMode = AnimatorUpdateMode.UnscaledTime;
			_loadAnis.Add(gunID, loadAniCom);	
		} else {
			loadAniCom.gameObject.SetActive(true);
		}

		if (loadAni != null) {
			loadAni.SetInteger("isPlaying",0);
			loadAni.gameObject.SetActive(false);
		}

		loadAni = loadAniCom;
		loadAni.speed = 1.2f / loadTime;
		GameManager.instance.audioController.play(GameManager.instance.setting.changeAudio);
		playLoadAni();
		changeBtn.startCD(loadTime);
	}

	/// <summary>
	/// The HUD controls are hidden before the success view opens.
	/// </summary>
	public void showSuccessView(float time, int combo, int score, float oldTime, int oldCombo, int oldScore, int coinBefore, string nextSceneName) {
		onDramaBegin();
		successView.show(time, combo, score, oldTime, oldCombo, oldScore, coinBefore, nextSceneName);
	}

	public void showPauseView() {
		onDramaBegin();
		pauseView.show();
	}
}
