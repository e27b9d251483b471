using UnityEngine;
using Xunit;

/// The views' rules that jobs rest on: buying upgrades, and SceneSetting's progress (buying a gun
/// with too few coins: JobTests.Job12_Guns).
public class ViewTests
{
    static GameSetting setting => GameManager.instance.setting;

    [Fact]
    public void AnUpgradeLevelIsBoughtOnlyWithEnoughCoinsAndNotPastItsLastLevel()
    {
        Play.Boot();
        Play.Do("click UpgradesBtn");
        var us = UpgradesSetting.instance;
        setting.coinConsume(100);
        // Rewind (x1 for 150, then x2 the last): too dear at 100.
        Play.Do("click UpgradeBuy#3");
        Assert.Equal(100, setting.myCoin);
        Assert.Equal(0, us.getSettingLevelByEnum(UpgradesData.UpgradeType.GoBack));
        setting.coinConsume(100);
        Play.Do("click UpgradeBuy#3");
        Assert.Equal(50, setting.myCoin);
        Assert.Equal(2f, us.getCurVal(UpgradesData.UpgradeType.GoBack));
        // At its last level nothing more is taken, even with a price written there.
        us._actionList[2].ValAndPrice[1].y = 500;
        setting.coinConsume(1000);
        Play.Do("click UpgradeBuy#3");
        Assert.Equal(1050, setting.myCoin);
        Assert.Equal(1, us.getSettingLevelByEnum(UpgradesData.UpgradeType.GoBack));
    }

    [Fact]
    public void SuccessAtAListsEndOpensTheNextDifficultyTheHiddenLevelLeadsNowhereAndAReplayKeepsProgress()
    {
        // easy: level, gas, level (hidden); normal: level, gas; hard: level, random.
        Play.Boot();
        var ss = SceneSetting.instance;
        Assert.False(ss.isLevelOpen(Level.hard));
        // The last easy level before the hidden one opens normal, whose first level becomes current.
        ss.setCurLevel(0, 1);
        Assert.Equal("", ss.onSucess("gas"));
        Assert.Equal(new Vector2(1, 0), ss.getLevelAndIdx());
        ss.setCurLevel(1, 1);
        Assert.Equal("", ss.onSucess("gas"));
        Assert.Equal(1, PlayerPrefs.GetInt("lastNormalLevel"));
        Assert.True(ss.isLevelOpen(Level.hard));
        Assert.Equal(0, PlayerPrefs.GetInt("lastHardLevel"));
        // A replay of normal 0 leads on to normal 1 and leaves the progress at 1.
        ss.setCurLevel(1, 0);
        Assert.Equal("gas", ss.onSucess("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("lastNormalLevel"));
        ss.setCurLevel(0, 2);
        Assert.Equal("", ss.onSucess("level"));
        Assert.Equal(2, PlayerPrefs.GetInt("lastEasyLevel"));
    }
}
