using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade of the UpgradeView: its level, current value and the price of the next level.
/// </summary>
public class UpgradeUnit : MonoBehaviour {
	public Text nameTxt, descTxt, levelTxt, valTxt, priceTxt;
	UpgradesData _data;

	public void setData(UpgradesData d) {
		_data = d;
		int level = UpgradesSetting.instance.getSettingLevelByEnum(d.type);
		nameTxt.text = d.upgradeName;
		descTxt.text = d.description;
		levelTxt.text = level + "/" + (d.ValAndPrice.Length - 1);
		valTxt.text = d.ValAndPrice[level].x + d.unit;
		priceTxt.text = level < d.ValAndPrice.Length - 1 ? d.ValAndPrice[level].y.ToString() : "max";
	}

	/// <summary>
	/// Nothing is taken at the last level or when the coins do not suffice.
	/// </summary>
	public void onClickBuy() {
		int level = UpgradesSetting.instance.getSettingLevelByEnum(_data.type);
		int price = (int)_data.ValAndPrice[level].y;
		if (level >= _data.ValAndPrice.Length - 1 || GameManager.instance.setting.myCoin < price) {
			return;
		}
		GameManager.instance.setting.coinConsume(-price);
		UpgradesSetting.instance.upgrade(_data);
		setData(_data);
	}
}
