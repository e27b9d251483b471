/*
 * Builds, inside the Player.Build calls that Host.Boot makes, the registered prefab roots and then
 * the one GameRoot object that carries the game's settings. Prefabs has to run first. It caches
 * several roots in static fields, and BootObjects, the canvas's gun shop and the scene builders
 * all read those fields; Gun, for one, indexes _gunAni by the gun's id. Each prefab root is built
 * in the scene and then handed to Prefab, which registers it under a Resources path. Small
 * builders give each component the children and references the inspector would hold, and
 * CanvasPrefab assembles the HUD and all its views from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// The boot objects and the registered prefabs, with the values the inspector would hold.
public static partial class Host
{
    /// <summary>
    /// Prefab roots kept for later builders. BootObjects reads _enemy, _body and _audio. GasScene
    /// reads _supply, LevelScene reads _rainDrop, and RandomScene reads _enemy and _look. They are
    /// null until Prefabs has run.
    /// </summary>
    static Transform _enemy, _body, _look, _supply, _audio, _rainDrop;
    /// <summary>
    /// _gunEntry is read by GunShop, including the GunShop call inside CanvasPrefab. _upgradeUnit
    /// is read by UpgradeView when the menu scene is built.
    /// </summary>
    static RectTransform _gunEntry, _upgradeUnit;
    /// <summary>
    /// Indexed by gun id in Gun(). It holds three entries, GunLoad0 to GunLoad2, so a gun id above
    /// 2 would fall outside the array.
    /// </summary>
    static GameObject[] _gunAni;

    /// <summary>
    /// The order is significant. _gunEntry is built before the Canvas prefab because CanvasPrefab
    /// calls GunShop, which copies _gunEntry into the view's entryPrefab.
    /// </summary>
    static void Prefabs()
    {
        // The coin group is a 100x100 UI object with a CanvasGroup. It holds three coin images,
        // each animated over the four frames ui/coin_0 to ui/coin_3.
        var coins = Ui<CoinGroup>("CoinGroup", null, 0, 0, 100, 100);
        coins.cg = Add<CanvasGroup>(coins.gameObject);
        coins.coins = Enumerable.Range(0, 3).Select(i => (RectTransform)Anim("Coin" + i, coins.transform, "ui/coin").transform).ToArray();
        Prefab("Prefab/CoinGroup", coins.gameObject);
        _audio = Prefab("Prefab/Audio", Add<AudioSource>("Audio", null).transform);
        // Enemy and SoldierBody have the same structure, built by Soldier. They differ only in
        // name, which selects the sprites soldier/enemy and soldier/body. BootObjects later hands
        // them out as soldierBasic and solderNoShadow.
        _enemy = Prefab("Prefab/Enemy", Soldier<Soldier>("enemy", null, 0, 0).transform);
        _body = Prefab("Prefab/SoldierBody", Soldier<Soldier>("body", null, 0, 0).transform);
        // The look prefab has a sprite and SoldierData but no collider or action list. RandomScene
        // uses it as the prefab for its data-type kind.
        _look = Prefab("Prefab/Look", Add<SpriteRenderer>("look", null).transform);
        Add<SoldierData>(_look.gameObject);
        _look.GetComponent<SpriteRenderer>().sprite = Spr("soldier/look");
        // Each GunLoadN root is registered as Prefab/GunLoadN, and the result is stored at index
        // N, so _gunAni[i] matches gun id i.
        _gunAni = Enumerable.Range(0, 3).Select(i => Prefab("Prefab/GunLoad" + i, GunLoad("GunLoad" + i))).ToArray();
        _rainDrop = Prefab("Prefab/RainDrop", SpriteAnim("drop", null, 0, 0, 0, "fx/drop").transform);
        // The supply crate is an animated sprite whose SupplyFloatItem points item, tf and go all
        // at the same transform. Nothing is hidden when it explodes, since hideWhenExplodeBegin is
        // empty. It has a 4x4 collider and an umbrella point 3 units above its centre.
        var supply = SpriteAnim("supply", null, 0, 0, 0, "item/supply");
        var s = Add<SupplyFloatItem>(supply.gameObject);
        s.ani = supply;
        s.hideWhenExplodeBegin = new GameObject[0];
        // This copies the sprite that SpriteAnim loaded from item/supply. It is the crate's first
        // look, not a frame from the animation list.
        s.initSprite = supply.spr.sprite;
        s.itemSpr = supply.spr;
        s.col = Box(supply.gameObject, 4, 4);
        s.umbralla = Go("umbrella", supply.transform, 0, 3).transform;
        s.item = s.tf = s.go = supply.transform;
        _supply = Prefab("Prefab/Supply", supply.transform);
        // The gun entry is a 600x80 row. Its three texts sit at the row's origin, and its button
        // is at x 200 with no listener, because target and method are null.
        _gunEntry = Rt("GunEntry", null, 0, 0, 600, 80);
        foreach (var n in new[] { "GunName", "GunPrice", "GunState" }) Txt(n, _gunEntry);
        Btn("GunEntryBtn", _gunEntry, null, null, 200, 0);
        Prefab("Prefab/GunEntry", _gunEntry);
        // The upgrade card is 300x300 with five texts. Its buy button, 100 below the centre, calls
        // onClickBuy on this unit's own UpgradeUnit.
        _upgradeUnit = Rt("UpgradeUnit", null, 0, 0, 300, 300);
        var u = Add<UpgradeUnit>(_upgradeUnit.gameObject);
        u.nameTxt = Txt("UpgradeName", _upgradeUnit);
        u.descTxt = Txt("UpgradeDesc", _upgradeUnit);
        u.levelTxt = Txt("UpgradeLevel", _upgradeUnit);
        u.valTxt = Txt("UpgradeVal", _upgradeUnit);
        u.priceTxt = Txt("UpgradePrice", _upgradeUnit);
        Btn("UpgradeBuy", _upgradeUnit, u, "onClickBuy", 0, -100);
        Prefab("Prefab/UpgradeUnit", _upgradeUnit);
        Prefab("Prefab/Canvas", CanvasPrefab());
    }

    /// <summary>
    /// A boss hit part is a child at height y, tagged Config.TAG_PART, with its own 1.5x1.5 box and
    /// the sprite soldier/&lt;name&gt;. The returned HitPart starts at full health, with hp equal
    /// to maxHp.
    /// </summary>
    static HitPart Part(Soldier boss, string name, float y, int hp)
    {
        var g = Go(name, boss.transform, 0, y);
        g.tag = Config.TAG_PART;
        Box(g, 1.5f, 1.5f);
        Add<SpriteRenderer>(g).sprite = Spr("soldier/" + name);
        return new HitPart { part = g.transform, maxHp = hp, hp = hp };
    }

    /// <summary>
    /// Every box is 0.5 deep, and w and h give its extent in x and y.
    /// </summary>
    static BoxCollider Box(GameObject g, float w, float h)
    {
        var b = Add<BoxCollider>(g);
        b.size = V3(w, h, 0.5f);
        return b;
    }

    /// A soldier body: sprite, collider, its action list and a head point.
    static T Soldier<T>(string name, Transform parent, float x, float y, float z = 0, bool box = true) where T : Soldier
    {
        // The body gets a 1x2 box unless box is false. RandomScene passes false for the boss,
        // whose hit parts bring their own colliders.
        var g = Go(name, parent, x, y, z);
        Add<SpriteRenderer>(g).sprite = Spr("soldier/" + name);
        if (box) Box(g, 1, 2);
        var s = Add<T>(g);
        // The action sequence moves the soldier's own transform. Act in Scenes.cs appends to this
        // sequence's _actionList.
        Add<SoldierActionSequence>(g).actionTarget = g.transform;
        // The head point is a child one unit above the body, named <name>Head. A caller can
        // replace it, as RandomScene does for the boss.
        s.head = Go(name + "Head", g.transform, 0, 1).transform;
        return s;
    }

    /// <summary>
    /// The sprite starts as the art itself, and the animation frames are art_0 to art_5. For
    /// example, fx/drop gives fx/drop_0 to fx/drop_5.
    /// </summary>
    static SpriteAnimation SpriteAnim(string name, Transform parent, float x, float y, float z, string art)
    {
        var a = Add<SpriteAnimation>(name, parent, x, y, z);
        a.spr = Add<SpriteRenderer>(a.gameObject);
        a.spr.sprite = Spr(art);
        a._spriteList = Sprs(art + "_", 6);
        return a;
    }

    /// <summary>
    /// This is the UI counterpart of SpriteAnim. It has four frames, art_0 to art_3, and the Image
    /// is given no starting sprite.
    /// </summary>
    static ImageAnimation Anim(string name, Transform parent, string art, float x = 0, float y = 0)
    {
        var a = Ui<ImageAnimation>(name, parent, x, y);
        a.spr = Add<Image>(a.gameObject);
        a._spriteList = Sprs(art + "_", 4);
        return a;
    }

    static GameObject GunLoad(string name)
    {
        // A 200x200 UI Animator with one clip, keyed "isPlaying=1" and lasting 1 s. Its Image
        // shows gun/GunLoad0, gun/GunLoad1 or gun/GunLoad2.
        var a = Ui<Animator>(name, null, 0, 0, 200, 200);
        a.AddClip("isPlaying=1", 1f);
        Add<Image>(a.gameObject).sprite = Spr("gun/" + name);
        return a.gameObject;
    }

    static ScoreRolling Score(string name, Transform p, float x, float y)
    {
        // The rolling score shows its value in a child text that starts as "0".
        var s = Ui<ScoreRolling>(name, p, x, y);
        s.scoreTxt = Txt(name + "Txt", s.transform, "0");
        return s;
    }

    /// The HUD and every view of a game scene.
    static GameObject CanvasPrefab()
    {
        // The canvas root is 1024x768. GameUI and HeadFactory sit on the root itself, and every
        // view below is a child of it.
        var root = Rt("Canvas", null, 0, 0, 1024, 768);
        var ui = Add<GameUI>(root.gameObject);
        var hf = Add<HeadFactory>(root.gameObject);
        hf.bossBar = Ui<BossBar>("BossBar", root, 0, 238, 400, 20);
        // The fill image loads ui/BossHpFill, because Img falls back to "ui/" plus the object's
        // name when no sprite is given.
        hf.bossBar.bar = BarOf<Bar>(hf.bossBar.gameObject, "BossHp", 400);
        // The gas bar's fields are filled first and the bar is hidden afterwards. Off only
        // deactivates the object, so its references stay set.
        var gas = Rt("GasBar", root, 0, 330, 300, 20).gameObject;
        ui.gasBar = BarOf<GasBar>(gas, "Gas", 300);
        ui.gasBar.contentImg = ui.gasBar.content.GetComponent<Image>();
        ui.gasBar.halfColor = new Color(1, 1, 0);
        ui.gasBar.quaterColor = new Color(1, 0, 0);
        Off(gas);
        // Slow, load and change buttons get no onClick listener here. The load and change buttons
        // carry a LoadBtn component with a cooldown image instead.
        ui.slowBtn = Btn("SlowBtn", root, null, null);
        ui.slowTimeImg = Img("SlowTime", ui.slowBtn.transform, 0, -40, 100, 10);
        ui.loadBtn = LoadButton("LoadBtn", root);
        ui.changeBtn = LoadButton("ChangeBtn", root);
        ui.restart = Off(Btn("Restart", root, null, null));
        // The bullet list starts with the template image as its only entry.
        var bs = Ui<BulletSet>("BulletSet", root, 490, 218, 200, 60);
        bs.bulletUnit = Img("Bullet", bs.transform, 0, 0, 20, 40).gameObject;
        bs.bullets = new List<GameObject> { bs.bulletUnit };
        bs.bulletNum = Txt("BulletNum", bs.transform);
        bs.curGunImg = Img("GunImg", bs.transform);
        bs.warningBg = Off(Img("BulletWarning", bs.transform));
        ui.bulletSet = bs;
        ui.comboParent = Rt("ComboParent", root);
        ui.fire = Ui<CanvasGroup>("Fire", root);
        ui.fireAni = Anim("FireAni", ui.fire.transform, "fx/fire");
        // The Good and Perfect words start hidden; ComboWord turns each one off.
        var combo = Ui<ComboSet>("Combo", root, 463, 103);
        combo.comboText = Txt("ComboTxt", combo.transform);
        combo.comboImg = Img("ComboImg", combo.transform);
        combo.good = ComboWord("Good", combo.transform);
        combo.perfect = ComboWord("Perfect", combo.transform);
        ui.comboText = combo;
        // A full-screen broken-glass image, hidden from the start.
        ui.brokenImg = Off(Img("Broken", root, 0, 0, 1024, 768)).gameObject;
        // The score counter sits at y 208 and the coin counter above it at y 248, both at x -364.
        ui.scoreRolling = Score("Score", root, -364, 208);
        ui.coinRolling = Score("Coins", root, -364, 248);
        // The pause button is the only HUD button bound here. It calls showPauseView on this
        // canvas's GameUI.
        ui.pauseBtn = Btn("PauseBtn", root, ui, "showPauseView").gameObject;
        ui.hurtRoot = Rt("HurtRoot", root);
        var gr = Ui<GroupRestrictUI>("GroupRestrict", root, 0, 300, 300, 60);
        gr.timeTxt = Txt("RestrictTime", gr.transform);
        gr.mstNumTxt = Txt("RestrictKills", gr.transform, "", 0, -30);
        ui.groupRestrict = gr;
        var st = Ui<SceneTitle>("SceneTitle", root, 0, 100, 600, 200);
        st.titleText = Txt("Title", st.transform);
        st.titleText2 = Txt("Title2", st.transform);
        // The alphabet the title picks random characters from: 26 letters and 10 digits.
        st.randomString = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        st.ani = Off(Anim("TitleAni", st.transform, "fx/title"));
        st.ani2 = Off(Anim("TitleAni2", st.transform, "fx/title"));
        st.cg = Add<CanvasGroup>(st.gameObject);
        ui.sceneTitle = st;
        var dt = Ui<DramaTalkText>("DramaTalk", root, 0, -200, 800, 60);
        dt.cg = Add<CanvasGroup>(dt.gameObject);
        dt.talkText = Txt("DramaTxt", dt.transform);
        ui.dramaTalkText = dt;
        // The conversation box starts hidden. Its Animator has a 0.5 s clip keyed "status=0" that
        // names startConversition. The skip button's text is a child of the skip button itself.
        var cv = Off(Ui<Conversition>("Conversition", root, -512, -300, 800, 150));
        cv.ani = Add<Animator>(cv.gameObject);
        cv.ani.AddClip("status=0", 0.5f, "startConversition");
        cv.talkTxt = Txt("TalkTxt", cv.transform);
        cv.headSpr = Add<SpriteRenderer>("TalkHead", cv.transform);
        Btn("TalkNext", cv.transform, cv, "clickNext", 300, 0, "Next");
        cv.skipTxt = Txt("TalkSkipTxt", Btn("TalkSkip", cv.transform, cv, "clickSkip", 300, 60).transform);
        ui.conversition = cv;
        // The fog panel covers the whole 1024x768 canvas from its bottom-left corner at (-512,
        // -384). It has 16 tile sprites, fx/fog0 to fx/fog15, and a unit size of 128.
        var fog = Ui<BattleFog>("BattleFog", root, -512, -384, 1024, 768);
        fog.root = (RectTransform)fog.transform;
        fog.imgPrefab = Img("FogTile", fog.transform);
        fog.sprites = Sprs("fx/fog", 16);
        fog.unitSize = 128;
        ui.randomView = Off(Ui<RandomView>("RandomView", root));
        // A single coin shop is built for the canvas and shared: FailView and RewindView both hold
        // this same instance.
        var coinShop = CoinShop(root);
        ui.gunView = GunShop(root);
        var an = Off(Ui<AnalyseView>("AnalyseView", root, 0, 0, 1024, 768));
        an.txt = Txt("AnalyseTxt", an.transform, "", 0, -250);
        an.highlight = Rt("AnalyseHighlight", an.transform, 0, 0, 200, 300);
        Btn("AnalyseClose", an.transform, an, "onClickClose", 400, -300, "OK");
        ui.analyse = an;
        // The guide mask's hot zone is the rect of a button that calls onClickHotZone.
        var gm = Off(Ui<GuideMask>("GuideMask", root, 0, 0, 1024, 768));
        gm.hotZone = (RectTransform)Btn("HotZone", gm.transform, gm, "onClickHotZone").transform;
        gm.txt = Txt("GuideTxt", gm.transform, "", 0, -250);
        ui.guidemask = gm;
        var sv = Off(Ui<SuccessView>("SuccessView", root, 0, 0, 1024, 768));
        sv.timeTxt = Txt("SuccessTime", sv.transform);
        sv.comboTxt = Txt("SuccessCombo", sv.transform);
        sv.scoreTxt = Txt("SuccessScore", sv.transform);
        sv.oldTimeTxt = Txt("BestTime", sv.transform);
        sv.oldComboTxt = Txt("BestCombo", sv.transform);
        sv.oldScoreTxt = Txt("BestScore", sv.transform);
        sv.coin = Score("SuccessCoins", sv.transform, 0, 100);
        Btn("SuccessNext", sv.transform, sv, "onClickNext", 200, -300, "Next");
        Btn("SuccessHome", sv.transform, sv, "onClickHome", -200, -300, "Home");
        ui.successView = sv;
        // The fail view's four buttons sit on its bottom bar at x -300, -100, 100 and 300. The
        // first three keep the text child that Txt adds as their label.
        var fv = Off(Ui<FailView>("FailView", root, 0, 0, 1024, 768));
        fv.bottom = Rt("FailBottom", fv.transform, 0, -36, 1024, 100);
        fv.title = Img("FailTitle", fv.transform);
        fv.cg = Add<CanvasGroup>(fv.gameObject);
        fv.coin = Score("FailCoins", fv.transform, 0, 0);
        fv.coinView = coinShop;
        fv.refreshTxt = Txt("RetryTxt", Btn("FailRetry", fv.bottom, fv, "onRefresh", -300).transform);
        fv.homeTxt = Txt("HomeTxt", Btn("FailHome", fv.bottom, fv, "onHome", -100).transform);
        fv.gunTxt = Txt("WeaponTxt", Btn("FailWeapon", fv.bottom, fv, "onWeapon", 100).transform);
        Btn("FailCoin", fv.bottom, fv, "onClickCoin", 300, 0, "Coins");
        ui.failview = fv;
        // Rewind buttons are placed on bg or content, not on the view itself. videoBtn and coinBtn
        // share the content object.
        var rv = Off(Ui<RewindView>("RewindView", root, 0, 0, 1024, 768));
        rv.bg = Rt("RewindBg", rv.transform, 0, 0, 1024, 768);
        rv.title = Txt("RewindTitle", rv.bg, "", 0, 200);
        rv.countDown = Txt("RewindCount", rv.bg, "", 0, 100);
        rv.content = Rt("RewindContent", rv.bg).gameObject;
        rv.videoBtn = Btn("RewindVideo", rv.content.transform, rv, "onClickVideo", 120, 0, "Video").gameObject;
        rv.coinBtn = (RectTransform)Btn("RewindUseCoin", rv.content.transform, rv, "onClickUseCoin", -120).transform;
        rv.costTxt = Txt("RewindCost", rv.coinBtn);
        rv.playBtn = Btn("RewindPlay", rv.bg, rv, "onClickPlay", 0, -100, "Play").gameObject;
        Btn("RewindClose", rv.bg, rv, "onClickClose", 400, 300, "X");
        Btn("RewindBack", rv.bg, rv, "onClickBack", -400, 300, "<<");
        Btn("RewindCoin", rv.bg, rv, "onClickCoin", 0, 300, "Coins");
        rv.coin = Score("RewindCoins", rv.bg, -300, 300);
        rv.coinView = coinShop;
        ui.rewindView = rv;
        // Every view built from here up is full screen and starts hidden.
        var pv = Off(Ui<PauseView>("PauseView", root, 0, 0, 1024, 768));
        Btn("PauseResume", pv.transform, pv, "onClickResume", 0, 100, "Resume");
        Btn("PauseHome", pv.transform, pv, "onClickHome", 0, 0, "Home");
        Btn("PauseMusic", pv.transform, pv, "onClickMusic", -100, -100, "Music");
        Btn("PauseEffect", pv.transform, pv, "onClickEffect", 100, -100, "Effect");
        ui.pauseView = pv;
        // The message boxes are added last, which puts them after every view in the canvas's child
        // order.
        Boxes(root);
        return root.gameObject;
    }

    /// The message and question boxes, on top.
    static void Boxes(Transform root)
    {
        // Both boxes are 500x300 at the centre, and both are left active.
        var pb = Ui<ProBoxModule>("ProBox", root, 0, 0, 500, 300);
        pb.text = Txt("ProBoxTxt", pb.transform);
        Btn("ProBoxOk", pb.transform, pb, "onClickOk", 0, -100, "OK");
        var pu = Ui<PopUpBox>("PopUp", root, 0, 0, 500, 300);
        pu.contentTxt = Txt("PopUpTxt", pu.transform);
        pu.okTxt = Txt("PopUpOkTxt", Btn("PopUpOk", pu.transform, pu, "onClickOk", -100, -100).transform);
        Btn("PopUpCancel", pu.transform, pu, "onClickCancel", 100, -100, "Cancel");
    }

    static T BarOf<T>(GameObject g, string name, float w) where T : Bar
    {
        // The bar component goes on the given object. The fill is a w x 20 image named <name>Fill,
        // and tf is the object of a child text named <name>Txt.
        var b = Add<T>(g);
        b.content = Img(name + "Fill", g.transform, 0, 0, w, 20).gameObject;
        b.tf = Txt(name + "Txt", g.transform).gameObject;
        return b;
    }

    static LoadBtn LoadButton(string name, Transform p)
    {
        // LoadBtn is added to the same object as the plain Button, and its cooldown image loads
        // ui/<name>Cd.
        var l = Add<LoadBtn>(Btn(name, p, null, null).gameObject);
        l.cdImg = Img(name + "Cd", l.transform);
        return l;
    }

    static ComboImg ComboWord(string name, Transform p)
    {
        // Each word object starts hidden. Its image loads ui/<name>Word.
        var c = Off(Ui<ComboImg>(name, p));
        c.word = Img(name + "Word", c.transform).rectTransform;
        return c;
    }

    static BuyCoinView CoinShop(Transform p)
    {
        // This builds a new hidden shop each call. CanvasPrefab and the menu scene each get their
        // own.
        var v = Off(Ui<BuyCoinView>("CoinShop", p, 0, 0, 1024, 768));
        v.videoCoinUnit = CoinUnit("VideoCoin", v.transform, -400);
        // The video unit sits at x -400, and the four coin units at -200, 0, 200 and 400.
        v.coinList = Enumerable.Range(0, 4).Select(i => CoinUnit("Coin" + i, v.transform, -200 + 200 * i)).ToArray();
        Btn("CoinShopClose", v.transform, v, "hide", 450, 330, "X");
        return v;
    }

    static CoinUnit CoinUnit(string n, Transform p, float x)
    {
        // A 210x300 card. Its buy button calls onClick on this same CoinUnit, and btnImg is that
        // button's own Image.
        var u = Ui<CoinUnit>(n, p, x, 0, 210, 300);
        u.coin = Img(n + "Icon", u.transform).rectTransform;
        u.coinTxt = Txt(n + "Coins", u.transform);
        u.img = Img(n + "Img", u.transform);
        u.btn = Btn(n + "Btn", u.transform, u, "onClick", 0, -100);
        u.btnImg = u.btn.GetComponent<Image>();
        u.btnTxt = Txt(n + "Price", u.btn.transform);
        u.videoImg = Img(n + "Video", u.transform).gameObject;
        // The counter text is placed 120 above the card's centre.
        u.counter24 = Txt(n + "Counter", u.transform, "", 0, 120);
        return u;
    }

    static GunChoseView GunShop(Transform p)
    {
        // Entries are created from _gunEntry, so Prefabs must have set that field before this
        // runs.
        var v = Off(Ui<GunChoseView>("GunShop", p, 0, 0, 1024, 768));
        v.root = Rt("GunList", v.transform);
        v.entryPrefab = _gunEntry;
        Btn("GunShopClose", v.transform, v, "onClickClose", 450, 330, "X");
        return v;
    }

    /// One object kept across scenes with the game's settings, as the first scene holds it.
    static void BootObjects()
    {
        // GameRoot is the one object kept across scene loads. Every settings component and the
        // audio controller are added onto it.
        var g = Go("GameRoot");
        Object.DontDestroyOnLoad(g);
        var gs = Add<GameSetting>(g);
        gs.loadingTime = 1.5f;
        gs.slowTime = 5;
        // Three magazine sizes, and three combo thresholds (3, 6 and 10) further down.
        gs.bulletsCount = new[] { 60, 45, 30 };
        gs.comboBonus = 10;
        gs.comboBonusTime = 5;
        gs.comboStage = new[] { 3, 6, 10 };
        gs.unbreakableTime = 1;
        gs.rewindCountDown = 5;
        // The clips are made silent by AudioClip.Create. They last 0.3 s unless a length is given:
        // 0.2 s for shoot, 1 s for fail and win, 0.5 s for type and the cries.
        gs.countDownAudio = Clip("countdown");
        gs.loadAudio = Clip("load");
        gs.shootAudio = Clip("shoot", 0.2f);
        gs.backAudio = Clip("back");
        gs.changeAudio = Clip("change");
        gs.countAudio = Clip("count");
        gs.failAudio = Clip("fail", 1);
        gs.btnAudio = Clip("button");
        gs.coinAudio = Clip("coin");
        gs.breakAudio = Clip("break");
        gs.winAudio = Clip("win", 1);
        gs.throwCoinAudio = Clip("throwcoin");
        gs.typeAudio = Clip("type", 0.5f);
        gs.manCryAudios = new[] { Clip("cry0", 0.5f), Clip("cry1", 0.5f) };
        // The four product ids run in parallel, index by index, with the four IPACoins amounts:
        // coins.small is 100, up to coins.huge at 2000. iOS is given the same array object as
        // Android.
        gs.IPAProductIdsAndroid = new[] { "coins.small", "coins.medium", "coins.large", "coins.huge" };
        gs.IPAProductIdsIOS = gs.IPAProductIdsAndroid;
        gs.IPACoins = new[] { 100, 300, 800, 2000 };
        gs.videoCoinEachDay = 3;
        gs.videoCoinCD = 300;
        gs.giftCoin = 200;
        gs.videoCoin = 50;
        gs.rewindConsume = 100;
        var gun = Add<GunSetting>(g);
        gun.maxPower = 3;
        gun.maxBullet = 30;
        gun.maxRange = 100;
        // Each id equals the gun's position in the list, and Gun() reads _gunAni[id]. The pistol
        // has -1 total bullets and a price of 0.
        gun.gunList = new List<Gun> {
            Gun(0, "Pistol", 1, 6, -1, 0, 0, 0),
            Gun(1, "Machine Gun", 1, 30, 90, 1, 0.15f, 600),
            Gun(2, "Rifle", 3, 10, 30, 0, 0, 900) };
        // Four prefabs are registered here rather than in Prefabs. The attack warning is an 80x80
        // image that loads ui/AttackWarning. The soldier entries reuse the roots cached by
        // Prefabs.
        var ps = Add<PrefabSetting>(g);
        ps.comboText = ComboTextPrefab();
        ps.woundOnEnemy = Prefab("Prefab/Wound", Add<SpriteRenderer>("wound", null).transform);
        ps.woundOnItem = Prefab("Prefab/WoundItem", Add<SpriteRenderer>("woundItem", null).transform);
        ps.atkCD = Prefab("Prefab/AttackWarning", Img("AttackWarning", null, 0, 0, 80, 80)).transform;
        ps.attackField = Prefab("Prefab/AttackField", Go("attackField")).transform;
        ps.throwStuff = Prefab("Prefab/ThrowStuff", Add<ThrowStuff>("throwStuff", null).transform);
        ps.woundSprites = Sprs("fx/wound", 3);
        ps.soldierBasic = _enemy;
        ps.solderNoShadow = _body;
        ps.imgGrayScale = Resources.Load<Material>("mat/gray");
        ps.imgColorAdd = Resources.Load<Material>("mat/add");
        ps.whiteScale = Resources.Load<Material>("mat/white");
        ps.blackScale = Resources.Load<Material>("mat/black");
        // Two music sources are children of GameRoot, so they are kept across scene loads along
        // with it.
        var ac = Add<AudioController>(g);
        ac.bgMusic = Add<AudioSource>("Music", g.transform);
        ac.backUpBgMusic = Add<AudioSource>("Music2", g.transform);
        ac.audioPrefab = _audio;
        var ss = Add<SceneSetting>(g);
        // Easy has three units, and the last one, a second "level" at 150 coins, is marked hidden.
        // Hard's random unit is the only one with a boss coin rate, at 0.3.
        ss.easyList = new List<SceneUnit> { Unit("level", Level.easy, 100, 6, 0), Unit("gas", Level.easy, 60, 3, 0), Unit("level", Level.easy, 150, 6, 0, true) };
        ss.normalList = new List<SceneUnit> { Unit("level", Level.normal, 200, 6, 0), Unit("gas", Level.normal, 120, 3, 0) };
        ss.hardList = new List<SceneUnit> { Unit("level", Level.hard, 300, 6, 0), Unit("random", Level.hard, 400, 7, 0.3f) };
        ss.randomScenes = new List<string> { "random" };
        ss.randomOpenLevel = Level.easy;
        ss.randowmOpenIdx = 1;
        var us = Add<UpgradesSetting>(g);
        // Each Vector2 is a value and its price. The last level costs 0. The first values match
        // the base settings above: slow time 5 and loading time 1.5.
        us._actionList = new List<UpgradesData> {
            Upgrade(UpgradesData.UpgradeType.SlowTime, "Bullet time", "s", V2(5, 100), V2(7, 200), V2(9, 0)),
            Upgrade(UpgradesData.UpgradeType.Loading, "Quick reload", "s", V2(1.5f, 100), V2(1, 200), V2(0.6f, 0)),
            Upgrade(UpgradesData.UpgradeType.GoBack, "Rewind", "x", V2(1, 150), V2(2, 0)),
            Upgrade(UpgradesData.UpgradeType.AutoLoad, "Auto reload", "", V2(0, 300), V2(1, 0)) };
        Add<BackgroundTimeCount>(g);
        Add<GameCenterManager>(g);
    }

    /// <summary>
    /// Every gun gets range 100 and uses its name as its description. Its image paths come from its
    /// id, for example gun/1 and gun/profile1.
    /// </summary>
    static Gun Gun(int id, string name, int power, int clip, int total, int phase, float gap, int price) => new Gun {
        id = id, gunName = name, description = name, gunImgPath = "gun/" + id, gunProfilePath = "gun/profile" + id,
        power = power, maxBulletEach = clip, totalBullet = total, effectPhase = phase, effectGap = gap, range = 100,
        gunChangeAni = _gunAni[id], price = price };

    /// <summary>
    /// The scene name doubles as the title and picks the sprite scene/&lt;name&gt;. The colour is
    /// always white.
    /// </summary>
    static SceneUnit Unit(string scene, Level lv, int coins, int enemies, float bossRate, bool hidden = false) => new SceneUnit {
        sceneName = scene, imgColor = Color.white, spritePath = "scene/" + scene, title = scene, levelType = lv,
        coinAmount = coins, mstCount = enemies, bossCoinRate = bossRate, isHideLevel = hidden };

    /// <summary>
    /// The icon path uses the enum's name, for example upgrade/SlowTime.
    /// </summary>
    static UpgradesData Upgrade(UpgradesData.UpgradeType t, string name, string unit, params Vector2[] levels) => new UpgradesData {
        type = t, upgradeName = name, description = name, unit = unit, ValAndPrice = levels, icon = Spr("upgrade/" + t) };

    static Transform ComboTextPrefab()
    {
        // The Text is placed on the same object as ComboText, and rectTf is that object's own
        // RectTransform.
        var c = Ui<ComboText>("ComboText", null, 0, 0, 100, 40);
        c.comboTxt = Add<Text>(c.gameObject);
        c.rectTf = (RectTransform)c.transform;
        return Prefab("Prefab/ComboText", c.transform);
    }
}
