using System.Collections.Generic;
using common;
using UnityEngine;

/// <summary>
/// Drives the Canvas's BattleFog: while on, its holes follow the current soldiers that are out and
/// alive, each frame.
/// </summary>
public class FightFog : ITimerEvent {
	private static FightFog _instance;
	public static FightFog instance {
		get {
			if (_instance == null) {
				_instance = new FightFog();
			}
			return _instance;
		}
	}

	BattleFog _fog;
	bool _on;
	List<Transform> _roles = new List<Transform>();

	public void startFog() {
		if (_on) {
			return;
		}
		_on = true;
		if (_fog == null) {
			_fog = GameManager.instance.mainUI.GetComponentInChildren<BattleFog>(true);
		}
		_fog.showFog();
		onUpdate();
		TimerManager.instance.addEventListeners(this);
	}

	public void endFog() {
		if (!_on) {
			return;
		}
		_on = false;
		TimerManager.instance.removeEventListeners(this);
		_fog.hideFog();
	}

	public void onUpdate() {
		_roles.Clear();
		Soldier[] list = GameManager.instance.curSoldiers;
		for (int i = 0; i < list.Length; i++) {
			if (list[i].gameObject.activeInHierarchy && !list[i].isDead) {
				_roles.Add(list[i].transform);
			}
		}
		_fog.updateFog(_roles);
	}

	/// The scene is going: the fog of its Canvas is dropped.
	public void clearChangeItem() {
		TimerManager.instance.removeEventListeners(this);
		_on = false;
		_fog = null;
		_roles.Clear();
	}
}
