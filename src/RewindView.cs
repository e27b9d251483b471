/*
 * Offers a rewind after a failure: a panel slides in, then a once-per-second countdown runs, and
 * when it runs out the offer counts as declined and failure is reported. The player can instead
 * pay coins, at a price that doubles with each rewind already bought, or watch a video ad while
 * the video button is shown. An ad, a coin-shop visit or a low-coin popup pauses the countdown,
 * and their end resumes it from the digit on screen. Close, back and play all clear the
 * coin-change callback and stop coroutines before hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class RewindView : MonoBehaviour
{
    public Text countDown;
    public Text costTxt;
    public Text title;
    public RectTransform bg;
    public GameObject content;
    public GameObject playBtn;
    public BuyCoinView coinView;
    public ScoreRolling coin;

    public GameObject videoBtn;
    public RectTransform coinBtn;

    bool _touchable;

    // 대기 시간 루틴
    Coroutine _countDownRoutine;

    // 하나 씩 숫자 차감해서 보여주기
    int curTime;
    public WaitForSeconds onSec = new WaitForSeconds(1f);

    // 되감기 까지 대기 시간을 보여주며 기능 활성화
    public void show(int time)
    {
        _touchable = false;
        title.text = common.DataManager.instance.doc["text18"].ToString();
        gameObject.SetActive(true);
        content.SetActive(true);
        playBtn.SetActive(false);
        countDown.text = GameManager.instance.setting.rewindCountDown.ToString();
        bg.anchoredPosition = new Vector2(-1024, 0);
        // The panel starts off-screen at x -1024 and bounces to the centre after a 1-second delay;
        // the countdown starts and _touchable turns on only when the tween completes, so taps
        // during the slide-in are ignored.
        DOTween.To(() => bg.anchoredPosition, x => bg.anchoredPosition = x, Vector2.zero, 0.5f).SetEase(Ease.OutBounce).SetDelay(1f).OnComplete(() =>
        {
            _countDownRoutine = StartCoroutine(count(GameManager.instance.setting.rewindCountDown));
            _touchable = true;
        });

        coin.showScore(GameManager.instance.setting.myCoin, false, 10);

        coinView.onClose = onClickCoinClose;
        GameManager.instance.setting.onCoinChange = onCoinChange;

        // Price is rewindConsume times 2 to the power of rewindTime, e.g. 100 and 2 rewinds bought
        // gives 100 * 4 = 400; onClickUseCoin checks coins against the same formula.
        costTxt.text = (GameManager.instance.setting.rewindConsume * Mathf.Pow(2, GameManager.instance.rewindTime)).ToString();

        // Once a video has been used, its button is hidden and the coin button is centred at x 0;
        // otherwise the coin button moves to x -120 to sit beside it.
        if (GameManager.instance.useVideo)
        {
            videoBtn.SetActive(false);
            coinBtn.anchoredPosition = new Vector2(0, coinBtn.anchoredPosition.y);
        }
        else
        {
            videoBtn.SetActive(true);
            coinBtn.anchoredPosition = new Vector2(-120, coinBtn.anchoredPosition.y);
        }
    }

    // 무시 버튼 - 게임 오버
    public void onClickClose()
    {
        if (!_touchable)
            return;

        // The coin-change callback is let go whenever the view hides: here, on back and on play.
        GameManager.instance.setting.onCoinChange = null;
        StopAllCoroutines();
        GameManager.instance.onFail();
        gameObject.SetActive(false);
    }

    // << 버튼 - 인트로 화면으로.
    public void onClickBack()
    {
        if (!_touchable)
            return;

        GameManager.instance.setting.onCoinChange = null;
        StopAllCoroutines();
        GameManager.instance.onClickBack();
        gameObject.SetActive(false);
    }

    // 동영상 보기 버튼
    public void onClickVideo()
    {
        if (!_touchable)
            return;

        if (Vungle.isAdvertAvailable())
        {
            // onAdStart pauses the countdown; onAdFinish either unlocks play or resumes the
            // countdown.
            MyVungleManager.instance.playAd(onAdStart, onAdFinish);
        }
        else
        {
            ProBoxModule.instance.show(common.DataManager.instance.doc["text22"].ToString());
        }
    }

    // 동영상 보기 끝. 성공 했으면 되감기.
    private void onAdFinish(AdFinishedEventArgs args)
    {
        // A fully watched ad swaps the content for the play button, so the rewind happens when the
        // player presses it, and sets useVideo so the video button is hidden the next time show
        // runs.
        if (args.IsCompletedView)
        {
            content.SetActive(false);
            playBtn.SetActive(true);

            GameManager.instance.useVideo = true;
        }
        else
        {
            startCounting();
        }
    }

    // 카운팅 멈추기
    private void stopCounting()
    {
        StopCoroutine(_countDownRoutine);
    }

    // 카운팅 시작
    private void startCounting()
    {
        // count shows a digit and then decrements curTime, so adding 1 shows the paused digit
        // again: paused after showing 3, curTime is 2, and count(3) shows 3, 2, 1 before closing.
        _countDownRoutine = StartCoroutine(count(curTime + 1));
    }

    // 동영상 보기 시작
    private void onAdStart()
    {
        StopCoroutine(_countDownRoutine);
    }

    // 코인 사용 버튼
    public void onClickUseCoin()
    {
        if (!_touchable)
            return;

        // When coins fall short, OK opens the coin shop, whose close callback (wired in show)
        // resumes counting, and cancel resumes counting directly.
        if (GameManager.instance.setting.myCoin < GameManager.instance.setting.rewindConsume * Mathf.Pow(2, GameManager.instance.rewindTime))
        {
            // 코인 부족... 팝업 띄우기
            PopUpBoxData pop = new PopUpBoxData();

            pop.content = common.DataManager.instance.doc["text24"].ToString();
            pop.okTxt = common.DataManager.instance.doc["text25"].ToString();

            pop.okHandler = () =>
            {
                coinView.show();
            };

            pop.cancelHandler = () =>
            {
                startCounting();
            };

            PopUpBox.instance.show(pop);
            stopCounting();
        }
        else
        {
            // Logs the price multiplier and a "level_index" tag.
            Obberel.AppLogger.onUse("back_coin", (int)Mathf.Pow(2, GameManager.instance.rewindTime), SceneSetting.instance.getCurLevel().ToString() + "_" + SceneSetting.instance.getCurLevelIdx().ToString());

            // The int returned by buyRewind is shown directly as the new coin total; incrementing
            // rewindTime afterwards doubles the next price.
            coin.showScore(GameManager.instance.setting.buyRewind(), false, 5);
            GameManager.instance.rewindTime++;
            onClickPlay();
            // 되감기
        }
    }

    public void onClickCoin()
    {
        if (!_touchable)
            return;

        coinView.show();
        stopCounting();
    }

    public void onClickCoinClose()
    {
        startCounting();
    }

    // 되감기 실행
    public void onClickPlay()
    {
        // Leaves through the same GameManager.onClickBack call as the back button; _touchable is
        // cleared so no further button works until the next show.
        if (!_touchable)
            return;

        GameManager.instance.setting.onCoinChange = null;
        StopAllCoroutines();
        gameObject.SetActive(false);
        GameManager.instance.onClickBack();
        _touchable = false;
    }

    // 되감기 대기 시간 카운터
    IEnumerator count(int time)
    {
        // curTime is shared with startCounting so a pause can resume from it; the loop shows time
        // down to 1 with a sound each second, then closes as a failure.
        curTime = time;
        for (int i = 0; i < time; i++)
        {
            countDown.text = (curTime--).ToString();
            GameManager.instance.audioController.play(GameManager.instance.setting.countDownAudio);
            yield return onSec;
        }

        onClickClose();
    }

    // 코인 정보가 바뀔때
    private void onCoinChange(int val)
    {
        // Coin changes made while this view is open roll the display up in steps of 10.
        coin.showScore(val, true, 10);
    }
}
