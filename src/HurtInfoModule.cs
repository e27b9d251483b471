using common;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Shows the hit numbers: a pooled ComboText under mainUI.hurtRoot at the soldier's screen point.
/// </summary>
public class HurtInfoModule {
	private static HurtInfoModule _instance;
	public static HurtInfoModule instance {
		get {
			if (_instance == null) {
				_instance = new HurtInfoModule();
			}
			return _instance;
		}
	}

	Transform _prefab;

	/// Each game scene: the prefab is pooled in its game pool.
	public void init() {
		_prefab = GameManager.instance.prefabSetting.comboText;
		SpawnPool pool = GameManager.instance.gamePool;
		if (_prefab != null && pool.GetPrefabPool(_prefab) == null) {
			PrefabPool p = new PrefabPool(_prefab);
			p.preloadAmount = 5;
			pool.CreatePrefabPool(p);
		}
	}

	/// The number rises 60 units over 0.5 s, then the text returns to the pool.
	public void show(int damage, Vector3 worldPos) {
		if (_prefab == null) {
			return;
		}
		Transform t = GameManager.instance.gamePool.Spawn(_prefab);
		t.SetParent(GameManager.instance.mainUI.hurtRoot, false);
		Vector3 v = Camera.main.WorldToViewportPoint(worldPos);
		Vector2 pos = new Vector2(v.x * UIModule.instance.actualWidth, v.y * UIModule.instance.actualHeight);
		t.GetComponent<ComboText>().play(damage.ToString(), pos, pos + new Vector2(0, 60), 0.5f);
	}
}
