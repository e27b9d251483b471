using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PathologicalGames;
using common;

/// <summary>
/// The game's hub, a plain singleton ticked by TimerManager from init to onGameSceneDestroy. It runs
/// shooting, ammo, bullet time, combo, score and coins, the soldier lists, death, rewind and success
/// through the sequence and the HUD.
/// </summary>
public class GameManager : ITimerEvent {
	public enum GameStatus { playing, stop, drama }

	const float SLOW_SCALE = 0.3f;

	private static GameManager _instance;
	public static GameManager instance {
		get {
			if (_instance == null) {
				_instance = new GameManager();
			}
			return _instance;
		}
	}

	public ActionSequence actionSequence;
	public AudioController audioController;
	public GameSetting setting;
	public GunSetting gunSetting;
	public PrefabSetting prefabSetting;
	public GameUI mainUI;
	/// The "game" pool that each scene holds.
	public SpawnPool gamePool { get { return PoolManager.Pools["game"]; } }
	public Gun curGunSetting;
	/// Ammo per gun, indexed by gun id.
	public GunData[] gunData;
	public Soldier[] curSoldiers = new Soldier[0];
	public GameStatus curStatus;
	public float gameTimeSinceSetStart;
	/// Cleared by a random success, so the next random scene keeps score and count.
	public bool isClearData = true;
	public bool isGuideLevel;
	public bool isRandom;
	public int randomSceneCount = 1;
	public int rewindTime;
	public bool useVideo;

	int _gunID;
	int _score, _combo, _maxCombo, _coinEarned, _coinIdx;
	float _timeAtSave;
	float _slowMax, _slowLeft;
	bool _slowing;
	float _loadLeft, _changeLeft;
	bool _listEnded = true;
	bool _listsCleared, _cameraBack;
	GroupRestrict _restrict;
	int _restrictKills;
	float _restrictLeft;
	SupplyFloatGroup _supply;
	Transform _coinPrefab;
	string _sceneName;
	Transform _curSoldierList;

	public int newestSaveIdx {
		set { PlayBackRecordModule.instance.newestSaveIdx = value; }
	}

	/// <summary>
	/// Setting a list shows it, rebuilds curSoldiers and sets its soldiers going; a GroupRestrict on
	/// it starts the time limit and shows its guide once.
	/// </summary>
	public Transform curSoldierList {
		get { return _curSoldierList; }
		set {
			_curSoldierList = value;
			_listEnded = false;
			value.gameObject.SetActive(true);
			updateCurSoldierList();
			for (int i = 0; i < curSoldiers.Length; i++) {
				curSoldiers[i].trigger(null);
			}
			// In a guide level the slow button waits for its guide.
			if (!isGuideLevel) {
				mainUI.onTrigger();
			}
			_restrict = value.GetComponent<GroupRestrict>();
			if (_restrict != null) {
				_restrictKills = 0;
				_restrictLeft = _restrict.timeLimit;
				mainUI.groupRestrict.show(_restrict.mstNum, _restrict.timeLimit);
				if (_restrict.guide != null) {
					_restrict.guide.show();
					_restrict.guide = null;
				}
			}
		}
	}

	/// Enemies and hostages alike, inactive ones too, so soldiers hidden by a rewind start afresh.
	public void updateCurSoldierList() {
		curSoldiers = _curSoldierList.GetComponentsInChildren<Soldier>(true);
	}

	public void init() {
		_sceneName = SceneManager.GetActiveScene().name;
		isRandom = SceneSetting.instance.randomScenes.Contains(_sceneName);
		_coinPrefab = Resources.Load<GameObject>("Prefab/CoinGroup").transform;
		gunData = new GunData[gunSetting.gunList.Count];
		for (int i = 0; i < gunData.Length; i++) {
			gunData[i] = new GunData();
			fillGun(i);
		}
		_gunID = gunSetting.equipedGunId;
		curGunSetting = gunSetting.getGunById(_gunID);
		mainUI.initGun(_gunID);
		mainUI.bulletSet.setGun(curGunSetting);
		mainUI.setRandomUI(isRandom);
		mainUI.failview.refreshHandler = () => {
			AppLoaderModule.instance.loadScene(_sceneName);
		};
		_slowMax = _slowLeft = upgradeVal(UpgradesData.UpgradeType.SlowTime, setting.slowTime);
		mainUI.setBar(_slowLeft, _slowMax);
		_loadLeft = _changeLeft = 0;
		TimerManager.instance.addEventListeners(this);
	}

	public void startGame(bool clear, string title) {
		if (clear) {
			_score = _combo = _maxCombo = _coinEarned = 0;
			gameTimeSinceSetStart = 0;
			rewindTime = 0;
			useVideo = false;
			randomSceneCount = 1;
		}
		isClearData = true;
		_coinIdx = 0;
		curStatus = GameStatus.playing;
		newestSaveIdx = 0;
		_supply = actionSequence.supplyFloatGroup;
		mainUI.showGas = _supply != null;
		if (_supply != null) {
			_supply.init();
		}
		// The start counts as a save, for a rewind before the first one.
		recordBulletNumAtSavePoint();
		mainUI.onGameStart();
		showBullet(false);
		mainUI.scoreRolling.showScore(_score, false);
		mainUI.coinRolling.showScore(_coinEarned, false);
		if (title != null) {
			mainUI.sceneTitle.show(title);
		}
		actionSequence.startGame();
	}

	/// Cooldowns run on unscaled time; game time, bullet time, the group limit and the fuel only while playing.
	public void onUpdate() {
		float dt = Time.unscaledDeltaTime;
		if (_loadLeft > 0) {
			_loadLeft -= dt;
			mainUI.setLoading(_loadLeft);
			if (_loadLeft <= 0) {
				loadDone();
			}
		}
		if (_changeLeft > 0) {
			_changeLeft -= dt;
			mainUI.setChanging(_changeLeft);
		}
		if (curStatus != GameStatus.playing) {
			return;
		}
		gameTimeSinceSetStart += Time.deltaTime;
		if (_slowing) {
			_slowLeft -= Time.deltaTime;
			mainUI.setBar(_slowLeft);
			if (_slowLeft <= 0) {
				endSlow();
			}
		}
		if (_restrict != null) {
			_restrictLeft -= Time.deltaTime;
			mainUI.groupRestrict.setTime(_restrictLeft);
			if (_restrictLeft <= 0) {
				onAttack(DeadReason.Timeout);
				return;
			}
		}
		if (_supply != null) {
			_supply.onUpdate();
		}
	}

	public void pause() {
		Time.timeScale = 0;
		TimerManager.instance.paused = true;
		actionSequence.pause();
	}

	public void resume() {
		Time.timeScale = _slowing ? SLOW_SCALE : 1;
		TimerManager.instance.paused = false;
		actionSequence.resume();
	}

	// ---- shooting ----

	/// <summary>
	/// A shot hurts the soldier (or boss part) or the breakable it hit; a shot that hurts nothing
	/// breaks the combo.
	/// </summary>
	public void onTouchHit(RaycastHit hitInfo, bool hit) {
		if (!fire()) {
			return;
		}
		if (hit) {
			Soldier s = hitInfo.transform.GetComponentInParent<Soldier>();
			if (s != null) {
				s.onHit(curGunSetting.power, hitInfo);
				return;
			}
			BreakableItem b = hitInfo.transform.GetComponentInParent<BreakableItem>();
			if (b != null) {
				b.onAttack(hitInfo, curGunSetting.power);
				return;
			}
		}
		_combo = 0;
	}

	/// The guide's tap: a shot at its soldier wherever the touch was.
	public void shootCertainSoldier(Soldier s) {
		if (fire() && s != null) {
			s.onHit(curGunSetting.power, new RaycastHit());
		}
	}

	/// Costs one bullet; an empty clip only blinks the warning. With Auto reload bought, the last
	/// bullet starts the reload as the load button does.
	bool fire() {
		if (curStatus != GameStatus.playing) {
			return false;
		}
		GunData d = gunData[_gunID];
		if (d.bulletNum <= 0) {
			mainUI.bulletSet.show();
			return false;
		}
		d.bulletNum--;
		audioController.play(setting.shootAudio);
		mainUI.onFire();
		showBullet(true);
		if (d.bulletNum == 0 && UpgradesSetting.instance.getCurVal(UpgradesData.UpgradeType.AutoLoad) > 0) {
			onClickLoad();
		}
		return true;
	}

	void showBullet(bool warn) {
		GunData d = gunData[_gunID];
		mainUI.setBullet(d.bulletNum, curGunSetting.maxBulletEach, d.bulletRemain, warn);
	}

	/// <summary>
	/// Coins from the level's split (the boss its bossCoin) fly to the HUD; the combo and score
	/// grow; a hostage gives nothing and breaks the combo. When no enemy of the list is left, the
	/// sequence goes on.
	/// </summary>
	public void onSoldierDie(Soldier s) {
		if (s.isHostage) {
			_combo = 0;
		} else {
			SceneUnit unit = SceneSetting.instance.curSceneSetting;
			if (s.isBoss) {
				s.coin = unit.bossCoin;
			} else {
				s.coin = unit.coinNumList != null && _coinIdx < unit.coinNumList.Length ? unit.coinNumList[_coinIdx++] : 0;
			}
			if (s.coin > 0) {
				setting.onGetCoin(s.coin);
				_coinEarned += s.coin;
				Transform cg = gamePool.Spawn(_coinPrefab);
				cg.SetParent(mainUI.hurtRoot, false);
				cg.GetComponent<CoinGroup>().show(s);
			}
			_combo++;
			if (_combo > _maxCombo) {
				_maxCombo = _combo;
			}
			mainUI.showCombo(_combo);
			// comboBonus per kill, times 1 + the comboStage steps reached; every comboBonusTime-th
			// kill of a combo scores twice.
			int stage = 1;
			for (int i = 0; i < setting.comboStage.Length; i++) {
				if (_combo >= setting.comboStage[i]) {
					stage++;
				}
			}
			int gain = setting.comboBonus * stage;
			if (setting.comboBonusTime > 0 && _combo % setting.comboBonusTime == 0) {
				gain *= 2;
			}
			_score += gain;
			mainUI.scoreRolling.showScore(_score, true);
			if (_restrict != null) {
				mainUI.groupRestrict.setMstNum(++_restrictKills);
				if (_restrictKills >= _restrict.mstNum) {
					mainUI.groupRestrict.hide();
					_restrict = null;
				}
			}
		}
		actionSequence.onSoldierDead();
		if (_listEnded) {
			return;
		}
		for (int i = 0; i < curSoldiers.Length; i++) {
			if (!curSoldiers[i].isDead && !curSoldiers[i].isHostage) {
				return;
			}
		}
		_listEnded = true;
		endSlow();
		mainUI.onMoving();
		mainUI.groupRestrict.hide();
		_restrict = null;
		actionSequence.playSequenceByOthers();
	}

	// ---- weapons ----

	public void onClickLoad() {
		GunData d = gunData[_gunID];
		if (_loadLeft > 0 || d.bulletNum >= curGunSetting.maxBulletEach || d.bulletRemain == 0) {
			return;
		}
		_loadLeft = upgradeVal(UpgradesData.UpgradeType.Loading, setting.loadingTime);
		mainUI.onLoadBullet(_loadLeft);
	}

	/// A negative reserve is endless.
	void loadDone() {
		GunData d = gunData[_gunID];
		int n = curGunSetting.maxBulletEach - d.bulletNum;
		if (d.bulletRemain >= 0) {
			if (n > d.bulletRemain) {
				n = d.bulletRemain;
			}
			d.bulletRemain -= n;
		}
		d.bulletNum += n;
		mainUI.onLoadBulletDone();
		showBullet(false);
	}

	/// Swaps the pistol (gun 0) and the equipped gun; each keeps its ammo.
	public void onClickChangeGun() {
		int id = _gunID == 0 ? gunSetting.equipedGunId : 0;
		if (_changeLeft > 0 || id == _gunID) {
			return;
		}
		switchGun(id);
	}

	/// A robot's gun, full.
	public void onChangeGun(int gunType) {
		fillGun(gunType);
		switchGun(gunType);
	}

	void switchGun(int id) {
		_gunID = id;
		curGunSetting = gunSetting.getGunById(id);
		_loadLeft = 0;
		mainUI.setLoading(0);
		_changeLeft = upgradeVal(UpgradesData.UpgradeType.Loading, setting.loadingTime);
		mainUI.onChangeGun(id, _changeLeft);
		mainUI.bulletSet.setGun(curGunSetting);
		showBullet(false);
	}

	void fillGun(int id) {
		Gun g = gunSetting.getGunById(id);
		gunData[id].bulletNum = g.maxBulletEach;
		gunData[id].bulletRemain = g.totalBullet;
	}

	float upgradeVal(UpgradesData.UpgradeType t, float basic) {
		float v = UpgradesSetting.instance.getCurVal(t);
		return v < 0 ? basic : v;
	}

	/// Bullet time on or off; it lasts at most the slow time left, counted in game time.
	public void onSlowClick() {
		if (_slowing) {
			endSlow();
			return;
		}
		if (_slowLeft <= 0 || curStatus != GameStatus.playing) {
			return;
		}
		_slowing = true;
		Time.timeScale = SLOW_SCALE;
		audioController.changeBgSpeed(0.5f);
	}

	void endSlow() {
		if (!_slowing) {
			return;
		}
		_slowing = false;
		Time.timeScale = 1;
		audioController.changeBgSpeed(1);
	}

	// ---- save, death, rewind ----

	public void recordBulletNumAtSavePoint() {
		for (int i = 0; i < gunData.Length; i++) {
			gunData[i].bulletNumAtSavePoint = gunData[i].bulletNum;
			gunData[i].bulletRemainAtSavePoint = gunData[i].bulletRemain;
		}
		if (_supply != null) {
			_supply.recordAtSavePoint();
		}
		_timeAtSave = gameTimeSinceSetStart;
	}

	/// The player dies once: play stops and the rewind is offered.
	public void onAttack(DeadReason reason) {
		if (curStatus == GameStatus.stop) {
			return;
		}
		curStatus = GameStatus.stop;
		_listEnded = true;
		_combo = 0;
		endSlow();
		actionSequence.pause();
		if (_supply != null) {
			_supply.pauseAll();
		}
		mainUI.onPlayerDie(setting.myCoin - _coinEarned, setting.rewindCountDown, true);
	}

	/// Rewinds the camera and the broken items to the last save; cameraPlayBackComplete follows.
	public void onClickBack() {
		mainUI.onPlayBack();
		actionSequence.clearStuffBeforeSavePoint(actionSequence.actionIdx - 1);
		_listsCleared = _cameraBack = false;
		actionSequence.StartCoroutine(afterListsCleared());
		if (_supply != null) {
			_supply.stopAll();
		}
		PlayBackRecordModule.instance.playBack(gameTimeSinceSetStart);
		actionSequence.playBack();
	}

	public void cameraPlayBackComplete() {
		for (int i = 0; i < gunData.Length; i++) {
			gunData[i].bulletNum = gunData[i].bulletNumAtSavePoint;
			gunData[i].bulletRemain = gunData[i].bulletRemainAtSavePoint;
		}
		if (_supply != null) {
			_supply.setAtSavePoint();
		}
		gameTimeSinceSetStart = _timeAtSave;
		PlayBackRecordModule.instance.clear(true);
		mainUI.groupRestrict.hide();
		_restrict = null;
		showBullet(false);
		mainUI.onDramaEnd();
		_cameraBack = true;
		playOnAfterBack();
	}

	/// The rewound lists are hidden after waitTwoSecs (started just before this), so a list made
	/// current again is not hidden under the player.
	IEnumerator afterListsCleared() {
		yield return actionSequence.waitTwoSecs;
		_listsCleared = true;
		playOnAfterBack();
	}

	/// Once the camera is back and the lists are cleared; a positive index resumes after the save.
	void playOnAfterBack() {
		if (_listsCleared && _cameraBack) {
			curStatus = GameStatus.playing;
			actionSequence.startGame();
		}
	}

	public void onFail() {
		mainUI.failview.show(setting.myCoin - _coinEarned, false);
	}

	// ---- success ----

	/// <summary>
	/// Saves the bests (per scene; random levels share the random best), records the progress or
	/// picks the next random scene keeping the score, reports the score and shows the results.
	/// </summary>
	public void onEnd() {
		curStatus = GameStatus.stop;
		endSlow();
		if (_supply != null) {
			_supply.stopAll();
		}
		float time = gameTimeSinceSetStart;
		string key = isRandom ? "" : _sceneName;
		string scoreKey = isRandom ? Config.CACHE_BEST_RANDOM_SCORE : Config.CACHE_BEST_SCORE + key;
		float oldTime = PlayerPrefs.GetFloat(Config.CACHE_BEST_TIME + key);
		int oldCombo = PlayerPrefs.GetInt(Config.CACHE_BEST_COMBO + key);
		int oldScore = PlayerPrefs.GetInt(scoreKey);
		if (oldTime <= 0 || time < oldTime) {
			PlayerPrefs.SetFloat(Config.CACHE_BEST_TIME + key, time);
		}
		if (_maxCombo > oldCombo) {
			PlayerPrefs.SetInt(Config.CACHE_BEST_COMBO + key, _maxCombo);
		}
		if (_score > oldScore) {
			PlayerPrefs.SetInt(scoreKey, _score);
		}
		string next;
		if (isRandom) {
			next = SceneSetting.instance.pickRandowmScene(_sceneName);
			isClearData = false;
			randomSceneCount++;
		} else {
			next = SceneSetting.instance.onSucess(_sceneName);
		}
		if (GameCenterManager.instance.GameCenterState) {
			GameCenterManager.instance.reportScore(_score, isRandom ? Config.GC_RANDOM_SCORE_AMOUNT : Config.GC_LEVEL_SCORE_AMOUNT, null);
		}
		mainUI.showSuccessView(time, _maxCombo, _score, oldTime, oldCombo, oldScore, setting.myCoin - _coinEarned, next);
	}

	// ---- talk, supplies, explosions ----

	public void startConverstion(DramaTalk talk) {
		curStatus = GameStatus.drama;
		mainUI.onConversitionBegin(talk);
	}

	public void endConverstion() {
		curStatus = GameStatus.playing;
		mainUI.onConversitionEnd();
		actionSequence.playSequenceByOthers();
	}

	public void onSupply(SupplyType type, Vector3 worldPos) {
		_supply.onSupply();
	}

	/// Hurts every current soldier (one not out yet or dead ignores it) and shakes the camera.
	public void onExplode(int power) {
		Soldier[] list = curSoldiers;
		for (int i = 0; i < list.Length; i++) {
			list[i].onHit(power, new RaycastHit());
		}
		Camera.main.GetComponent<ShakeCamera>().startShaking(0.5f);
	}

	public void onGameSceneDestroy() {
		TimerManager.instance.removeEventListeners(this);
		endSlow();
		Time.timeScale = 1;
		TimerManager.instance.paused = false;
		PlayBackRecordModule.instance.clear();
		actionSequence = null;
		mainUI = null;
		_supply = null;
		_restrict = null;
		_curSoldierList = null;
		curSoldiers = new Soldier[0];
	}
}
