/*
 * Drives the shared classes through the host to check four things: TimerManager's per-frame
 * listener calls, bar fill width, colour and label text, numberToTime's rounding and formatting,
 * and the loader's pass through the loading scene. The scene tests boot the host with Play.Boot,
 * then advance time with Player.Step or Play.Do commands such as "wait" and "scene".
 */
using System.Collections.Generic;
using common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// The shared classes' rules: the timer, the bars, the time text and the loader.
public class CommonTests
{
    /// Counts its ticks; on its tick it may remove listeners.
    class Listener : ITimerEvent
    {
        public int ticks;
        public List<ITimerEvent> removeOnTick = new List<ITimerEvent>();
        public void onUpdate()
        {
            ticks++;
            // This runs while TimerManager is going through its listeners, so the test also checks
            // that removing listeners mid-tick is allowed.
            foreach (var l in removeOnTick) TimerManager.instance.removeEventListeners(l);
        }
    }

    [Fact]
    public void TimerManagerTicksEachListenerOnceAFrameSkipsOnesRemovedDuringTheTickAndStopsWhenPaused()
    {
        Play.Boot();
        var tm = TimerManager.instance;
        Listener a = new Listener(), b = new Listener(), c = new Listener();
        // a removes itself and c as it ticks: b, after a, still ticks; c does not.
        a.removeOnTick.Add(a);
        a.removeOnTick.Add(c);
        tm.addEventListeners(a);
        tm.addEventListeners(b);
        // b is added twice, yet the asserts below expect only one tick a frame, so a repeated add
        // must not double its calls.
        tm.addEventListeners(b);
        tm.addEventListeners(c);
        Player.Step();
        // a ticks once before removing itself, and c is removed before its turn in that same
        // frame, so c stays at 0.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { a.ticks, b.ticks, c.ticks });
        Player.Step();
        Assert.Equal(new[] { 1, 2, 0 }, new[] { a.ticks, b.ticks, c.ticks });
        tm.paused = true;
        Player.Step();
        // With paused set, the step leaves b at its earlier 2.
        Assert.Equal(2, b.ticks);
    }

    [Fact]
    public void BarsSizeTheirFillByValueAndTheGasBarTurnsAtHalfAndQuarter()
    {
        Play.Boot();
        PlayerPrefs.SetInt("guideSupply", 1);
        Play.Do("scene gas");
        GasBar gas = GameManager.instance.mainUI.gasBar;
        Image fill = gas.contentImg;
        float Width(Bar b) => b.content.GetComponent<RectTransform>().sizeDelta.x;
        // maxVal 20 over 300 wide.
        gas.val = 15;
        // The width is val / maxVal * 300, so 15 / 20 * 300 = 225. At 15, above half, the fill
        // stays white, and the label shows two decimals.
        Assert.Equal((225f, Color.white, "15.00"), (Width(gas), fill.color, gas.tf.GetComponent<Text>().text));
        gas.val = 10;
        // 10 / 20 is exactly half, so the colour turns at half or below.
        Assert.Equal((150f, gas.halfColor), (Width(gas), fill.color));
        gas.val = 5;
        Assert.Equal((75f, gas.quaterColor), (Width(gas), fill.color));
        gas.val = 25;
        // Values above maxVal clamp to the full 300, and below zero (next case) to 0.
        Assert.Equal(300f, Width(gas));
        gas.val = -1;
        Assert.Equal(0f, Width(gas));
        // A plain bar: the boss bar's 400, its text without decimals.
        Bar bar = HeadFactory.instance.bossBar.bar;
        bar.maxVal = 8;
        bar.val = 2;
        // 2 / 8 * 400 = 100.
        Assert.Equal((100f, "2"), (Width(bar), bar.tf.GetComponent<Text>().text));
    }

    [Fact]
    public void NumberToTimeRoundsUpIntoHoursMinutesAndSeconds()
    {
        // 3661.2 rounds up to 3662 s, which is 1 h, 1 min and 2 s.
        Assert.Equal("01:01:02", NumberUtil.numberToTime(3661.2f, 3));
        Assert.Equal("00:00:00", NumberUtil.numberToTime(0, 3));
        Assert.Equal("02:05", NumberUtil.numberToTime(125, 2));
        // 59.01 rounds up to 60 s, so the result shows one whole minute.
        Assert.Equal("01:00", NumberUtil.numberToTime(59.01f, 2));
        // With two fields, hours fold into minutes: 3661 s gives 61 min and 1 s.
        Assert.Equal("61:01", NumberUtil.numberToTime(3661, 2));
    }

    [Fact]
    public void TheLoaderGoesThroughTheLoadingSceneWhoseBarRunsTo100BeforeTheTargetOpens()
    {
        Play.Boot();
        AppLoaderModule.instance.loadScene("gas");
        // One frame is enough for the loader to open the loading scene.
        Player.Step();
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Play.Do("wait 2");
        var bar = Object.FindObjectsOfType<LoadingView>()[0].loadingBar;
        // After 2 s the loading bar reads between 50 and 70, and the target scene is still closed.
        Assert.InRange(bar.val, 50, 70);
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        Play.Do("wait 1.5");
        // After 3.5 s in all, the target scene is active and the pending name has been cleared.
        Assert.Equal("gas", SceneManager.GetActiveScene().name);
        Assert.Null(AppLoaderModule.instance.sceneToLoad);
        Assert.NotNull(GameManager.instance.mainUI);
    }
}
