/*
 * Plays the coin drop when a soldier yields coins. show places each coin near the soldier's
 * mid-body in screen units, gives it a random velocity, and registers with TimerManager. onUpdate
 * then moves each coin through three states: falling, landed, and tweening. A falling coin follows
 * a simple gravity curve until it drops below the soldier's feet. Each landed coin then starts one
 * tween that bounces it, flies it to a fixed UI spot and fades it. When the last coin's tween
 * ends, the group unregisters, returns to the pool and adds the soldier's coins to the rolling
 * counter.
 */
using System;
using DG.Tweening;
using UnityEngine;
using common;
using UnityEngine.UI;

// 单位获得的道具（金币）出现
public class CoinGroup : MonoBehaviour,ITimerEvent 
{
    public RectTransform[] coins;
    public CanvasGroup cg;

    private RectTransform selfRect;
    private CoinData[] coinDatas;

    public float vx = 30;
    public float vy = 10;
    public float showPosRangeX = 100; // 单边
    public float showPosRangeY = 10;
    public float halfG = 600;
    public float yoyoTime = 0.5f;
    public float fadeMoment = 1.5f;
    private float showPosUnitRange;
    public float flyToUITime = 0.5f;

    private float passedTime = 0f;

    /// <summary>
    /// 单位角色位置
    /// </summary>
    Vector2 _curRootPos = new Vector2();
    /// <summary>
    /// UI中目标位置
    /// </summary>
    Vector2 _coinUIpos = new Vector2();
    int _completeCount = 0;
    int _score = 0;
    CoinData _curCoinData;
    Vector2 _curOffset = new Vector2();

    public  void show(Soldier soldier)
    {
        _score = soldier.coin;
        // Coin data, slot width and the UI target are created on the first show and reused
        // afterwards.
        if (null == coinDatas)
        {
            coinDatas = new CoinData[coins.Length];
            for (var i = 0; i < coinDatas.Length; ++i)
            {
                coinDatas[i] = new CoinData();
            }
            // The horizontal range of 2 * showPosRangeX is split into one slot per coin. With
            // range 100 and 4 coins, each slot is 50 wide: coin 0 starts in -100 to -50, coin 1 in
            // -50 to 0, and so on.
            showPosUnitRange = showPosRangeX * 2 / coins.Length;
            // Fixed destination 158 units from the left and 60 below the top of the UI.
            _coinUIpos = new Vector2(158, UIModule.instance.actualHeight - 60);
        }

        _curRootPos = Camera.main.WorldToViewportPoint(soldier.transform.position);
        // Uses the point halfway between the soldier's feet and its head as the spawn height.
        var headPos = Camera.main.WorldToViewportPoint(soldier.transform.position + new Vector3(0f, (soldier.getHeadPos().y - soldier.transform.position.y) * 0.5f, 0f));
        _curRootPos.x = UIModule.instance.actualWidth * _curRootPos.x;
        _curRootPos.y = UIModule.instance.actualHeight * _curRootPos.y;
        headPos.x = UIModule.instance.actualWidth * headPos.x;
        headPos.y = UIModule.instance.actualHeight * headPos.y;

        passedTime = 0f;
        _completeCount = 0;
        for (var i = 0; i < coinDatas.Length; ++i)
        {
            coinDatas[i].x = headPos.x + UnityEngine.Random.Range(-showPosRangeX + showPosUnitRange * i, -showPosRangeX + showPosUnitRange * (i + 1));
            coinDatas[i].y = headPos.y + UnityEngine.Random.Range(0, showPosRangeY);
            // Each coin gets its own horizontal speed band. With vx 30, coin 0 draws from -15 to 1
            // and coin 1 from 0 to 16, so the coins spread sideways.
            coinDatas[i].vx = UnityEngine.Random.Range(-vx/2 + vx/2 * i, 1f - vx/2 + vx/2 * (i+1));
            coinDatas[i].vy = UnityEngine.Random.Range(55f, 105f);
            coinDatas[i].status = 0;

            coins[i].anchoredPosition = new Vector2(coinDatas[i].x, coinDatas[i].y);
            coins[i].GetComponent<ImageAnimation>().play(-1);
            coins[i].GetComponent<Image>().color = Color.white;
        }

        TimerManager.instance.addEventListeners(this);
    }
    public void onUpdate()
    {
        // Uses unscaled time so the coins still move when the game's time scale is changed.
        passedTime += Time.unscaledDeltaTime;
        
        for (var i = 0; i < coinDatas.Length; ++i)
        {
            _curCoinData = coinDatas[i];
            var rect = coins[i];
            switch (_curCoinData.status)
            {
                case 0:
                    _curOffset.x = _curCoinData.vx * (Time.unscaledDeltaTime);
                    // Vertical step for this frame: speed decays by halfG per second elapsed,
                    // minus a halfG * dt² term.
                    _curOffset.y = (_curCoinData.vy - halfG * passedTime) * (Time.unscaledDeltaTime) - halfG * (Time.unscaledDeltaTime) * (Time.unscaledDeltaTime);
                    rect.anchoredPosition += _curOffset;
                    // Landing is judged against the soldier's foot height recorded in show.
                    if (rect.anchoredPosition.y < _curRootPos.y)
                    {
                        _curCoinData.status = 1;
                    }
                    break;
                case 1:
                    // First tween: the coin rises to 30 above the feet over yoyoTime. Second
                    // tween: it flies to the UI target over flyToUITime.
                    var mFlyToUISeq = DOTween.Sequence()
                        .Append(DOTween.To(() =>
                        {
                            return rect.anchoredPosition;
                        }, x =>
                        {
                            rect.anchoredPosition = x;
                        }, new Vector2(rect.anchoredPosition.x, _curRootPos.y + 30), yoyoTime).SetEase(Ease.InQuad).SetLoops(1, LoopType.Yoyo))
                        .Append(DOTween.To(() =>
                        {
                            return rect.anchoredPosition;
                        }, x =>
                        {
                            rect.anchoredPosition = x;
                        }, _coinUIpos, flyToUITime)).SetEase(Ease.InOutSine);
                    // The fade starts fadeMoment seconds into the sequence and takes 0.5 s.
                    mFlyToUISeq.Insert(fadeMoment, ColorUtil.doFade(rect.GetComponent<Image>(), 0f, 0.5f));
                    mFlyToUISeq.OnComplete(delegate
                    {
                        _completeCount++;
                        // Only the last coin to finish ends the group, so the score is added once
                        // per show.
                        if (_completeCount >= coins.Length)
                        {
                            TimerManager.instance.removeEventListeners(this);
                            rect.GetComponent<ImageAnimation>().stop(false);
                            GameManager.instance.gamePool.Despawn(transform);
                            GameManager.instance.mainUI.coinRolling.addScore(_score, true);
                        }
                    });
                    // Runs the sequence on unscaled time, matching the falling phase.
                    mFlyToUISeq.SetUpdate(true);
                    // Status 2 keeps the sequence from being built again on later frames.
                    _curCoinData.status = 2;
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
    }

    void OnDisable()
    {
        // Unregisters so a pooled or hidden group stops receiving updates.
        TimerManager.instance.removeEventListeners(this);
    }
}

public class CoinData
{
    public float x;
    public float y;
    public float vx;
    public float vy;
    /// <summary>
    /// 0 is falling, 1 is landed and waiting for its tween, and 2 is tweening.
    /// </summary>
    public int status = 0;
}
