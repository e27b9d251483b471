/*
 * Holds the easy, normal and hard lists of scene settings, saves per-difficulty progress in
 * PlayerPrefs and chooses the next scene after a win. Awake runs on the first instance only. It
 * groups the three lists into one indexable list with their PlayerPrefs keys, repairs saved
 * progress, decides whether random scenes are unlocked and splits each unit's coins. setCurLevel
 * and onSucess then move a shared current difficulty and index through those lists. A negative
 * saved value marks a difficulty as locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneSetting : MonoBehaviour
{
    public List<SceneUnit> easyList = new List<SceneUnit>();

    public List<SceneUnit> normalList = new List<SceneUnit>();

    public List<SceneUnit> hardList = new List<SceneUnit>();

    public List<string> randomScenes = new List<string>();

    public Level randomOpenLevel;
    public int randowmOpenIdx;

    private bool _randowmOpened;
    public bool randomOpened
    {
        get
        {
            return _randowmOpened;
        }
    }

    /// <summary>
    /// Index in easyList of the first unit flagged isHideLevel; it stays 0 when no unit is flagged.
    /// </summary>
    private int _firstHideLevelIdx;
    private int firstHideLevelIdx
    {
        get
        {
            return _firstHideLevelIdx;
        }
    }

    private int _curLevel;
    private int _curLevelIdx;

    private SceneUnit _curSceneSetting;
    private static SceneSetting _instance;
    public static SceneSetting instance
    {
        get
        {
            return _instance;
        }
    }

    public Dictionary<object, bool> easyListItemStates = new Dictionary<object, bool>();
    public Dictionary<object, bool> normalListItemStates = new Dictionary<object, bool>();
    public Dictionary<object, bool> hardListItemStates = new Dictionary<object, bool>();

    /// <summary>
    /// Indexed 0 easy, 1 normal, 2 hard, and _levelAndCacheName holds the PlayerPrefs key at the
    /// same position; Level values are cast to int to index both.
    /// </summary>
    private List<List<SceneUnit>> _levelAndData = new List<List<SceneUnit>>();
    private List<string> _levelAndCacheName = new List<string>();

    void Awake()
    {
        // Later instances return here without any setup, and instance keeps pointing at the first.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            return;
        }

        _levelAndData.Add(easyList);
        _levelAndData.Add(normalList);
        _levelAndData.Add(hardList);

        _levelAndCacheName.Add("lastEasyLevel");
        _levelAndCacheName.Add("lastNormalLevel");
        _levelAndCacheName.Add("lastHardLevel");

        int easyIdx = PlayerPrefs.GetInt("lastEasyLevel");
        // A saved easy index of 0, which is also what GetInt returns for a missing key, locks
        // normal and hard by storing -1 for them.
        if (easyIdx == 0)
        {
            PlayerPrefs.SetInt("lastNormalLevel", -1);
            PlayerPrefs.SetInt("lastHardLevel", -1);
        }

        for (int index = 0; index < easyList.Count; index++)
        {
            if (easyList[index].isHideLevel == false)
            {
                continue;
            }

            _firstHideLevelIdx = index;
            break;
        }

        // If normal is open and easy progress stops just before the first hidden level, progress
        // is moved onto the hidden level.
        if (PlayerPrefs.GetInt("lastNormalLevel") >= 0 && easyIdx == firstHideLevelIdx - 1)
        {
            PlayerPrefs.SetInt("lastEasyLevel", firstHideLevelIdx);
        }

        if (PlayerPrefs.GetInt(getCacheName(randomOpenLevel)) >= randowmOpenIdx)
        {
            _randowmOpened = true;
        }
        else
        {
            _randowmOpened = false;
        }

        SceneUnit unit;
        // Coin split, repeated for each list: bossCoin is the truncated product of bossCoinRate
        // and coinAmount, and the rest is spread evenly over mstCount slots, with each remainder
        // coin added to a random slot. For example, 100 coins at rate 0.3 with 4 monsters gives
        // bossCoin 30, total 70, each 17 and left 2, so two slots become 18. Units with mstCount 0
        // are skipped, which avoids dividing by zero.
        for (int i = 0; i < easyList.Count; i++)
        {
            unit = easyList[i];
            if (unit.mstCount == 0)
            {
                continue;
            }
            unit.bossCoin = (int)(unit.bossCoinRate * unit.coinAmount);

            int total = unit.coinAmount - unit.bossCoin;
            int each = total / unit.mstCount;
            int left = total % unit.mstCount;
            unit.coinNumList = new int[unit.mstCount];
            for (int index = 0; index < unit.coinNumList.Length; index++)
            {
                unit.coinNumList[index] = each;
            }
            for (int j = 0; j < left; j++)
            {
                unit.coinNumList[UnityEngine.Random.Range(0, unit.coinNumList.Length - 1)] += 1;
            }
        }
        for (int i = 0; i < normalList.Count; i++)
        {
            unit = normalList[i];
            if (unit.mstCount == 0)
            {
                continue;
            }
            unit.bossCoin = (int)(unit.bossCoinRate * unit.coinAmount);

            int total = unit.coinAmount - unit.bossCoin;
            int each = total / unit.mstCount;
            int left = total % unit.mstCount;
            unit.coinNumList = new int[unit.mstCount];
            for (int index = 0; index < unit.coinNumList.Length; index++)
            {
                unit.coinNumList[index] = each;
            }
            for (int j = 0; j < left; j++)
            {
                unit.coinNumList[UnityEngine.Random.Range(0, unit.coinNumList.Length - 1)] += 1;
            }
        }
        for (int i = 0; i < hardList.Count; i++)
        {
            unit = hardList[i];
            if (unit.mstCount == 0)
            {
                continue;
            }
            unit.bossCoin = (int)(unit.bossCoinRate * unit.coinAmount);

            int total = unit.coinAmount - unit.bossCoin;
            int each = total / unit.mstCount;
            int left = total % unit.mstCount;
            unit.coinNumList = new int[unit.mstCount];
            for (int index = 0; index < unit.coinNumList.Length; index++)
            {
                unit.coinNumList[index] = each;
            }
            for (int j = 0; j < left; j++)
            {
                unit.coinNumList[UnityEngine.Random.Range(0, unit.coinNumList.Length - 1)] += 1;
            }
        }
    }

    public void setCurLevel(int level, int levelIdx)
    {
        _curLevel = level;
        _curLevelIdx = levelIdx;
        _curSceneSetting = _levelAndData[level][levelIdx];
    }

    public int getCurLevelIdx()
    {
        return _curLevelIdx;
    }

    public int getCurLevel()
    {
        return _curLevel;
    }

    /// <summary>
    /// Returns the index as stored for the easy list and plus one for the other lists; an unknown
    /// name falls back to the current index.
    /// </summary>
    public int getMissionNumberByName(string nameStr)
    {
        for (int i = 0; i < _levelAndData.Count; i++)
        {
            for (int j = 0; j < _levelAndData[i].Count; j++)
            {
                if (_levelAndData[i][j].sceneName == nameStr)
                {
                    if (i == 0)
                    {
                        return j;
                    }
                    else
                    {
                        return j + 1;
                    }
                }
            }
        }

        return _curLevelIdx;
    }


    public SceneUnit curSceneSetting
    {
        get
        {
            // Without an earlier setCurLevel or advance, this defaults to the second easy unit, so
            // easyList needs at least two entries.
            if (_curSceneSetting == null)
            {
                _curSceneSetting = _levelAndData[0][1];
            }
            return _curSceneSetting;
        }
    }

    public Vector2 getLevelAndIdx()
    {
        return new Vector2(_curLevel, _curLevelIdx);
    }

    public string onSucess(string sceneName)
    {
        // When the finished scene is not the current one, the current position is re-pointed to
        // where that name is found.
        if (sceneName != _levelAndData[_curLevel][_curLevelIdx].sceneName)
        {
            for (int i = 0; i < _levelAndData.Count; i++)
            {
                for (int j = 0; j < _levelAndData[i].Count; j++)
                {
                    if (_levelAndData[i][j].sceneName == sceneName)
                    {
                        _curLevel = i;
                        _curLevelIdx = j;
                        break;
                    }
                }
            }
        }

        if (_randowmOpened == false)
        {
            // Random scenes unlock on reaching randowmOpenIdx or beyond on randomOpenLevel, or on
            // finishing any level of a later difficulty.
            if (_curLevel > (int)randomOpenLevel || (_curLevel == (int)randomOpenLevel && _curLevelIdx >= randowmOpenIdx))
            {
                _randowmOpened = true;
                PlayerPrefs.SetInt("randomOpen", 1);
            }
        }

        int nextLevelIdx = 0;

        // This branch handles the easy level just before the first hidden one, or the last level
        // of any list. With no hidden level, firstHideLevelIdx is 0, so the first test looks for
        // index -1 and never matches.
        if ((_curLevel == 0 && _curLevelIdx == firstHideLevelIdx - 1) || _curLevelIdx == _levelAndData[_curLevel].Count - 1)
        {
            if (PlayerPrefs.GetInt(_levelAndCacheName[_curLevel]) < _curLevelIdx)
            {
                PlayerPrefs.SetInt(_levelAndCacheName[_curLevel], _curLevelIdx);
            }
            // For the level before the hidden one, the saved index is overwritten with the next
            // index, which opens the hidden level.
            if (_curLevelIdx != _levelAndData[_curLevel].Count - 1)
            {
                PlayerPrefs.SetInt(_levelAndCacheName[_curLevel], _curLevelIdx + 1);
            }

            // The next difficulty is unlocked at index 0, and becomes current, only if it is still
            // locked; an empty return means no scene follows directly.
            if (_curLevel != _levelAndCacheName.Count - 1 && PlayerPrefs.GetInt(_levelAndCacheName[_curLevel + 1]) < 0)
            {
                PlayerPrefs.SetInt(_levelAndCacheName[_curLevel + 1], 0);
                _curLevel += 1;
                _curLevelIdx = 0;
            }

            return string.Empty;
        }
        // Saved progress only grows here. In a 5-level list, finishing index 2 with 2 saved stores
        // 3, makes index 3 current and returns its name.
        nextLevelIdx = _curLevelIdx + 1;
        if (PlayerPrefs.GetInt(_levelAndCacheName[_curLevel]) < nextLevelIdx)
        {
            PlayerPrefs.SetInt(_levelAndCacheName[_curLevel], nextLevelIdx);
        }

        // A hidden level still saves progress but never chains into the next scene.
        if (_levelAndData[_curLevel][_curLevelIdx].isHideLevel)
        {
            return string.Empty;
        }
        else
        {
            _curLevelIdx = nextLevelIdx;
            _curSceneSetting = _levelAndData[_curLevel][nextLevelIdx];
            return _levelAndData[_curLevel][nextLevelIdx].sceneName;
        }
    }

    public string getCacheName(Level lv)
    {
        return _levelAndCacheName[(int)lv];
    }

    /// <summary>
    /// A missing key reads as 0 and therefore counts as open.
    /// </summary>
    public bool isLevelOpen(Level lv)
    {
        if (PlayerPrefs.GetInt(_levelAndCacheName[(int)lv]) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A single scene is returned as is. When curScene is given, the draw leaves out the last
    /// index, and a draw that hits curScene steps to the next entry, so with unique names the
    /// result differs from curScene.
    /// </summary>
    public string pickRandowmScene(string curScene = null)
    {
        int idx;
        string name;

        if (instance.randomScenes.Count == 1)
        {
            idx = 0;
            name = instance.randomScenes[idx];
        }
        else
        {
            if (curScene == null)
            {
                idx = UnityEngine.Random.Range(0, instance.randomScenes.Count);
            }
            else
            {
                idx = UnityEngine.Random.Range(0, instance.randomScenes.Count - 1);
            }

            name = instance.randomScenes[idx];
            if (name == curScene)
            {
                name = instance.randomScenes[++idx];
            }
        }

        return name;
    }

}

/// <summary>
/// bossCoin and coinNumList are filled in by SceneSetting.Awake from coinAmount, bossCoinRate and
/// mstCount.
/// </summary>
[System.Serializable]
public class SceneUnit
{
    public string sceneName;

    public Color imgColor;

    public string spritePath;

    public string title;

    public Level levelType;

    public int coinAmount;

    public int mstCount;

    public float bossCoinRate;

    public int bossCoin;

    public int[] coinNumList;

    public bool isHideLevel;
}
