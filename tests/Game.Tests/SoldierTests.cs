using System.Linq;
using UnityEngine;
using Xunit;
using A = SoldierAction.operationType;

/// Rules of Soldier and RandomBoss: the host's soldiers where a scene has the case, else a few
/// soldiers made from the host's enemy prefab beside the gas level's first list.
public class SoldierTests
{
    static GameManager gm => GameManager.instance;

    static void Gas()
    {
        Play.Boot();
        PlayerPrefs.SetInt("guideSupply", 1);
        Play.Do("scene gas", "wait 2.5");
    }

    /// An enemy from the prefab at (x, -1.5, 10), with these steps, set going as its list would.
    static Soldier Extra(string name, float x, int hp, bool hostage, params SoldierAction[] steps)
    {
        var t = Object.Instantiate(Resources.Load<GameObject>("Prefab/Enemy")).transform;
        t.name = name;
        t.position = new Vector3(x, -1.5f, 10);
        var s = t.GetComponent<Soldier>();
        s.hp = hp;
        if (hostage) t.gameObject.AddComponent<SoldierData>().isHostage = true;
        t.GetComponent<SoldierActionSequence>()._actionList.AddRange(steps);
        s.trigger(null);
        return s;
    }

    static SoldierAction Step(A type, float time = 0, float x = 0) =>
        new SoldierAction(null) { type = type, duration = time, endVal = new Vector3(x, 0, 0) };

    static bool Shown(Soldier s) => s.GetComponent<Collider>().enabled;

    [Fact]
    public void ASoldierStartsOnlyWhenItsCallerTriggersItAndOnlyOnce()
    {
        Play.Boot();
        Play.Do("scene level", "wait 0.3");
        Soldier a = Host.Find("enemyA").GetComponent<Soldier>(), b = Host.Find("enemyB").GetComponent<Soldier>();
        // The list set them all going with null: enemyB, called by enemyA, waits unseen.
        b.trigger(null);
        b.trigger(Host.Find("hostage").transform);
        Assert.True(Shown(a));
        Assert.False(Shown(b));
        Assert.Equal(3f, b.transform.localPosition.x);
        // enemyA's 0.5 s pause after its 0.5 s walk calls its callingList.
        Play.Do("wait 0.9");
        Assert.True(Shown(b));
        float x = b.transform.localPosition.x;
        Assert.InRange(x, 2.01f, 2.99f);
        // A trigger while it runs does not start it again from its place.
        b.trigger(a.transform);
        Assert.Equal(x, b.transform.localPosition.x);
        Play.Do("wait 0.3");
        Assert.Equal(2f, b.transform.localPosition.x, 3);
        Assert.True(Shown(b));
    }

    [Fact]
    public void ALoopRepeatsItsCountOrUntilHpFallsToItsBreakHp()
    {
        Gas();
        SoldierAction Loop(int count, int breakHP) => new SoldierAction(null) { type = A.loop, loopCount = count, breakHP = breakHP };
        var patrol = Extra("patrol", -1, 4, false, Loop(0, 2), Step(A.movement, 0.3f, -1.5f), Step(A.movement, 0.3f, -1), Step(A.loopEnd), Step(A.movement, 0, 3));
        var twice = Extra("twice", 1, 1, false, Loop(2, 0), Step(A.movement, 0.2f, 1.5f), Step(A.movement, 0.2f, 1), Step(A.loopEnd), Step(A.movement, 0, 3.5f));
        Play.Do("wait 0.5");
        Assert.InRange(twice.transform.position.x, 1f, 1.5f);
        Play.Do("wait 0.5");
        Assert.Equal(3.5f, twice.transform.position.x);
        // hp 4 -> 3 is above breakHP 2: still patrolling; 3 -> 2 leaves the loop.
        patrol.onHit(1, new RaycastHit());
        Play.Do("wait 1");
        Assert.InRange(patrol.transform.position.x, -1.5f, -1f);
        patrol.onHit(1, new RaycastHit());
        Play.Do("wait 0.4");
        Assert.Equal(3f, patrol.transform.position.x);
        Assert.False(patrol.isDead);
    }

    [Fact]
    public void AnAttackKillsThePlayerUnlessTheSoldierIsShotFirstAndAHostageNeverAttacks()
    {
        Gas();
        SoldierAction Attack(float t) => new SoldierAction(null) { type = A.attack, duration = t, atkTip = true };
        var shot = Extra("shotFirst", -2, 1, false, Attack(1));
        Extra("late", 2, 1, false, Attack(2));
        Extra("captive", 0, 1, true, Attack(0.5f));
        Play.Do("wait 0.5", "shoot shotFirst");
        Assert.True(shot.isDead);
        Play.Do("wait 0.7");
        Assert.Equal(GameManager.GameStatus.playing, gm.curStatus);
        // Its attack warning went with it: those of enemyG, enemyH and late are left.
        Assert.Equal(3, gm.mainUI.hurtRoot.GetComponentsInChildren<RectTransform>().Count(r => r.name.StartsWith("AttackWarning")));
        Play.Do("wait 1");
        Assert.Equal(GameManager.GameStatus.stop, gm.curStatus);
        Assert.True(gm.mainUI.rewindView.gameObject.activeSelf);
    }

    [Fact]
    public void ABossPartTakesNoMoreThanItHasAHitOnNoPartGoesToAnIntactOneAndTheBossGetsTheBossCoins()
    {
        Play.Boot();
        SceneSetting.instance.setCurLevel(2, 1);
        gm.gunSetting.equipedGunId = 2;
        Play.Do("scene random", "wait 0.5");
        // Small extra: the boss's list brought into view and the boss set going (its analysis closed).
        var boss = gm.actionSequence._actionList[4].soldierList.GetComponentInChildren<RandomBoss>(true);
        boss.transform.parent.gameObject.SetActive(true);
        boss.transform.parent.position = new Vector3(0, 0, 10);
        boss.trigger(null);
        Play.Do("wait 0.1", "click AnalyseClose");
        Assert.Equal(10, boss.hp);
        int coins = gm.setting.myCoin;
        // The rifle (power 3) on the head (4): 1 left, then 0, not below.
        Play.Do("shoot bossHead", "shoot bossHead");
        Assert.Equal(6, boss.hp);
        Assert.Equal(new[] { 0, 6 }, boss.hitPartList.Select(p => p.hp));
        // A hit on no part (an explosion, the guide's shot) goes to an intact one.
        boss.onHit(3, new RaycastHit());
        Assert.Equal(new[] { 0, 3 }, boss.hitPartList.Select(p => p.hp));
        Assert.False(boss.isDead);
        boss.onHit(3, new RaycastHit());
        Assert.True(boss.isDead);
        // The hard random level's 400 coins: 30% to the boss.
        Assert.Equal(coins + 120, gm.setting.myCoin);
    }
}
