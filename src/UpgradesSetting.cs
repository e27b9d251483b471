/*
 * Stores upgrade levels in PlayerPrefs, keyed by each UpgradeType name, and maps a level to its
 * value from the inspector table. Awake indexes the entries by type on the first instance only.
 * getCurVal reads x from the current level's entry, and upgrade raises the saved level up to the
 * last entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesSetting : MonoBehaviour
{
    public List<UpgradesData> _actionList = new List<UpgradesData>();

    public Dictionary<object, bool> _editorListItemStates = new Dictionary<object, bool>();

    private Dictionary<UpgradesData.UpgradeType, UpgradesData> _upgradeDic;

    private static UpgradesSetting _instance;
    public static UpgradesSetting instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;

            _upgradeDic = new Dictionary<UpgradesData.UpgradeType, UpgradesData>();
            for (int i = 0; i < _actionList.Count; i++)
            {
                // Dictionary.Add throws if two entries share a type.
                _upgradeDic.Add(_actionList[i].type, _actionList[i]);
            }
        }
    }

    public int getSettingLevelByIdx(int idx)
    {
        UpgradesData data = _actionList[idx];
        return PlayerPrefs.GetInt(data.type.ToString());
    }

    public int getSettingLevelByEnum(UpgradesData.UpgradeType t)
    {
        // A type that was never saved reads as level 0.
        return PlayerPrefs.GetInt(t.ToString());
    }

    public int upgrade(UpgradesData d)
    {
        int level = PlayerPrefs.GetInt(d.type.ToString());

        // The level is capped at the last index: with 4 entries, level 3 returns 3 unchanged,
        // while level 1 saves and returns 2.
        if (level >= d.ValAndPrice.Length - 1)
        {
            return d.ValAndPrice.Length - 1;
        }

        level++;
        PlayerPrefs.SetInt(d.type.ToString(), level);

        return level;
    }

    public float getCurVal(UpgradesData.UpgradeType t)
    {
        UpgradesData data;

        if (_upgradeDic.TryGetValue(t, out data))
        {
            int level = getSettingLevelByEnum(t);

            // Types missing from _actionList yield -1.
            return data.ValAndPrice[level].x;
        }

        return -1;
    }
}

[System.Serializable]
public class UpgradesData
{
    public enum UpgradeType
    {
        SlowTime,
        Loading,
        GoBack,
        AutoLoad,
    }
    public UpgradeType type;
    public Vector2[] ValAndPrice;
    public string upgradeName;
    public string description;
    public string unit;
    public Sprite icon;
}
