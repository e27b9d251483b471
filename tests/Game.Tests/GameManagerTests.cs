using UnityEngine;
using Xunit;

/// Rules of GameManager, played on the host's gas level (two enemies, a save, one enemy, the end).
public class GameManagerTests
{
    static GameManager gm => GameManager.instance;

    /// The gas level with its first list up; no supply guide; gun `equip` equipped.
    static void Gas(int equip = 0)
    {
        Play.Boot();
        PlayerPrefs.SetInt("guideSupply", 1);
        gm.gunSetting.equipedGunId = equip;
        Play.Do("scene gas", "wait 2.5");
    }

    const string Miss = "tap 100 1400";

    [Fact]
    public void AnEmptyClipHurtsNothingTheSwapWaitsForItsCooldownAndAReloadForItsTime()
    {
        Gas(1);
        GunData mg = gm.gunData[1], pistol = gm.gunData[0];
        Play.Do(Miss);
        Assert.Equal(new[] { 29, 90 }, new[] { mg.bulletNum, mg.bulletRemain });
        gm.onClickChangeGun();
        Assert.Equal(0, gm.curGunSetting.id);
        for (int i = 0; i < 6; i++) Play.Do(Miss);
        Assert.Equal(0, pistol.bulletNum);
        // A shot at an enemy with the clip empty hurts nothing.
        Play.Do("shoot enemyG");
        Assert.False(Host.Find("enemyG").GetComponent<Soldier>().isDead);
        Assert.Equal(0, pistol.bulletNum);
        // Swapping back during the change cooldown does nothing; after it the gun has its 29.
        gm.onClickChangeGun();
        Assert.Equal(0, gm.curGunSetting.id);
        Play.Do("wait 1.6");
        gm.onClickChangeGun();
        Assert.Equal(1, gm.curGunSetting.id);
        Assert.Equal(29, mg.bulletNum);
        Play.Do("wait 1.6");
        gm.onClickLoad();
        Play.Do("wait 1.3");
        gm.onClickLoad();
        Assert.Equal(29, mg.bulletNum);
        Play.Do("wait 0.3");
        Assert.Equal(new[] { 30, 89 }, new[] { mg.bulletNum, mg.bulletRemain });
        // The pistol's endless reserve (-1) loads a full clip and stays endless.
        gm.onClickChangeGun();
        Play.Do("wait 1.6");
        gm.onClickLoad();
        Play.Do("wait 1.6");
        Assert.Equal(new[] { 6, -1 }, new[] { pistol.bulletNum, pistol.bulletRemain });
    }

    [Fact]
    public void KillsScoreByComboStageAndBonusTimeCoinsSplitIntoMyCoinAndTheEndKeepsOnlyBetterBests()
    {
        Play.Boot();
        PlayerPrefs.SetInt("guideSupply", 1);
        // Old bests: a higher score is kept, a lower combo and a slower time are replaced.
        PlayerPrefs.SetInt(Config.CACHE_BEST_SCORE + "gas", 1000);
        PlayerPrefs.SetInt(Config.CACHE_BEST_COMBO + "gas", 1);
        PlayerPrefs.SetFloat(Config.CACHE_BEST_TIME + "gas", 999);
        gm.setting.comboStage = new[] { 2 };
        gm.setting.comboBonusTime = 2;
        Play.Do("scene gas", "wait 2.5");
        int coin0 = gm.setting.myCoin;
        // 60 coins split over the level's 3 enemies: 20 each, into myCoin as they die.
        Play.Do("shoot enemyG");
        Assert.Equal(coin0 + 20, gm.setting.myCoin);
        Assert.Equal(10, gm.mainUI.scoreRolling.targetScore);
        // A miss breaks the combo: the next kill is combo 1 again (10), the one after combo 2,
        // stage 2 and a bonus-time kill: 10 x 2 x 2.
        Play.Do(Miss, "shoot enemyH");
        Assert.Equal(20, gm.mainUI.scoreRolling.targetScore);
        Play.Do("wait 2", "shoot enemyI");
        Assert.Equal(60, gm.mainUI.scoreRolling.targetScore);
        Assert.Equal(coin0 + 60, gm.setting.myCoin);
        Assert.Equal(coin0 + 60, PlayerPrefs.GetInt(Config.CACHE_MY_COIN));
        Play.Do("wait 1.5");
        Assert.True(gm.mainUI.successView.gameObject.activeSelf);
        Assert.Equal(new[] { "60", "2", "1000" }, new[] { gm.mainUI.successView.scoreTxt.text, gm.mainUI.successView.comboTxt.text, gm.mainUI.successView.oldScoreTxt.text });
        Assert.Equal(1000, PlayerPrefs.GetInt(Config.CACHE_BEST_SCORE + "gas"));
        Assert.Equal(2, PlayerPrefs.GetInt(Config.CACHE_BEST_COMBO + "gas"));
        Assert.InRange(PlayerPrefs.GetFloat(Config.CACHE_BEST_TIME + "gas"), 4f, 7f);
    }

    [Fact]
    public void ThePlayerDiesOnceAndARewindRestoresAmmoFuelAndGameTimeOfTheSaveThenPlaysOnAfterIt()
    {
        Gas();
        Play.Do("shoot enemyG", "shoot enemyH");
        // The save ran as the list ended: 4 bullets, the fuel and the game time of then.
        float fuel = gm.mainUI.gasBar.val, time = gm.gameTimeSinceSetStart;
        Play.Do("wait 2", Miss, Miss);
        Assert.Equal(2, gm.gunData[0].bulletNum);
        gm.onAttack(DeadReason.Attack);
        RewindView rv = gm.mainUI.rewindView;
        Assert.True(rv.gameObject.activeSelf);
        Play.Do("wait 2");
        float deadFuel = gm.mainUI.gasBar.val;
        // A second death (the fuel, an attack) while dead is ignored: the view is not shown anew.
        gm.onAttack(DeadReason.Gas);
        Assert.Equal(0f, rv.bg.anchoredPosition.x);
        Play.Do("wait 0.5");
        Assert.Equal(deadFuel, gm.mainUI.gasBar.val);
        gm.setting.coinConsume(1000);
        int coins = gm.setting.myCoin;
        Assert.Equal("100", rv.costTxt.text);
        Play.Do("click RewindUseCoin");
        Assert.Equal(coins - 100, gm.setting.myCoin);
        // Play goes on once the camera is back and the rewound list is cleared (after 2 s).
        Play.Do("wait 2.1");
        Assert.Equal(GameManager.GameStatus.playing, gm.curStatus);
        Assert.Equal(4, gm.gunData[0].bulletNum);
        // The fuel of the save, plus fallTime (6) so a crate can land before it runs out.
        Assert.InRange(gm.mainUI.gasBar.val, fuel + 5.8f, fuel + 6.05f);
        Assert.InRange(gm.gameTimeSinceSetStart, time - 0.05f, time + 0.2f);
        // Play goes on from the action after the save: the move to the second list.
        Assert.Equal(3, gm.actionSequence.actionIdx);
        Play.Do("wait 1.6");
        Assert.Equal(6f, Camera.main.transform.position.x, 2);
        // The list made current again stands, and killing its enemy ends it.
        Play.Do("wait 1");
        var enemyI = Host.Find("enemyI").GetComponent<Soldier>();
        // Its coins reach no callback left behind by the hidden RewindView.
        Assert.DoesNotContain("Error", Play.Do("shoot enemyI"));
        Assert.True(enemyI.isDead);
        Assert.Equal(4, gm.actionSequence.actionIdx);
    }

    [Fact]
    public void AGroupRestrictionIsMetByItsKillCountInTimeAndKillsThePlayerWhenTimeRunsOut()
    {
        Gas();
        // Small extra: the gas level's lists get time limits (list1 made current again to take it).
        var seq = gm.actionSequence._actionList;
        Restrict(seq[0].soldierList, 1, 1);
        Restrict(seq[2].soldierList, 2, 1);
        gm.curSoldierList = seq[0].soldierList;
        GroupRestrictUI ui = gm.mainUI.groupRestrict;
        Assert.True(ui.gameObject.activeSelf);
        Play.Do("shoot enemyG");
        Assert.False(ui.gameObject.activeSelf);
        Play.Do("wait 1.2");
        Assert.Equal(GameManager.GameStatus.playing, gm.curStatus);
        // list2 is set as the camera starts towards it: 2 s from then.
        Play.Do("shoot enemyH", "wait 1.8");
        Assert.True(ui.gameObject.activeSelf);
        Assert.Equal("0/1", ui.mstNumTxt.text);
        Assert.Equal(GameManager.GameStatus.playing, gm.curStatus);
        Play.Do("wait 0.4");
        Assert.Equal(GameManager.GameStatus.stop, gm.curStatus);
        Assert.True(gm.mainUI.rewindView.gameObject.activeSelf);
    }

    static void Restrict(Transform list, float time, int kills)
    {
        var r = list.gameObject.AddComponent<GroupRestrict>();
        r.timeLimit = time;
        r.mstNum = kills;
    }
}
