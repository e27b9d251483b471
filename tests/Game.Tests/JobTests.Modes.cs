using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The random mode with its boss (`scene random`) and the gas supply level (`scene gas`).
public partial class JobTests
{
    /// Shoots the named object, reloading first when the clip is empty.
    static void Kill(string name)
    {
        if (Bullets == 0) Play.Do("click LoadBtn", "wait 1.6");
        Play.Do("shoot " + name);
    }

    /// The soldiers of a random group still out (pooled clones: enemy001, body002...).
    static Soldier[] Alive(string group) => Host.Find(group).GetComponentsInChildren<Soldier>().Where(s => !s.isDead).ToArray();

    /// Plays the random scene to its boss: the Normal group's soldiers, then the Instant group's.
    /// Returns the most Instant soldiers seen out at once and how many were killed.
    static (int max, int kills) RandomToBoss()
    {
        Play.Do("seed 1", "scene random", "wait 5");
        foreach (var s in Alive("normalGroup")) Kill(s.name);
        Play.Do("wait 2");
        int max = 0, kills = 0;
        for (int i = 0; i < 30 && G.curSoldierList.name == "instantGroup"; i++)
        {
            var alive = Alive("instantGroup");
            max = Mathf.Max(max, alive.Length);
            var s = alive.FirstOrDefault(a => a.GetComponent<Collider>().enabled);
            if (s != null) { Kill(s.name); kills++; }
            else Play.Do("wait 0.3");
        }
        return (max, kills);
    }

    [Fact]
    public void Job02_RandomLevel()
    {
        Play.Boot();
        Play.Do("seed 1", "scene random", "wait 1.2");
        Assert.Equal("LEVEL 1", Txt("Title"));
        // the Normal group spawned its three at the born points (x -4.5 or 4.5) with planned paths
        var normal = Alive("normalGroup");
        Assert.Equal(3, normal.Length);
        foreach (var s in normal)
        {
            var plan = s.GetComponent<SoldierActionSequence>()._actionList;
            Assert.Equal(4.5f, Mathf.Abs(plan[0].endVal.x));
            Assert.True(plan.Count(a => a.type == SoldierAction.operationType.movement) >= 4);
        }
        // the Instant group keeps one or two out and refills until its quotas (2 + 2) are spent
        Play.Boot();
        var (max, kills) = RandomToBoss();
        Assert.Equal(2, max);
        Assert.Equal(4, kills);
        Assert.Equal("bossList", G.curSoldierList.name);
        // the boss killed, success goes on to another random scene keeping the score
        Play.Do("click AnalyseClose");
        for (int i = 0; i < 10; i++) Kill("bossBody");
        for (int i = 0; i < 4; i++) Kill("bossHead");
        Play.Do("wait 3");
        string score = Txt("SuccessScore");
        Play.Do("click SuccessNext");
        WaitScene("random");
        Play.Do("wait 1.2");
        Assert.Equal("LEVEL 2", Txt("Title"));
        Assert.Equal(score, Txt("ScoreTxt"));
    }

    [Fact]
    public void Job08_GasSupply()
    {
        Play.Boot();
        Play.Do("seed 1", "scene gas", "wait 1");
        var gas = G.mainUI.gasBar;
        Assert.Equal(19, gas.val, 1);
        // the first crate's guide, then the gas bar's guide
        for (int i = 0; i < 20 && !Shown("GuideMask"); i++) Play.Do("wait 0.5");
        Assert.Equal("Shoot the crate to get fuel.", Txt("GuideTxt"));
        var crate = Get<SupplyFloatItem>("supply"); // shown under the guide
        Play.Do("click HotZone");
        Assert.Equal(20, gas.val, 1);
        Assert.Equal("This is your fuel. When it runs out, you die.", Txt("GuideTxt"));
        Play.Do("click HotZone");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1", Pref("guideSupply"));
        Play.Do("wait 1");
        Assert.False(crate.gameObject.activeSelf); // despawned after its flash
        // more crates fall; a shot one refills the fuel
        Play.Do("wait 5");
        for (int i = 0; i < 20 && Host.Find("supply", true) == null; i++) Play.Do("wait 0.5");
        float before = gas.val;
        Play.Do("shoot supply");
        Assert.InRange(gas.val, Mathf.Min(20, before + 10) - 0.2f, 20);
        // fuel at zero kills the player
        Play.Do("wait 21");
        Assert.True(gas.val <= 0);
        Assert.Equal(GameManager.GameStatus.stop, G.curStatus);
        Assert.True(Shown("RewindView"));
    }

    [Fact]
    public void Job19_BossAndAnalysis()
    {
        Play.Boot();
        RandomToBoss();
        // the boss's AnalyseData shows the AnalyseView, game paused, when it first appears
        Assert.Equal("Boss: hit his parts to break his armour.", Txt("AnalyseTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click AnalyseClose");
        Assert.Equal(1f, Time.timeScale);
        // the BossBar shows its hp; shots hurt the part hit, a broken part takes no more
        Assert.Equal("10", Txt("BossHpTxt"));
        var boss = Get<RandomBoss>("boss");
        for (int i = 0; i < 2; i++) Kill("bossHead");
        Play.Do("wait 0.5");
        Assert.Equal("8", Txt("BossHpTxt"));
        for (int i = 0; i < 4; i++) Kill("bossHead");
        Assert.Equal(new[] { 0, 6 }, boss.hitPartList.Select(p => p.hp));
        for (int i = 0; i < 6; i++) Kill("bossBody");
        Assert.True(boss.isDead);
        Assert.False(Shown("BossBar"));
        // a soldier's own AnalyseData (the level's enemyE) does the same
        Play.Boot();
        Level(5);
        Assert.Equal("Sniper: shoot him before he aims.", Txt("AnalyseTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click AnalyseClose");
        Assert.False(Shown("AnalyseView"));
        Assert.Equal(1f, Time.timeScale);
    }
}
