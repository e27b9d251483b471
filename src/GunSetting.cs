/*
 * Stores gun definitions and their ownership and equip state. Gun holds serialized per-gun stats.
 * GunData keeps bullet counts plus copies taken at a save point. GunSetting registers with
 * GameManager, restores the equipped id and answers ownership queries from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Gun{
    public int id;
    public string gunName;
    public string description;
    public string gunImgPath;
    public string gunProfilePath;
    public int power;
    public int maxBulletEach;
    public int totalBullet;
    public int effectPhase;
    public float effectGap;
    public int range;
    public Transform sparcle;
    public GameObject gunChangeAni;
    public Transform bulletAni;
    public int price;
}
public class GunData
{
	public int bulletNum;
	public int bulletRemain;

	public int bulletNumAtSavePoint;
	public int bulletRemainAtSavePoint;
}

public sealed class GunSetting : MonoBehaviour {
	public int maxPower;
	public int maxBullet;
	public float maxRange;

	private int _equipedGunId;
	/// <summary>
	/// Every assignment is saved to PlayerPrefs under equipGunId, so the restore in Awake also
	/// writes the value back.
	/// </summary>
	public int equipedGunId {
		get{ return _equipedGunId;}
		set{ _equipedGunId = value; PlayerPrefs.SetInt ("equipGunId", _equipedGunId);}
	}
	public List<Gun> gunList = new List<Gun>();

	public Dictionary<object,bool> _editorListItemStates = new Dictionary<object, bool>();
    void Awake()
    {
        // The first GunSetting to wake stays registered; later ones do not replace it.
        if (GameManager.instance.gunSetting == null)
        {
            GameManager.instance.gunSetting = this;
        }
        // GetInt returns 0 for a missing key, so a fresh install equips gun 0.
        equipedGunId = PlayerPrefs.GetInt("equipGunId");
    }
	public bool isGunBought(int id){
		// Gun 0 counts as owned without any stored flag; other ids need a positive cacheWeapon
		// value.
		if (id == 0) {
			return true;
		}else{
			return PlayerPrefs.GetInt ("cacheWeapon" + id) > 0;
		}
	}
	public void setGunBought(int id){
		PlayerPrefs.SetInt ("cacheWeapon"+id, 1);
	}
	/// <summary>
	/// Looks up by list position, not by Gun.id.
	/// </summary>
	public Gun getGunById(int id){
		return gunList [id];
	}
    public int getCollectedNum()
    {
        int num = 0;
        for (int i = 0, len = gunList.Count; i < len; i++)
        {
            if (isGunBought(gunList[i].id))
            {
                num++;
            }
        }
        return num;
    }
}
