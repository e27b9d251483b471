using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gun shop: one entry per gun (its Texts in child order name, price, state, and one Button that
/// buys the gun or, once bought, equips it).
/// </summary>
public class GunChoseView : MonoBehaviour {
	public RectTransform entryPrefab;
	public RectTransform root;
	List<Text[]> _entries;

	public void show() {
		gameObject.SetActive(true);
		if (_entries == null) {
			_entries = new List<Text[]>();
			List<Gun> guns = GameManager.instance.gunSetting.gunList;
			for (int i = 0; i < guns.Count; i++) {
				RectTransform rect = Instantiate<RectTransform>(entryPrefab);
				rect.SetParent(root, false);
				rect.anchoredPosition = new Vector2(0, -100 * i);
				int id = guns[i].id;
				rect.GetComponentInChildren<Button>().onClick.AddListener(() => onClickGun(id));
				_entries.Add(rect.GetComponentsInChildren<Text>());
			}
		}
		refresh();
	}

	void refresh() {
		GunSetting gs = GameManager.instance.gunSetting;
		for (int i = 0; i < _entries.Count; i++) {
			Gun g = gs.gunList[i];
			_entries[i][0].text = g.gunName;
			_entries[i][1].text = g.price.ToString();
			_entries[i][2].text = g.id == gs.equipedGunId ? "equipped" : gs.isGunBought(g.id) ? "owned" : "buy";
		}
	}

	/// <summary>
	/// Buys the gun when the coins suffice, or equips it when it is already bought.
	/// </summary>
	public void onClickGun(int id) {
		GunSetting gs = GameManager.instance.gunSetting;
		if (gs.isGunBought(id)) {
			gs.equipedGunId = id;
		} else {
			int price = gs.getGunById(id).price;
			if (GameManager.instance.setting.myCoin < price) {
				return;
			}
			GameManager.instance.setting.coinConsume(-price);
			gs.setGunBought(id);
		}
		refresh();
	}

	public void onClickClose() {
		gameObject.SetActive(false);
	}
}
