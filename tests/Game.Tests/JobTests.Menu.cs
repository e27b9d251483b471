using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// The menu's jobs (`openning`): shop, upgrades, guns, sound, Game Center, loading, progress, pages.
public partial class JobTests
{
    [Fact]
    public void Job10_CoinShop()
    {
        Play.Boot();
        // the billing stand-in answers unpaid: no price, no coins
        string o = Play.Do("click ShopBtn");
        Assert.Contains("no price for coins.small", o);
        Assert.Equal("undefined", Txt("Coin0Price"));
        Assert.Equal("100", Txt("Coin0Coins"));
        Play.Do("click Coin0Btn", "wait 1");
        Assert.Equal(0, G.setting.myCoin);
        // a watched video adds videoCoin, then the cooldown and the daily count show
        Play.Do("click VideoCoinBtn", "wait 1.2");
        Assert.Equal(50, G.setting.myCoin);
        Assert.Equal("50", Txt("MenuCoinTxt"));
        Assert.StartsWith("Free coins today\n2/3(", Txt("VideoCoinCounter"));
        Assert.Equal("05:00", Txt("VideoCoinPrice"));
        Play.Do("click VideoCoinBtn", "wait 1.2");
        Assert.Equal(50, G.setting.myCoin);
        // the gift adds giftCoin once a day
        Play.Do("click GiftBtn", "wait 1.2");
        Assert.Equal(250, G.setting.myCoin);
        Assert.Equal("250", Txt("MenuCoinTxt"));
        Assert.Equal("You got <color=#ffd200>200</color> coins!", Txt("ProBoxTxt"));
        Play.Do("click GiftBtn", "wait 1.2");
        Assert.Equal("250", Pref("myCoin"));
    }

    [Fact]
    public void Job11_Upgrades()
    {
        Play.Boot();
        G.setting.onGetCoin(500);
        Play.Do("click UpgradesBtn", "wait 0.5");
        Assert.Equal(4, Host.Find("UpgradeRoot").GetComponentsInChildren<UpgradeUnit>().Length);
        Assert.Equal("Bullet time", Txt("UpgradeName"));
        Assert.Equal("0/2", Txt("UpgradeLevel"));
        Assert.Equal("5s", Txt("UpgradeVal"));
        Assert.Equal("100", Txt("UpgradePrice"));
        // the next arrow, held, scrolls the units; released, the arrows show for where they stand
        Assert.False(Shown("UpgradePrev"));
        Assert.Contains("UpgradeRoot: -426.6", Play.Do("drag UpgradeNext 0 0.5", "pos UpgradeRoot"));
        Assert.True(Shown("UpgradePrev"));
        // buying a level with coins
        Play.Do("click UpgradeBuy");
        Assert.Equal(400, G.setting.myCoin);
        Assert.Equal("1/2", Txt("UpgradeLevel"));
        Assert.Equal("7s", Txt("UpgradeVal"));
        Assert.Equal("200", Txt("UpgradePrice"));
        Play.Do("click UpgradeBuy#2");
        Assert.Equal("1/2", Txt("UpgradeLevel#2"));
        Assert.Equal("1", Pref("Loading"));
        Play.Do("click UpgradeBuy#4");
        Assert.Equal(0, G.setting.myCoin);
        // in play: the last bullet starts the reload by itself, which takes the bought load time (1 s)
        Play.Do("scene gas", "wait 1");
        for (int i = 0; i < 6; i++) Play.Do("tap 5 760");
        Assert.Equal(0, Bullets);
        Play.Do("wait 0.9");
        Assert.Equal(0, Bullets);
        Play.Do("wait 0.2");
        Assert.Equal(6, Bullets);
    }

    [Fact]
    public void Job12_Guns()
    {
        Play.Boot();
        G.setting.onGetCoin(1000);
        Play.Do("click GunsBtn");
        Assert.Equal("Pistol", Txt("GunName"));
        Assert.Equal("equipped", Txt("GunState"));
        Assert.Equal("Machine Gun", Txt("GunName#2"));
        Assert.Equal("600", Txt("GunPrice#2"));
        Assert.Equal("buy", Txt("GunState#2"));
        // buy the machine gun, then equip it; the rifle costs more than is left
        Play.Do("click GunEntryBtn#2");
        Assert.Equal(400, G.setting.myCoin);
        Assert.Equal("owned", Txt("GunState#2"));
        Play.Do("click GunEntryBtn#2");
        Assert.Equal("equipped", Txt("GunState#2"));
        Assert.Equal("owned", Txt("GunState"));
        Assert.Equal("1", Pref("equipGunId"));
        Play.Do("click GunEntryBtn#3");
        Assert.Equal("buy", Txt("GunState#3"));
        Assert.Equal(400, G.setting.myCoin);
        Play.Do("scene level");
        Assert.Equal(1, G.curGunSetting.id);
    }

    [Fact]
    public void Job13_Sound()
    {
        Play.Boot();
        var audio = G.audioController;
        Play.Do("click MusicBtn", "click EffectBtn");
        Assert.Equal("1", Pref("musicOn"));
        Assert.Equal("1", Pref("effectOn"));
        Assert.Equal(0f, audio.bgMusic.volume);
        // in play: the music is silent and so is a shot
        Play.Do("scene level", "wait 1", "tap 5 760");
        Assert.Equal(0f, audio.bgMusic.volume);
        var shot = Object.FindObjectsOfType<AudioSource>().Where(a => a.clip == G.setting.shootAudio).ToList();
        Assert.NotEmpty(shot);
        Assert.All(shot, a => Assert.Equal(0f, a.volume));
        // a title cut short stops its typing sound; the music comes back muted; new music fades the old out
        G.mainUI.sceneTitle.hide();
        audio.stopBg(0.5f);
        audio.recoverBg(0.5f);
        Play.Do("wait 1");
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.clip == G.setting.typeAudio && a.isPlaying);
        Assert.Equal(0f, audio.bgMusic.volume);
        audio.playBg();
        Play.Do("wait 0.2");
        Assert.True(audio.backUpBgMusic.isPlaying);
        // and back on
        Play.Do("click PauseBtn", "click PauseMusic", "click PauseEffect");
        Assert.Equal("0", Pref("musicOn"));
        Assert.Equal("0", Pref("effectOn"));
        Assert.Equal(1f, audio.bgMusic.volume);
    }

    [Fact]
    public void Job14_GameCenter()
    {
        Play.Boot();
        Play.Do("wait 0.1");
        Assert.True(GameCenterManager.instance.GameCenterState);
        Assert.Contains("Leaderboard: no scores", Play.Do("click RankBtn"));
        Assert.Contains("Achievements:", Play.Do("click AchievementBtn"));
        // a level's score is reported at its end
        Level(6);
        FinishLevel();
        string score = Txt("SuccessScore");
        Play.Do("click SuccessHome");
        WaitScene("openning");
        Assert.Contains(": " + score + " by Player", Play.Do("click RankBtn"));
    }

    [Fact]
    public void Job15_Loading()
    {
        Play.Boot();
        Play.Do("click easy0", "wait 0.1");
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        var bar = Get<Bar>("LoadingBar");
        float v = bar.val;
        Play.Do("wait 1");
        Assert.InRange(bar.val, v + 20, 99);
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        WaitScene("level");
        Assert.Equal(100, bar.val);
        Assert.NotNull(G.actionSequence);
        Assert.Null(G.setting.onCoinChange); // the menu let go of its coin counter
    }

    [Fact]
    public void Job17_LevelProgress()
    {
        Play.Boot();
        // a level's coins are split among its soldiers and its boss
        var random = SceneSetting.instance.hardList[1];
        Assert.Equal(120, random.bossCoin);
        Assert.Equal(7, random.coinNumList.Length);
        Assert.Equal(280, random.coinNumList.Sum());
        Assert.Equal(100, SceneSetting.instance.easyList[0].coinNumList.Sum());
        // locked: the second easy level, normal and hard
        Play.Do("click easy1", "click normal0", "wait 0.1");
        Assert.Equal("openning", SceneManager.GetActiveScene().name);
        Assert.False(SceneSetting.instance.randomOpened);
        Assert.False(Shown("RandomBtn"));
        // easy0 opens easy1; easy1, the last before the hidden level, opens it, the normal list and the random mode
        Play.Do("click easy0");
        WaitScene("level");
        Level(6, 1);
        FinishLevel();
        Assert.Equal("1", Pref("lastEasyLevel"));
        Play.Do("click SuccessHome");
        WaitScene("openning");
        Play.Do("click easy1");
        WaitScene("gas");
        Play.Do("wait 2", "shoot enemyG", "shoot enemyH", "wait 2", "shoot enemyI", "wait 2");
        Assert.True(Shown("SuccessView"));
        Assert.Equal("2", Pref("lastEasyLevel"));
        Assert.Equal("0", Pref("lastNormalLevel"));
        Assert.Equal("1", Pref("randomOpen"));
        Assert.True(SceneSetting.instance.randomOpened);
        Play.Do("click SuccessNext");
        WaitScene("openning");
        // the random mode's button starts a random scene, paid from its own SceneUnit
        Play.Do("click RandomBtn");
        WaitScene("random");
        Assert.Same(SceneSetting.instance.hardList[1], SceneSetting.instance.curSceneSetting);
        Play.Do("click PauseBtn", "click PauseHome");
        WaitScene("openning");
        Play.Do("click normal0");
        WaitScene("level");
        Assert.Equal(1, SceneSetting.instance.getCurLevel());
    }

    [Fact]
    public void Job20_PagedScroll()
    {
        Play.Boot();
        // a drag released between pages 1 and 2, nearer 2, then dragged back nearer 1
        Assert.EndsWith("LevelContent: -600 0", Play.Do("drag LevelScroll -460 0.5", "wait 1", "pos LevelContent").Trim());
        Assert.EndsWith("LevelContent: -300 0", Play.Do("drag LevelScroll 220 0.5", "wait 1", "pos LevelContent").Trim());
    }
}
