using System.Collections;
using System.Collections.Generic;
using common;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// An enemy or hostage of a soldier list. Triggered by its caller (null: the list itself), it shows
/// after showingDelay by showType and plays its SoldierActionSequence; shot to 0 hp it dies once.
/// </summary>
public class Soldier : MonoBehaviour {
	public int hp = 1;
	public int coin;
	public bool isBoss;
	public Transform datas;
	public SoldierData roleData;
	public SupplyType supply;
	/// A child at the head, where the attack warning, hit numbers and coins start; the feet without one.
	public Transform head;

	protected bool _dead, _shown;
	bool _running, _pooled, _posSaved, _analysed;
	int _fullHp;
	Vector3 _initPos;
	SoldierActionSequence _seq;
	Tweener _moveTween, _showTween;
	Transform _atkTip;
	List<Transform> _wounds = new List<Transform>();

	public Transform go { get { return transform; } }
	public bool isDead { get { return _dead; } }

	/// Its own SoldierData, else the one on datas.
	public bool isHostage {
		get {
			SoldierData d = GetComponent<SoldierData>();
			if (d == null && datas != null) {
				d = datas.GetComponent<SoldierData>();
			}
			return d != null && d.isHostage;
		}
	}

	public void setHP(int hp) {
		this.hp = _fullHp = hp;
	}

	/// <summary>
	/// Starts it when by is its calledBy; a running soldier ignores it. Only a list made current again
	/// (after a rewind) sends null to a dead soldier, which so comes back. A placed soldier starts
	/// again where it first stood, with its full hp.
	/// </summary>
	public void trigger(Transform by) {
		if (_seq == null) {
			_seq = GetComponent<SoldierActionSequence>();
		}
		if (by == null && _dead) {
			_dead = false;
		}
		if (_running || _dead || by != _seq.calledBy) {
			return;
		}
		_running = true;
		gameObject.SetActive(true);
		_pooled = GetComponentInParent<RandomPointGroup>() != null;
		if (_pooled || !_posSaved) {
			_posSaved = true;
			_initPos = transform.localPosition;
		} else {
			transform.localPosition = _initPos;
		}
		resetHP();
		clearWounds();
		if (datas != null) {
			GetComponent<SpriteRenderer>().sprite = datas.GetComponent<SpriteRenderer>().sprite;
		}
		hide();
		StartCoroutine(play());
	}

	protected virtual void resetHP() {
		if (_fullHp <= 0) {
			_fullHp = hp;
		}
		hp = _fullHp;
	}

	IEnumerator play() {
		if (_seq.showingDelay > 0) {
			yield return new WaitForSeconds(_seq.showingDelay);
		}
		appear();
		yield return run(0, _seq._actionList.Count, 0);
	}

	/// <summary>
	/// Normal shows at once, Alpha fades in, Black brightens from dark. A soldier with AnalyseData
	/// (or named by one in its list) pauses the game for the AnalyseView the first time.
	/// </summary>
	protected virtual void appear() {
		_shown = true;
		setColliders(true);
		if (_seq.showType == SoldierActionSequence.ShowType.Normal) {
			setColor(Color.white);
		} else {
			bool black = _seq.showType == SoldierActionSequence.ShowType.Black;
			_showTween = DOTween.To(() => 0f, x => setColor(black ? new Color(x, x, x, 1) : new Color(1, 1, 1, x)), 1f, 0.5f);
		}
		if (!_analysed && hasAnalyse()) {
			_analysed = true;
			GameManager.instance.pause();
			if (this is RandomBoss) {
				GameManager.instance.mainUI.showAnalyseView((RandomBoss)this);
			} else {
				GameManager.instance.mainUI.showAnalyseView(this);
			}
		}
	}

	bool hasAnalyse() {
		if (GetComponent<AnalyseData>() != null) {
			return true;
		}
		if (transform.parent != null) {
			foreach (AnalyseData d in transform.parent.GetComponentsInChildren<AnalyseData>(true)) {
				if (d.boss == this) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Runs the steps from..to-1. A loop repeats the steps up to its loopEnd loopCount times (0: for
	/// ever, as the random paths' patrols), left once hp falls to its breakHP where that is set.
	/// </summary>
	IEnumerator run(int from, int to, int breakHP) {
		List<SoldierAction> list = _seq._actionList;
		for (int i = from; i < to; i++) {
			if (breakHP > 0 && hp <= breakHP) {
				yield break;
			}
			SoldierAction a = list[i];
			if (a.type != SoldierAction.operationType.loop) {
				yield return step(a);
				continue;
			}
			int end = loopEnd(i);
			for (int n = 0; (a.loopCount <= 0 || n < a.loopCount) && !(a.breakHP > 0 && hp <= a.breakHP); n++) {
				yield return run(i + 1, end, a.breakHP);
				// A frame between rounds, so a round that takes no time cannot hang the game.
				yield return null;
			}
			i = end;
		}
	}

	int loopEnd(int i) {
		List<SoldierAction> list = _seq._actionList;
		for (int depth = 0, j = i + 1; j < list.Count; j++) {
			if (list[j].type == SoldierAction.operationType.loop) {
				depth++;
			} else if (list[j].type == SoldierAction.operationType.loopEnd && depth-- == 0) {
				return j;
			}
		}
		return list.Count;
	}

	IEnumerator step(SoldierAction a) {
		switch (a.type) {
		case SoldierAction.operationType.movement:
			if (a.changeOrder) {
				GetComponent<SpriteRenderer>().sortingOrder = a.orderInLayer;
			}
			if (a.duration <= 0) {
				transform.localPosition = a.endVal;
			} else {
				_moveTween = transform.DOLocalMove(a.endVal, a.duration).SetEase(Ease.Linear);
				yield return new WaitForSeconds(a.duration);
				_moveTween.Kill(true);
			}
			break;
		case SoldierAction.operationType.pause:
			yield return new WaitForSeconds(a.duration);
			break;
		case SoldierAction.operationType.attack:
			if (isHostage) {
				break;
			}
			if (a.atkTip) {
				_atkTip = GameManager.instance.gamePool.Spawn(GameManager.instance.prefabSetting.atkCD);
				_atkTip.SetParent(GameManager.instance.mainUI.hurtRoot, false);
				resetHeadPos();
			}
			if (a.duration > 0) {
				yield return new WaitForSeconds(a.duration);
			}
			// Dying stops this coroutine, so only a soldier still alive gets here.
			hideTip();
			GameManager.instance.onAttack(DeadReason.Attack);
			break;
		case SoldierAction.operationType.guide:
			(a.stuff != null ? a.stuff : transform).GetComponent<Guide>().show(this);
			break;
		}
		if (a.callingList != null) {
			foreach (Soldier s in a.callingList.GetComponentsInChildren<Soldier>(true)) {
				s.trigger(transform);
			}
		}
	}

	/// <summary>
	/// A shot or explosion: the wound mark where the shot landed and the hit number; at 0 hp it dies.
	/// A soldier not out yet cannot be hurt.
	/// </summary>
	public virtual void onHit(int power, RaycastHit hit) {
		if (_dead || !_shown) {
			return;
		}
		hp -= power;
		hurt(power, hit);
		if (hp <= 0) {
			die();
		}
	}

	protected void hurt(int power, RaycastHit hit) {
		Transform w = GameManager.instance.prefabSetting.woundOnEnemy;
		if (w != null && hit.transform != null) {
			w = GameManager.instance.gamePool.Spawn(w);
			w.position = hit.point;
			w.SetParent(transform, true);
			_wounds.Add(w);
		}
		HurtInfoModule.instance.show(power, getHeadPos());
	}

	/// <summary>
	/// GameManager is told first (it reads coin and the position), then a pooled soldier is despawned
	/// and a placed one hidden.
	/// </summary>
	protected void die() {
		_dead = true;
		StopAllCoroutines();
		_moveTween.Kill();
		hideHead();
		GameManager.instance.audioController.play(GameManager.instance.setting.getManCryAudio());
		GameManager.instance.onSoldierDie(this);
		clearWounds();
		if (_pooled) {
			GameManager.instance.gamePool.Despawn(go);
		} else {
			gameObject.SetActive(false);
		}
	}

	void clearWounds() {
		for (int i = 0; i < _wounds.Count; i++) {
			GameManager.instance.gamePool.Despawn(_wounds[i]);
		}
		_wounds.Clear();
	}

	public Vector3 getHeadPos() {
		return head != null ? head.position : transform.position;
	}

	/// The attack warning follows the head's screen point.
	public virtual void resetHeadPos() {
		if (_atkTip == null) {
			return;
		}
		Vector3 v = Camera.main.WorldToViewportPoint(getHeadPos());
		_atkTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(v.x * UIModule.instance.actualWidth, v.y * UIModule.instance.actualHeight);
	}

	public virtual void hideHead() {
		hideTip();
	}

	void hideTip() {
		if (_atkTip != null) {
			GameManager.instance.gamePool.Despawn(_atkTip);
			_atkTip = null;
		}
	}

	/// Until it shows, a soldier is see-through and cannot be hit.
	void hide() {
		_shown = false;
		_showTween.Kill();
		setColor(ColorUtil.ALPHA0);
		setColliders(false);
	}

	void setColor(Color c) {
		foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true)) {
			r.color = c;
		}
	}

	void setColliders(bool on) {
		foreach (Collider c in GetComponentsInChildren<Collider>(true)) {
			c.enabled = on;
		}
	}

	void OnEnable() {
		hide();
	}

	/// Hidden with its list or despawned: the next trigger starts it afresh.
	void OnDisable() {
		_running = false;
		_moveTween.Kill();
		_showTween.Kill();
		StopAllCoroutines();
	}
}
