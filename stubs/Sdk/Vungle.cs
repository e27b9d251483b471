// Stand-in for the Vungle ads SDK: an ad is always available and "plays" for about 1 s of unscaled time, then reports a completed view.
using UnityEngine;

public static class Vungle
{
    public static event System.Action onAdStartedEvent;
    public static event System.Action<AdFinishedEventArgs> onAdFinishedEvent;
    static float _left;

    static Vungle() { Player.onReset += () => { if (_left > 0) Player.onFrameEnd -= tick; _left = 0; }; }

    public static void setSoundEnabled(bool isEnabled) { }

    public static bool isAdvertAvailable() { return true; }

    public static void playAd()
    {
        Debug.Log("Vungle stand-in: ad playing");
        if (_left <= 0) Player.onFrameEnd += tick;
        _left = 1f;
        if (onAdStartedEvent != null) onAdStartedEvent();
    }

    static void tick()
    {
        _left -= Time.unscaledDeltaTime;
        if (_left > 0) return;
        Player.onFrameEnd -= tick;
        if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true });
    }
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}
