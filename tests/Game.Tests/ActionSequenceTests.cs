using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// ActionSequence's random groups on the host's random level.
public class ActionSequenceTests
{
    static GameManager gm => GameManager.instance;

    static Soldier[] Alive(Transform list) =>
        list.GetComponentsInChildren<Soldier>().Where(s => !s.isDead).ToArray();

    /// Kills one shown soldier of the current list (a shot of 9 on it), checking first that it has
    /// the configured hp: 3 for a data-type soldier (on the look kind), 1 for the enemy prefab.
    static Soldier KillOne()
    {
        var s = gm.curSoldiers.FirstOrDefault(x => x.gameObject.activeInHierarchy && !x.isDead && x.GetComponent<Collider>().enabled);
        if (s == null) return null;
        Assert.Equal(s.datas != null ? 3 : 1, s.hp);
        s.onHit(9, new RaycastHit());
        return s;
    }

    /// Gives a soldier's plan steps that no path writes (a 99 s pause), as an earlier life may leave.
    static void AddStaleSteps(Soldier s)
    {
        var plan = s.GetComponent<SoldierActionSequence>()._actionList;
        for (int i = 0; i < 40; i++) plan.Add(new SoldierAction(s.transform) { type = SoldierAction.operationType.pause, duration = 99 });
    }

    static bool HasStaleSteps(Transform list) =>
        list.GetComponentsInChildren<Soldier>().Any(s => s.GetComponent<SoldierActionSequence>()._actionList.Any(a => a.type == SoldierAction.operationType.pause && a.duration == 99));

    static void AddShare(Transform group, string name, float rate, RandomPoint[] born, RandomPointSoldierData kind)
    {
        var s = new GameObject(name).AddComponent<RandomSoldierActionData>();
        s.transform.SetParent(group, false);
        s.rate = new Vector2(rate, rate);
        s.bornPoint = born;
        s.soldierData = kind;
    }

    [Fact]
    public void NormalGroupSpawnsItsAmountCappedByMaxNumAndInstantGroupKeepsMinToMaxMinusOneAliveUntilItsQuotasAreSpent()
    {
        Play.Boot();
        Play.Do("seed 6");
        // The level as loaded, before it starts: the look kind gets 3 hp; the normal group's share
        // is capped at 2 of its 3, and a second share (of the look kind) takes the rest.
        SceneManager.LoadScene("random");
        var look = Host.Find("lookKind").GetComponent<RandomPointSoldierData>();
        look.hp = look.BasicHP = 3;
        Transform normal = Host.Find("normalGroup").transform, inst = Host.Find("instantGroup").transform;
        var share = normal.GetComponentInChildren<RandomSoldierActionData>();
        share.maxNum = 2;
        AddShare(normal, "restShare", 0, share.bornPoint, look);
        Play.Do("wait 0.1");
        var spawned = normal.GetComponentsInChildren<Soldier>();
        Assert.Equal(2, spawned.Count(s => s.datas == null));
        Assert.Equal(1, spawned.Count(s => s.datas != null));
        for (int i = 0; i < 60 && gm.curSoldierList == normal; i++)
            if (KillOne() == null) Play.Do("wait 0.2");
        // The instant group (min 1, max 3; 4 x 0.5 of each kind): 1 or 2 alive at a time, 4 in all.
        Assert.Equal(inst, gm.curSoldierList);
        int kills = 0, looks = 0;
        for (int i = 0; i < 80 && gm.curSoldierList == inst && gm.actionSequence.actionIdx == 3; i++)
        {
            if (kills < 4) Assert.InRange(Alive(inst).Length, 1, 2);
            var s = KillOne();
            if (s == null) Play.Do("wait 0.2");
            else { kills++; if (s.datas != null) looks++; }
        }
        Assert.Equal(4, kills);
        Assert.Equal(2, looks);
        Assert.Empty(Alive(inst));
        Assert.Equal(GameManager.GameStatus.playing, gm.curStatus);
        Assert.Equal(5, gm.actionSequence.actionIdx);
    }

    [Fact]
    public void RoundedSharesStopAtTheAmountAndAReusedSoldierKeepsNoStepOfItsLastLife()
    {
        Play.Boot();
        Play.Do("seed 6");
        SceneManager.LoadScene("random");
        Transform normal = Host.Find("normalGroup").transform, inst = Host.Find("instantGroup").transform;
        // The normal group (3): shares of 0.5 and 0.5 round to 2 and 2; the last share takes the rest.
        var share = normal.GetComponentInChildren<RandomSoldierActionData>();
        share.rate = new Vector2(0.5f, 0.5f);
        AddShare(normal, "halfShare", 0.5f, share.bornPoint, share.soldierData);
        AddShare(normal, "restShare", 0, share.bornPoint, share.soldierData);
        var look = Host.Find("lookKind").GetComponent<RandomPointSoldierData>();
        look.hp = look.BasicHP = 3;
        // An enemy back in the pool with a longer plan than any path.
        var old = gm.gamePool.Spawn(share.soldierData.solderPrefab).GetComponent<Soldier>();
        AddStaleSteps(old);
        gm.gamePool.Despawn(old.transform);
        Assert.DoesNotContain("Exception", Play.Do("wait 0.1"));
        Assert.Equal(normal, gm.curSoldierList);
        var spawned = normal.GetComponentsInChildren<Soldier>();
        Assert.Equal(3, spawned.Length);
        Assert.Contains(old, spawned);
        Assert.False(HasStaleSteps(normal));
        // A prefab without SoldierData gets one, and the soldier keeps it.
        Assert.All(spawned, s => Assert.Same(s.GetComponent<SoldierData>(), s.roleData));
        // They go back to the pool with stale steps, and the instant group reuses them.
        foreach (var s in spawned) AddStaleSteps(s);
        for (int i = 0; i < 60 && gm.curSoldierList == normal; i++)
            if (KillOne() == null) Play.Do("wait 0.2");
        Assert.Equal(inst, gm.curSoldierList);
        Assert.Contains(Alive(inst), spawned.Contains);
        for (int i = 0; i < 80 && gm.curSoldierList == inst && gm.actionSequence.actionIdx == 3; i++)
        {
            Assert.False(HasStaleSteps(inst));
            if (KillOne() == null) Play.Do("wait 0.2");
        }
        Assert.NotEqual(inst, gm.curSoldierList);
    }
}
