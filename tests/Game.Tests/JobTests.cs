using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test per job of JOBS.md, each played through the host's scenes and commands. This file: the
/// scripted level (`scene level`) and the shared helpers.
/// </summary>
public partial class JobTests
{
    static GameManager G => GameManager.instance;

    /// The scripted level, phase by phase, as example/session.txt plays it.
    static readonly string[][] Phases = {
        new[] { "scene level" },
        // list1: the guide masks all but enemyA (its tap shoots him), then enemyB; the slow guide shows
        new[] { "wait 5", "click HotZone", "wait 0.5", "shoot enemyB", "wait 2" },
        // the slow guide, then its cancel guide
        new[] { "click HotZone", "wait 1.5", "click HotZone" },
        // the drama, then list2 under fog with a time limit (its guide closes itself)
        new[] { "wait 8", "shoot enemyC", "shoot enemyD" },
        // the conversation, the load guide (its tap reloads), the change-gun guide, then list3: enemyE's analysis shows
        new[] { "wait 1", "click TalkNext", "click TalkNext", "wait 2.5", "click HotZone", "wait 1.6", "click HotZone", "wait 2" },
        // and is closed
        new[] { "click AnalyseClose" },
    };

    static string Level(int to, int from = 0) => string.Concat(Phases.Skip(from).Take(to - from).Select(p => Play.Do(p)));
    static string Txt(string name) => Host.Find(name)?.GetComponent<Text>().text;
    static bool Shown(string name) => Host.Find(name) != null;
    static T Get<T>(string name) where T : Component => Host.Find(name, true).GetComponent<T>();
    static int Bullets => G.gunData[G.curGunSetting.id].bulletNum;
    static float CamX => Camera.main.transform.position.x;
    static string Pref(string key) => Play.Do("prefs").Split('\n').FirstOrDefault(l => l.StartsWith(key + " = "))?.Substring(key.Length + 3).Trim();

    /// Kills list3's soldiers (reloading first) and lets the level end.
    static void FinishLevel() => Play.Do("click LoadBtn", "wait 2", "shoot enemyE", "shoot enemyF", "wait 3");

    static void WaitScene(string name)
    {
        for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != name; i++) Play.Do("wait 0.1");
    }

    [Fact]
    public void Job01_ScriptedLevelToSuccess()
    {
        Play.Boot();
        Play.Do("click easy0");
        WaitScene("level");
        // the title types in: "text7" and the level index, then the scene's title
        Play.Do("wait 1.2");
        Assert.Equal("LEVEL 0", Txt("Title"));
        Play.Do("wait 1.2");
        Assert.Equal("The Warehouse", Txt("Title2"));
        Play.Do("wait 2.6", "click HotZone", "wait 2");
        // enemyB still stands: list1 holds the sequence (the hostage does not count)
        Assert.Equal(1, G.actionSequence.actionIdx);
        Assert.Equal(0, CamX, 2);
        Play.Do("shoot enemyB", "wait 2");
        Assert.True(G.actionSequence.actionIdx > 1);
        // the HUD: ammo, combo, score
        Assert.Equal("<size=30>4</size>", Txt("BulletNum"));
        Assert.Equal("X2", Txt("ComboTxt"));
        Assert.NotEqual("0", Txt("ScoreTxt"));
        Level(6, 2);
        // a killed soldier's coins fly to the coin counter
        var e = Get<Soldier>("enemyE");
        int counter = int.Parse(Txt("CoinsTxt"));
        Play.Do("click LoadBtn", "wait 2", "shoot enemyE", "wait 3.5");
        Assert.True(e.coin > 0);
        Assert.Equal((counter + e.coin).ToString(), Txt("CoinsTxt"));
        Play.Do("shoot enemyF", "wait 3");
        // the end: results against the stored bests, all the level's coins kept, the next level opened
        Assert.Equal(12, CamX, 2);
        Assert.True(Shown("SuccessView"));
        Assert.Equal(G.gameTimeSinceSetStart.ToString("0.0"), Txt("SuccessTime"));
        Assert.Equal("6", Txt("SuccessCombo"));
        Assert.Equal("0", Txt("BestScore"));
        Assert.Equal(Txt("SuccessScore"), Pref("bestScorelevel"));
        Assert.Equal("100", Pref("myCoin"));
        Assert.Equal("1", Pref("lastEasyLevel"));
        Play.Do("click SuccessNext");
        Assert.Equal("gas", AppLoaderModule.instance.sceneToLoad);
        Assert.Same(SceneSetting.instance.easyList[1], SceneSetting.instance.curSceneSetting); // paid from its own split
    }

    [Fact]
    public void Job03_WeaponsInPlay()
    {
        Play.Boot();
        G.gunSetting.setGunBought(1);
        G.gunSetting.equipedGunId = 1;
        Level(6);
        // the machine gun (effectPhase 1) fires every effectGap while the touch is held
        Assert.Equal(1, G.curGunSetting.id);
        int mg = Bullets, remain = G.gunData[1].bulletRemain;
        Assert.Equal("<size=30>" + mg + "</size><color=#ffffff88>/" + remain + "</color>", Txt("BulletNum"));
        Play.Do("hold 5 760 1");
        Assert.InRange(mg - Bullets, 6, 8);
        mg = Bullets;
        // the change button swaps to the pistol, which has its own clip
        Play.Do("click ChangeBtn", "wait 1.6");
        Assert.Equal(0, G.curGunSetting.id);
        Assert.Equal(6, Bullets);
        for (int i = 0; i < 7; i++) Play.Do("tap 5 760"); // at the empty sky
        Assert.Equal(0, Bullets);
        // an empty clip dims the icons, blinks the warning and does not fire
        Assert.True(Shown("BulletWarning"));
        Assert.All(G.mainUI.bulletSet.bulletsImg, i => Assert.True(i.color.a < 1));
        // and back: the machine gun kept its ammo; the load button reloads it from the reserve
        Play.Do("click ChangeBtn", "wait 1.6");
        Assert.Equal(mg, Bullets);
        Play.Do("click LoadBtn");
        Assert.False(Get<Button>("LoadBtn").interactable);
        Assert.Equal(1 / 1.5f, G.mainUI.loadAni.speed, 3);
        Play.Do("wait 1.6");
        Assert.Equal(30, Bullets);
        Assert.Equal(remain - (30 - mg), G.gunData[1].bulletRemain);
        // bullet time: time slows and the bar drains until a second press
        Play.Do("click SlowBtn", "wait 1");
        Assert.Equal(0.3f, Time.timeScale, 3);
        Assert.True(G.mainUI.slowTimeImg.fillAmount < 1);
        Play.Do("click SlowBtn");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job04_DeathAndRewind()
    {
        Play.Boot();
        Level(4);
        int atSave = Bullets;
        Level(6, 4);
        var crate = Get<BreakableItem>("crate");
        var e = Get<Soldier>("enemyE");
        Play.Do("shoot crate", "click LoadBtn", "wait 9");
        Assert.Equal(0, crate.hp);
        // enemyE's attack was not stopped: broken screen, RewindView with its countdown
        Assert.Equal(GameManager.GameStatus.stop, G.curStatus);
        Assert.True(Shown("Broken"));
        Assert.Equal("Rewind?", Txt("RewindTitle"));
        Assert.Equal("100", Txt("RewindCost"));
        Play.Do("wait 2");
        int count = int.Parse(Txt("RewindCount"));
        Play.Do("wait 1");
        Assert.Equal((count - 1).ToString(), Txt("RewindCount"));
        // paying coins rewinds to the last save: the crate stands, the ammo is as it was, play resumes
        int coins = G.setting.onGetCoin(300);
        Play.Do("click RewindUseCoin", "wait 7");
        Assert.Equal(coins - 100, G.setting.myCoin);
        Assert.Equal(GameManager.GameStatus.playing, G.curStatus);
        Assert.Equal(atSave, Bullets);
        Assert.True(Shown("GuideMask")); // the change-gun guide of the action after the save
        Play.Do("click HotZone", "wait 2");
        Assert.Equal(1, crate.hp);
        Assert.True(crate.GetComponent<Collider>().enabled);
        Assert.False(e.isDead);
        // a second death costs twice as much; the coin button does nothing while the view slides in
        for (int i = 0; i < 100 && !Shown("RewindView"); i++) Play.Do("wait 0.1");
        Play.Do("click RewindCoin", "click CoinShopClose", "wait 4.5");
        Assert.False(Shown("FailView"));
        Assert.Equal("200", Txt("RewindCost"));
        // a watched video rewinds as well
        Play.Do("click RewindVideo", "wait 1.2", "click RewindPlay", "wait 7");
        Assert.Equal(GameManager.GameStatus.playing, G.curStatus);
        Assert.Equal(coins - 100, G.setting.myCoin);
        // a third death, left to count down: the FailView and its buttons
        Play.Do("click HotZone", "wait 2", "wait 9");
        Assert.False(Shown("RewindVideo"));
        Play.Do("wait 10");
        Assert.True(Shown("FailView"));
        Play.Do("click FailWeapon");
        Assert.True(Shown("GunShop"));
        Play.Do("click GunShopClose", "click FailCoin");
        Assert.True(Shown("CoinShop"));
        Play.Do("click CoinShopClose", "click FailRetry");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Assert.Equal("level", AppLoaderModule.instance.sceneToLoad);
    }

    [Fact]
    public void ARewindGoesBackPastAConversationToTheSaveBeforeIt()
    {
        Play.Boot();
        Level(1);
        // the level without the save after its conversation
        Assert.Equal(Action.operationType.save, G.actionSequence._actionList[7].type);
        G.actionSequence._actionList.RemoveAt(7);
        Level(6, 1);
        Play.Do("shoot crate", "click LoadBtn", "wait 9");
        Assert.Equal(GameManager.GameStatus.stop, G.curStatus);
        G.setting.onGetCoin(300);
        Play.Do("wait 2", "click RewindUseCoin", "wait 7");
        // back past the conversation to the save after the drama: play goes on to list2, which stands again
        Assert.Equal(GameManager.GameStatus.playing, G.curStatus);
        Assert.Equal("list2", G.curSoldierList.name);
        Assert.False(Get<Soldier>("enemyC").isDead);
    }

    [Fact]
    public void Job05_DramaAndConversation()
    {
        Play.Boot();
        Level(3);
        Play.Do("wait 1.5");
        Assert.Equal(GameManager.GameStatus.drama, G.curStatus);
        Assert.Equal("They are holding the hostage inside.", Txt("DramaTxt"));
        Assert.False(Shown("PauseBtn"));
        Play.Do("wait 1.5");
        Assert.Equal("Copy. Going in.", Txt("DramaTxt"));
        Play.Do("wait 1.5");
        Assert.Equal(GameManager.GameStatus.playing, G.curStatus);
        Assert.True(Shown("PauseBtn"));
        Assert.NotNull(G.curSoldierList.Find("enemyC"));
        // the conversation: head and text per line, next and skip
        Play.Do("wait 3.5", "shoot enemyC", "shoot enemyD", "wait 1");
        Assert.Equal(GameManager.GameStatus.drama, G.curStatus);
        Assert.False(Shown("BulletSet"));
        Assert.Equal("Watch out for the barrels.", Txt("TalkTxt"));
        Assert.Equal("hero", Get<SpriteRenderer>("TalkHead").sprite.name);
        Play.Do("click TalkNext");
        Assert.Equal("Clear. Move on.", Txt("TalkTxt"));
        Assert.Equal("chief", Get<SpriteRenderer>("TalkHead").sprite.name);
        Play.Do("click TalkSkip", "wait 2");
        Assert.False(Shown("Conversition"));
        Assert.Equal(GameManager.GameStatus.playing, G.curStatus);
        Assert.True(Shown("BulletSet"));
        Assert.True(Shown("GuideMask")); // the next action's guide: play went on
    }

    [Fact]
    public void Job06_Guides()
    {
        Play.Boot();
        Level(1);
        var a = Get<Soldier>("enemyA");
        Play.Do("wait 5");
        // a soldier's guide: all masked but enemyA; a tap on the hot zone shoots him and resumes play
        Assert.Equal("Tap the enemy to shoot him.", Txt("GuideTxt"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GuideMask.toUI(a.transform.position), Get<RectTransform>("HotZone").anchoredPosition);
        Play.Do("click HotZone");
        Assert.True(a.isDead);
        Assert.False(Shown("GuideMask"));
        Assert.Equal(1f, Time.timeScale);
        // the slow guide: its tap starts bullet time, then the cancel guide ends it
        Play.Do("wait 0.5", "shoot enemyB");
        Assert.Equal("Tap here for bullet time.", Txt("GuideTxt"));
        Assert.Equal(Get<RectTransform>("SlowBtn").anchoredPosition, Get<RectTransform>("HotZone").anchoredPosition);
        Play.Do("click HotZone");
        Assert.Equal(0.3f, Time.timeScale, 3);
        Play.Do("wait 1.5");
        Assert.Equal("Tap again to end bullet time.", Txt("GuideTxt"));
        Play.Do("click HotZone");
        Assert.Equal(1f, Time.timeScale);
        // the group restriction guide closes itself after three seconds
        Play.Do("wait 5");
        Assert.Equal("Kill them all before the time runs out!", Txt("GuideTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("wait 3");
        Assert.False(Shown("GuideMask"));
        Assert.Equal(1f, Time.timeScale);
        // the load guide: its tap reloads and resumes; then the change-gun guide shows and resumes
        Play.Do("shoot enemyC", "shoot enemyD", "wait 1", "click TalkSkip", "wait 2");
        Assert.Equal("Tap here to reload.", Txt("GuideTxt"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, Bullets);
        Play.Do("click HotZone", "wait 1.6");
        Assert.Equal(6, Bullets);
        Assert.Equal("Tap here to change your gun.", Txt("GuideTxt"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click HotZone");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job07_Breakables()
    {
        Play.Boot();
        Level(6);
        var crate = Get<BreakableItem>("crate");
        var crate2 = Get<BreakableItem>("crate2");
        var e = Get<Soldier>("enemyE");
        var f = Get<Soldier>("enemyF");
        Play.Do("wait 1.5", "shoot crate");
        Assert.Equal(0, crate.hp);
        Assert.False(crate.GetComponent<Collider>().enabled);
        Play.Do("wait 1");
        Assert.Null(crate.GetComponent<SpriteRenderer>().sprite);
        // the robot hands its gun over
        Play.Do("shoot robot", "wait 1");
        Assert.Equal(2, G.curGunSetting.id);
        Assert.Equal(10, Bullets);
        // the barrel's explosion hurts the soldiers, breaks crate2 and shakes the camera
        var shake = Camera.main.GetComponent<ShakeCamera>();
        Vector3 rest = Camera.main.transform.position;
        Play.Do("shoot barrel", "wait 0.2");
        Assert.True(e.isDead && f.isDead);
        Assert.True(crate2.hp <= 0);
        Assert.NotEqual(shake.initPosition, Camera.main.transform.position);
        // within ShakeDelta of where it stood; a second shake meanwhile keeps that rest
        Assert.InRange(CamX, rest.x - shake.ShakeDelta, rest.x + shake.ShakeDelta);
        shake.startShaking(0.5f);
        Assert.Equal(rest, shake.initPosition);
    }

    [Fact]
    public void Job09_BattleFog()
    {
        Play.Boot();
        Level(3);
        Play.Do("wait 8");
        // list2's action has fog: shown, with a hole (the full sprite 15) at each soldier
        var fog = Get<BattleFog>("BattleFog");
        foreach (var name in new[] { "enemyC", "enemyD" })
        {
            Vector3 v = Camera.main.WorldToViewportPoint(Host.Find(name).transform.position);
            Assert.Equal(15, fog.cellCount[Mathf.RoundToInt(v.x * common.UIModule.instance.actualWidth / fog.unitSize), Mathf.RoundToInt(v.y * common.UIModule.instance.actualHeight / fog.unitSize)]);
        }
        Assert.Contains(0, fog.cellCount.Cast<int>());
        // the next action (the conversation) has none
        Play.Do("shoot enemyC", "shoot enemyD");
        Assert.False(Shown("BattleFog"));
    }

    [Fact]
    public void Job16_GroupRestriction()
    {
        Play.Boot();
        Level(3);
        Play.Do("wait 8");
        Assert.Equal("0/2", Txt("RestrictKills"));
        Assert.InRange(float.Parse(Txt("RestrictTime"), System.Globalization.CultureInfo.InvariantCulture), 5, 9.9f);
        Play.Do("shoot enemyC");
        Assert.Equal("1/2", Txt("RestrictKills"));
        Play.Do("shoot enemyD");
        Assert.False(Shown("GroupRestrict"));
        Assert.Equal(GameManager.GameStatus.drama, G.curStatus);
        // out of time: the player dies
        Play.Boot();
        Level(3);
        Play.Do("wait 8", "wait 10");
        Assert.Equal("0.0", Txt("RestrictTime"));
        Assert.Equal(GameManager.GameStatus.stop, G.curStatus);
        Assert.True(Shown("RewindView"));
    }

    [Fact]
    public void Job18_PauseAndResume()
    {
        Play.Boot();
        Level(3);
        // the camera is on its way to the drama
        Play.Do("click PauseBtn");
        Assert.True(Shown("PauseView"));
        Assert.Equal(0f, Time.timeScale);
        float x = CamX;
        Play.Do("wait 1");
        Assert.Equal(x, CamX);
        Play.Do("click PauseResume");
        Assert.False(Shown("PauseView"));
        Assert.True(Shown("PauseBtn"));
        Assert.Equal(1f, Time.timeScale);
        Play.Do("wait 0.3");
        Assert.True(CamX > x);
        // the sequence goes on to the drama, then list2
        Play.Do("wait 1.5");
        Assert.Equal("They are holding the hostage inside.", Txt("DramaTxt"));
        Play.Do("wait 6.5", "shoot enemyC", "shoot enemyD");
        Assert.True(Shown("Conversition"));
    }

    [Fact]
    public void Job21_Rain()
    {
        Play.Boot();
        Level(1);
        var rain = Get<RainDropController>("rain");
        // a cap the drops would pass: one lives 0.4 s, longer than the gap
        rain.maxNum = 1;
        rain.gap = new Vector2(0.1f, 0.3f);
        var seen = new System.Collections.Generic.HashSet<Vector3>();
        for (int i = 0; i < 35; i++)
        {
            Play.Do("wait 0.1");
            var drops = rain.GetComponentsInChildren<SpriteAnimation>().Select(d => d.transform.localPosition).ToList();
            Assert.True(drops.Count <= 1);
            foreach (var p in drops)
            {
                Assert.True(Mathf.Abs(p.x) <= 4 && Mathf.Abs(p.y) <= 2 && p.z == 0);
                seen.Add(p);
            }
        }
        Assert.True(seen.Count >= 3);
    }
}
