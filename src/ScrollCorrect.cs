/*
 * Snaps a horizontal scroll to pages space units wide. While the scroll moves, onValueChange works
 * out the nearest page and reports it through onSetCurrent. Pointer-up registers with
 * TimerManager; on an update that finds no value change since the last one, or a last move under
 * 10 units, it stops inertia and tweens content to -page * space, then raises onStop. Pointer-down
 * kills any snap tween. init must run first because it sets halfSpace and maxCount and hooks the
 * pointer events.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using common;

public class ScrollCorrect : MonoBehaviour, ITimerEvent
{
    public ScrollRect52 scroll;

    public int maxCount;
    public float maxWidth = 1024f;
    public float space = 300f;
    float halfSpace;
    int _curIdx;

    public UnityAction<int> onSetCurrent;
    public UnityAction onStop;
    bool _valChanged;

    Tweener _curTween;

    float lastX = -99999;
    float deltaX = 999;

    public void init()
    {
        halfSpace = space * 0.5f;

        countMaxCount();

        EventTriggerListener.Get(scroll.gameObject).onUp = (go, eventData) =>
        {
            _valChanged = true;

            // Setting deltaX to 999 and _valChanged to true keeps the first timer tick after
            // release from snapping, so the snap waits until inertia slows.
            deltaX = 999;
            lastX = scroll.content.anchoredPosition.x;

            TimerManager.instance.addEventListeners(this);
        };

        EventTriggerListener.Get(scroll.gameObject).onDown = (go, eventData) =>
        {
            _valChanged = true;

            _curTween.Kill();
            _curTween = null;
        };
    }

    public void countMaxCount()
    {
        // E.g. content width 2224, maxWidth 1024 and space 300 give (1200 / 300) + 1 = 5 pages.
        maxCount = (int)((scroll.content.sizeDelta.x - maxWidth) / space) + 1;
    }

    public void onUpdate()
    {
        if (!_valChanged || deltaX < 10f)
        {
            TimerManager.instance.removeEventListeners(this);

            scroll.StopMovement();

            if (_curTween != null)
                _curTween.Kill();

            _curTween = DOTween.To(() => scroll.content.anchoredPosition, x => scroll.content.anchoredPosition = x, new Vector2(-_curIdx * space, scroll.content.anchoredPosition.y), 0.5f);

            _curTween.OnComplete(() =>
            {
                if (onStop != null)
                    onStop.Invoke();
            });
        }

        // Cleared every tick, so only value changes that arrive before the next tick keep the snap
        // from firing.
        _valChanged = false;
    }

    public void setCurrent(int curVal)
    {
        if(onSetCurrent != null)
            onSetCurrent.Invoke(curVal);
    }

    public void onValueChange(Vector2 val)
    {
        _valChanged = true;

        // Adding half a page before the integer division rounds to the nearest page: x -400 gives
        // 550 / 300 = 1, and x -460 gives 610 / 300 = 2.
        _curIdx = (int)((halfSpace - scroll.content.anchoredPosition.x) / space);

        if (_curIdx >= maxCount)
            _curIdx = maxCount - 1;

        deltaX = Mathf.Abs(scroll.content.anchoredPosition.x - lastX);

        lastX = scroll.content.anchoredPosition.x;


        setCurrent(_curIdx);
    }

    void OnDestroy()
    {
        // Unregisters so the timer no longer calls onUpdate on a destroyed object.
        TimerManager.instance.removeEventListeners(this);
    }
}
