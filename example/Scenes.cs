/*
 * Registers one builder per scene name with SceneManager, and those builders lay out the objects
 * of the menu, the loading screen and three game scenes. Every game scene starts from GameScene,
 * which returns an ActionSequence that moves the camera. Each builder then creates soldier lists
 * as inactive objects and appends Step actions that move the camera to each list's x, save, play a
 * drama or conversation, and end. Soldiers get their own action lists through Act. The scenes
 * reuse the prefab roots that Prefabs caches, so Prefabs must run first, as Host.Boot does before
 * calling Scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PathologicalGames;

/// The scenes, as the editor would have saved them (built when loaded).
public static partial class Host
{
    /// <summary>
    /// These names are the ones the "scene" command and Host.Boot pass to SceneManager.LoadScene.
    /// Host.Boot loads "openning" first.
    /// </summary>
    static void Scenes()
    {
        SceneManager.Register("openning", Openning);
        SceneManager.Register("loading", Loading);
        SceneManager.Register("level", LevelScene);
        SceneManager.Register("gas", GasScene);
        SceneManager.Register("random", RandomScene);
    }

    /// The menu: level pages, coin shop, upgrades, guns, sound, Game Center, the gift box and the
    /// random mode.
    static void Openning()
    {
        // The menu also gets a "game" pool and a main camera, like the game scenes do.
        Add<SpawnPool>("game", null);
        Add<Camera>("Main Camera", null).tag = "MainCamera";
        var root = Rt("Menu", null, 0, 0, 1024, 768);
        var menu = Add<Menu>(root.gameObject);
        // ScrollCorrect listens to the scroll's value changes through its onValueChange method.
        var scroll = Ui<ScrollRect52>("LevelScroll", root, 0, 0, 1024, 400);
        var sc = Add<ScrollCorrect>(scroll.gameObject);
        sc.scroll = scroll;
        scroll.onValueChanged.AddPersistentListener(sc, "onValueChange");
        scroll.content = Rt("LevelContent", scroll.transform, 0, 0, 1024, 400);
        int n = 0;
        var ss = SceneSetting.instance;
        // n counts buttons across all three lists, so each button sits 300 right of the one
        // before. With 3 easy, 2 normal and 2 hard units, the buttons land at x 0, 300, and so on
        // up to 1800.
        foreach (var (lv, list) in new[] { (Level.easy, ss.easyList), (Level.normal, ss.normalList), (Level.hard, ss.hardList) })
            for (int i = 0; i < list.Count; i++, n++)
            {
                // Button names come from the level's enum name and its index in that list, such as
                // easy0 or hard1. These are the names the "click" command finds.
                var b = Btn(lv.ToString() + i, scroll.content, null, null, 300 * n, 0, list[i].title);
                var lb = Add<LevelButton>(b.gameObject);
                lb.level = lv;
                lb.idx = i;
                b.onClick.AddPersistentListener(lb, "onClick");
            }
        // With 7 buttons the width is 1024 + 300*6 = 2824. With none it would come to 724.
        scroll.content.sizeDelta = V2(1024 + 300 * (n - 1), 400);
        menu.scroll = sc;
        menu.coins = Ui<CoinSet>("MenuCoins", root, -400, 330);
        menu.coins.coin = Img("MenuCoinIcon", menu.coins.transform).gameObject;
        menu.coins.coinTxt = Txt("MenuCoinTxt", menu.coins.transform);
        // The coin shop, gun shop and upgrade view are each built hidden here. The button's
        // listener calls show on that new view.
        Btn("ShopBtn", root, CoinShop(root), "show", -400, -330, "Shop");
        Btn("GunsBtn", root, GunShop(root), "show", -250, -330, "Guns");
        Btn("UpgradesBtn", root, UpgradeView(root), "show", -100, -330, "Upgrades");
        Btn("MusicBtn", root, GameManager.instance.audioController, "onClickMusicBtn", 50, -330, "Music");
        Btn("EffectBtn", root, GameManager.instance.audioController, "onClickEffectBtn", 200, -330, "Effect");
        Btn("RankBtn", root, GameCenterManager.instance, "showRankUI", 350, -330, "Rank");
        Btn("AchievementBtn", root, GameCenterManager.instance, "showAchievementUI", 450, -330, "Achievements");
        // The gift box starts hidden. Its Animator has a 1 s clip named jump that names onPlayEnd,
        // and the Gift button calls show on the box.
        menu.box = Off(Ui<BoxView>("GiftBox", root, 0, 0, 300, 300));
        menu.box.openAni = Add<Animator>(menu.box.gameObject);
        menu.box.openAni.AddClip("jump", 1, "onPlayEnd");
        Btn("GiftBtn", root, menu.box, "show", 400, 330, "Gift");
        menu.randomBtn = Btn("RandomBtn", root, menu, "onClickRandom", 400, -250, "Random").gameObject;
        // The menu gets its own copy of the message boxes.
        Boxes(root);
    }

    static UpgradeView UpgradeView(Transform p)
    {
        // The content is 1200 wide inside a 600-wide scroll view, so about half of it is visible
        // at a time.
        var v = Off(Ui<UpgradeView>("Upgrades", p, 0, 0, 1024, 768));
        v.scrollRect = Ui<UnityEngine.UI.ScrollRect>("UpgradeScroll", v.transform, 0, 0, 600, 300);
        v.root = Rt("UpgradeRoot", v.scrollRect.transform, 0, 0, 1200, 300);
        v.scrollRect.content = v.root;
        v.scrollRect.onValueChanged.AddPersistentListener(v, "onValChange");
        v.needToAddMask = v.scrollRect.gameObject;
        v.unitPrefab = _upgradeUnit;
        // The previous and next arrows have no listener of their own; only the view holds them.
        v.before = Btn("UpgradePrev", v.transform, null, null, -350, 0, "<").gameObject;
        v.next = Btn("UpgradeNext", v.transform, null, null, 350, 0, ">").gameObject;
        Btn("UpgradeClose", v.transform, v, "hide", 450, 330, "X");
        return v;
    }

    static void Loading()
    {
        // The loading bar's fill loads ui/LoadingFill through BarOf.
        var root = Rt("LoadingCanvas", null, 0, 0, 1024, 768);
        var lv = Add<LoadingView>(root.gameObject);
        lv.loadingBar = BarOf<Bar>(Rt("LoadingBar", root, 0, -200, 600, 20).gameObject, "Loading", 600);
        lv.bullet = Img("LoadingBullet", root).rectTransform;
    }

    /// What every game scene has: its "game" pool, the camera and the touch input.
    static ActionSequence GameScene()
    {
        // The camera starts at y 1, the same height Step gives every camera move.
        Add<SpawnPool>("game", null);
        var cam = Add<Camera>("Main Camera", null, 0, 1, 0);
        cam.tag = "MainCamera";
        Add<ShakeCamera>(cam.gameObject);
        Add<InputController>("Input", null);
        var seq = Add<ActionSequence>("Sequence", null);
        seq.actionTarget = cam.transform;
        return seq;
    }

    static GameSceneController Controller(string title)
    {
        var c = Add<GameSceneController>("GameController", null);
        // The music is a silent 60 s clip named music/<title>.
        c.bgMusic = Clip("music/" + title, 60);
        c.sceneName = title;
        return c;
    }

    static Action Step(ActionSequence seq, Action.operationType t, float time = 0, float x = 0, Transform list = null)
    {
        // The end point is (x, 1, 0), so every move keeps the camera at height 1 and depth 0. When
        // list is given, it names the soldier list for that step.
        var a = new Action { type = t, duration = time, endVal = V3(x, 1, 0), soldierList = list };
        seq._actionList.Add(a);
        return a;
    }

    /// <summary>
    /// A soldier list is an inactive object at x. Its enemies are created as children.
    /// </summary>
    static Transform List(string name, float x, float z = 0) => Off(Go(name, null, x, 0, z)).transform;

    /// A placed enemy that walks from 1 to the right of x to x, waits, then attacks after `attack` s.
    static Soldier Enemy(string name, Transform list, float x, float y, float attack, float z = 10)
    {
        // The soldier is placed 1 to the right of its post and walks to it over 0.5 s. For
        // example, x -2 starts it at -1. The attack step is added only when attack is above 0, and
        // it carries a warning tip.
        var s = Soldier<Soldier>(name, list, x + 1, y, z);
        Act(s, SoldierAction.operationType.movement, 0.5f, V3(x, y, z));
        if (attack > 0) Act(s, SoldierAction.operationType.attack, attack).atkTip = true;
        return s;
    }

    static SoldierAction Act(Soldier s, SoldierAction.operationType t, float time = 0, Vector3 end = default)
    {
        // initPosition is the soldier's position when the step is added. Enemy creates the soldier
        // at x + 1, so every step recorded for it starts from there.
        var a = new SoldierAction(s.transform) { type = t, duration = time, endVal = end, initPosition = s.transform.localPosition };
        s.GetComponent<SoldierActionSequence>()._actionList.Add(a);
        return a;
    }

    static Guide Guide(GameObject g, Guide.GuideType t, string text)
    {
        // Every guide gets the fixed size 150x250.
        var gd = Add<Guide>(g);
        gd.guideType = t;
        gd.textIdx = text;
        gd.certainSize = V2(150, 250);
        return gd;
    }

    /// A level event: a guide shown when its action starts.
    static Transform Trigger(string name, params (Guide.GuideType, string)[] guides)
    {
        // Each guide becomes a child named after the trigger plus its guide type, such as
        // slowGuideSlow. That child also carries an EventTrigger.
        var t = Go(name).transform;
        foreach (var (type, text) in guides) Add<EventTrigger>(Guide(Go(name + type, t), type, text).gameObject);
        return t;
    }

    static T Breakable<T>(string name, Transform list, float x, float y, int hp) where T : BreakableItem
    {
        // Breakables sit at depth 10, the same default as Enemy. Each one's sprite is item/<name>.
        var a = SpriteAnim(name, list, x, y, 10, "item/" + name);
        Box(a.gameObject, 1, 1);
        var b = Add<T>(a.gameObject);
        b.hp = hp;
        b.ani = a;
        b.initSprite = a.spr.sprite;
        // The shadow is a separate object 0.6 below the item under the same list, and it is hidden
        // when the explosion begins.
        b.hideWhenExplodeBegin = new[] { Go(name + "Shadow", list, x, y - 0.6f, 10) };
        b.eventIdx = 2;
        return b;
    }

    /// The scripted level, a guide level: soldier lists (a guide, a caller, a hostage; a time limit
    /// under fog; breakables), saves, a drama, a conversation, guides, rain and the end.
    static void LevelScene()
    {
        // The camera moves to list1 at x 0, then to 3, to list2 at 6, to 7.5, to 9, and to list3
        // at 12. The saves, drama and conversation fall between these moves.
        var seq = GameScene();
        Controller("level1").isGuideLevel = true;
        var l1 = List("list1", 0);
        // enemyA has no attack of its own from Enemy. The steps below give it a 0.5 s pause that
        // calls enemyB, a 3 s pause, a guide step, and then an attack after 6 s.
        var a = Enemy("enemyA", l1, -2, 1, 0);
        Guide(a.gameObject, global::Guide.GuideType.TapMonster, "text0");
        var b = Enemy("enemyB", l1, 2, 1, 6);
        Act(a, SoldierAction.operationType.pause, 0.5f).callingList = b.transform;
        // The link is made in both directions: a calls b through callingList, and b records a as
        // its caller.
        b.GetComponent<SoldierActionSequence>().calledBy = a.transform;
        Act(a, SoldierAction.operationType.pause, 3);
        Act(a, SoldierAction.operationType.guide);
        Act(a, SoldierAction.operationType.attack, 6).atkTip = true;
        // The hostage stands at depth 12, behind the enemies at 10, and carries SoldierData with
        // isHostage set.
        Add<SoldierData>(Enemy("hostage", l1, 0, 0.5f, 0, 12).gameObject).isHostage = true;
        var l2 = List("list2", 6);
        Enemy("enemyC", l2, -2, 1, 12);
        Enemy("enemyD", l2, 2, 1, 12);
        // list2 has a time limit of 10 s for its 2 enemies, with its own guide shown through the
        // restrict view.
        var gr = Add<GroupRestrict>(l2.gameObject);
        gr.timeLimit = 10;
        gr.mstNum = 2;
        gr.guide = Guide(Go("restrictGuide"), global::Guide.GuideType.GroupRestrict, "text4");
        var l3 = List("list3", 12);
        var e = Enemy("enemyE", l3, -3, 1, 8);
        var info = Add<AnalyseData>(e.gameObject);
        info.analyseTxt = "analyse1";
        Enemy("enemyF", l3, 3, 1, 10);
        // crate2 is created before the barrel so that the barrel's breakList can point to it.
        var crate2 = Breakable<BreakableItem>("crate2", l3, 1.5f, -1.5f, 2);
        Breakable<BreakableItem>("crate", l3, -1.5f, -1.5f, 1);
        Breakable<ExplodeObj>("barrel", l3, 0, -1.5f, 1).breakList = new BreakableItem[] { crate2 };
        Breakable<Robot>("robot", l3, 0, 2.5f, 1).gunType = 2;
        // Rain falls around (12, 3, 10), at list3's x, and it is a scene object rather than part
        // of any list.
        var rain = Add<RainDropController>("rain", null, 12, 3, 10);
        rain.prefab = _rainDrop.gameObject;
        rain.size = V2(0.5f, 1);
        rain.gap = V2(0.3f, 0.6f);
        rain.maxNum = 4;
        rain.range = V3(4, 2, 0);
        var drama = Off(Add<Drama>("drama", null));
        drama.talkTxts = new List<string> { "talk1", "talk2" };
        var talk = Add<DramaTalk>("talk", null);
        talk.talkList = new List<TalkData> { new TalkData { headImgPath = "head/hero", talkTxt = "talk3" }, new TalkData { headImgPath = "head/chief", talkTxt = "talk4" } };
        Step(seq, Action.operationType.movement, 1.5f, 0, l1);
        Step(seq, Action.operationType.save);
        var slow = Step(seq, Action.operationType.movement, 1.5f, 3);
        slow.trigger = Trigger("slowGuide", (global::Guide.GuideType.Slow, "text2"));
        slow.triggerParam = 1;
        Step(seq, Action.operationType.drama).dramaOrCoversition = drama.transform;
        Step(seq, Action.operationType.save);
        // The move to list2 also turns the fog on.
        Step(seq, Action.operationType.movement, 1.5f, 6, l2).isUseFog = true;
        Step(seq, Action.operationType.conversition).dramaOrCoversition = talk.transform;
        Step(seq, Action.operationType.save);
        var load = Step(seq, Action.operationType.movement, 1.5f, 7.5f);
        load.trigger = Trigger("loadGuide", (global::Guide.GuideType.LoadBullet, "text1"));
        load.triggerParam = 1;
        var gun = Step(seq, Action.operationType.movement, 1.5f, 9);
        gun.trigger = Trigger("gunGuide", (global::Guide.GuideType.ChangeGun, "text3"));
        gun.triggerParam = 1;
        Step(seq, Action.operationType.movement, 1.5f, 12, l3);
        Step(seq, Action.operationType.pause, 1);
        Step(seq, Action.operationType.end);
    }

    /// A gas level: fuel drains and supply crates fall beside the sequence.
    static void GasScene()
    {
        // The supply group shares the camera sequence's object. Its crates come from the _supply
        // prefab, and it holds up to 20 gas.
        var seq = GameScene();
        Controller("gas1");
        var sup = Add<SupplyFloatGroup>(seq.gameObject);
        sup.floatItem = _supply;
        sup.gasMax = 20;
        sup.gasSupplyNum = 10;
        sup.extraRate = 0.3f;
        sup.gapMin = 3;
        sup.gapMax = 5;
        sup.fallTime = 6;
        var l1 = List("list1", 0);
        // The three enemies each attack after 40 s.
        Enemy("enemyG", l1, -2, 1, 40);
        Enemy("enemyH", l1, 2, 1, 40);
        var l2 = List("list2", 6);
        Enemy("enemyI", l2, 0, 1, 40);
        Step(seq, Action.operationType.movement, 1.5f, 0, l1);
        Step(seq, Action.operationType.save);
        Step(seq, Action.operationType.movement, 1.5f, 6, l2);
        Step(seq, Action.operationType.pause, 1);
        Step(seq, Action.operationType.end);
    }

    /// A random level: a Normal and an Instant group over random points, then a boss.
    static void RandomScene()
    {
        // This scene uses RandomSceneController in place of the GameSceneController that
        // Controller makes, so it sets the music and name itself.
        var seq = GameScene();
        var c = Add<RandomSceneController>("GameController", null);
        c.bgMusic = Clip("music/random", 60);
        c.sceneName = "random1";
        var enemy = Kind("enemyKind", seq.transform, _enemy, false);
        var look = Kind("lookKind", seq.transform, _look, true);
        // The normal group at x 0 has 3 enemies and 0 at once, all from the enemy kind. The
        // instant group at x 6 has 4 enemies with 1 to 3 at once, and splits them between enemy
        // and look at equal 0.5 rates.
        var normal = Group("normalGroup", 0, RandomGroupType.Normal, 3, 0, 0);
        Share("normalShare", normal, V2(1, 1), enemy);
        var inst = Group("instantGroup", 6, RandomGroupType.Instant, 4, 1, 3);
        Share("enemyShare", inst, V2(0.5f, 0.5f), enemy);
        Share("lookShare", inst, V2(0.5f, 0.5f), look);
        var bl = List("bossList", 12);
        // The boss is built without a body box, since its two hit parts carry their own. Soldier
        // has already made a child named bossHead at y 1, so the hit part named bossHead shares
        // that name. Host.Find separates the two only by a #n suffix.
        var boss = Soldier<RandomBoss>("boss", bl, 0, 1, 10, false);
        boss.isBoss = true;
        // This replaces the head point that Soldier made with bossTop, 2 units up.
        boss.head = Go("bossTop", boss.transform, 0, 2).transform;
        boss.hitPartList = new[] { Part(boss, "bossHead", 1.5f, 4), Part(boss, "bossBody", -0.5f, 6) };
        Act(boss, SoldierAction.operationType.pause, 20);
        Act(boss, SoldierAction.operationType.attack, 10).atkTip = true;
        // The analysis panel for the boss uses a custom 300x400 size, shifted 50 up.
        var info = Add<AnalyseData>("bossInfo", bl);
        info.analyseTxt = "analyse2";
        info.boss = boss;
        info.customSize = true;
        info.size = V3(300, 400, 0);
        info.centerOffset = V3(0, 50, 0);
        Step(seq, Action.operationType.movement, 1.5f, 0, normal);
        Step(seq, Action.operationType.save);
        Step(seq, Action.operationType.movement, 1.5f, 6, inst);
        Step(seq, Action.operationType.save);
        Step(seq, Action.operationType.movement, 1.5f, 12, bl);
        Step(seq, Action.operationType.pause, 1);
        Step(seq, Action.operationType.end);
    }

    static RandomPointSoldierData Kind(string name, Transform p, Transform prefab, bool isData)
    {
        var k = Add<RandomPointSoldierData>(name, p);
        // Every current value starts equal to its basic value: hp 1, attack gap 4 to 6 s, speed
        // 1.5 and idle 0.5 to 1 s.
        k.hp = k.BasicHP = 1;
        k.attackGap = k.basicAttackGap = V2(4, 6);
        k.speed = k.basicSpeed = 1.5f;
        k.idleTime = k.basicIdleTime = V2(0.5f, 1);
        k.isDataType = isData;
        k.solderPrefab = prefab;
        return k;
    }

    /// A random group with four points: born at the ends, walking the middle, attacking at one.
    static Transform Group(string name, float x, RandomGroupType t, int amount, int min, int max)
    {
        // The group object sits at depth 10, and its four points at local x -4.5, -1.5, 1.5 and
        // 4.5, at height 1.
        var l = Go(name, null, x, 0, 10).transform;
        var g = Add<RandomPointGroup>(l.gameObject);
        g.type = t;
        g.basicAmount = amount;
        g.maxShowDelay = 3;
        g.basicShowDelay = 0.5f;
        g.minNumAtSameTime = min;
        g.maxNumAtSameTime = max;
        var p = new RandomPoint[4];
        for (int i = 0; i < 4; i++)
        {
            p[i] = Add<RandomPoint>(name + "Point" + i, l, -4.5f + 3 * i, 1, 0);
            p[i].layer = "Default";
            p[i].orderInLayer = i;
            p[i].xRange = V2(-0.5f, 0.5f);
            // Points 1 and 2 pause, and only point 2 can attack. The paths run 0→1→2, 2 goes back
            // to 1 or on to 3, and 3 returns to 2.
            p[i].isPause = i == 1 || i == 2;
        }
        p[2].isAttackable = true;
        p[0].nextPoints = new[] { p[1] };
        p[1].nextPoints = new[] { p[2] };
        p[2].nextPoints = new[] { p[1], p[3] };
        p[3].nextPoints = new[] { p[2] };
        return l;
    }

    static void Share(string name, Transform group, Vector2 rate, RandomPointSoldierData kind)
    {
        var s = Add<RandomSoldierActionData>(name, group);
        s.rate = rate;
        // Inactive points are included, and they come back in creation order. That makes pts[0]
        // and pts[3] the two end points, which become the birth points.
        var pts = group.GetComponentsInChildren<RandomPoint>(true);
        s.bornPoint = new[] { pts[0], pts[3] };
        s.soldierData = kind;
    }
}
