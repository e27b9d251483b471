/*
 * One shop entry showing a coin amount and a button. Clicking the button calls handler with idx.
 * After setVideo, the entry also receives timer updates every frame. These updates refresh its
 * daily view count and countdown and switch the button between disabled, cooling down and ready.
 * The timer listener is removed when the entry is disabled.
 */
using System;
using common;
using UnityEngine;
using UnityEngine.UI;

public class CoinUnit : MonoBehaviour,ITimerEvent
{
    public RectTransform coin;
    public Text          coinTxt;
    public Image         img;
    public Image         btnImg;
    public GameObject    videoImg;

    public Button        btn;
    public Text          btnTxt;

    public Text     counter24;
    
    [HideInInspector]
    public int  idx;
    public Action<int> handler;

    public void setCoin(int coinNum)
    {
        coinTxt.text = coinNum.ToString();
        // Centres the coin icon in the space left beside the text. For example, with the text at x
        // 40 and 60 wide, the icon goes to (210 - 40 - 60 - 31) * 0.5 = 39.5.
        coin.anchoredPosition = new Vector2((210 - coinTxt.rectTransform.anchoredPosition.x - coinTxt.preferredWidth - 31) * 0.5f, coin.anchoredPosition.y);
    }

    public void setVideo()
    {
        TimerManager.instance.addEventListeners(this);
    }

    public void setPrice(string str)
    {
        btnTxt.text = str;

        // An empty price disables the button.
        if (str == string.Empty)
            btn.interactable = false;
        else
            btn.interactable = true;
    }

    public void onClick()
    {
        handler(idx);
    }

    public void onUpdate()
    {
        // Shows views left today out of the daily limit, with the BackgroundTimeCount counter24
        // formatted as a time.
        counter24.text = DataManager.instance.doc["text21"].ToString() + "\n" + BackgroundTimeCount.instance.videoAvailableTime + "/" + GameManager.instance.setting.videoCoinEachDay +
               "(" + NumberUtil.numberToTime(BackgroundTimeCount.instance.counter24, 3) + ")";

        if (BackgroundTimeCount.instance.videoAvailableTime <= 0)
        {
            // No views left: the button is greyed out and disabled, and shows the video icon.
            btnImg.material = GameManager.instance.prefabSetting.imgGrayScale;
            btn.interactable = false;
            btnTxt.gameObject.SetActive(false);
            videoImg.gameObject.SetActive(true);
        }
        else if (BackgroundTimeCount.instance.videoCounter > 0f)
        {
            // Views remain but the cooldown is running: the button is greyed out and disabled, and
            // shows the remaining time instead of the icon.
            btnImg.material = GameManager.instance.prefabSetting.imgGrayScale;
            btn.interactable = false;
            btnTxt.gameObject.SetActive(true);
            btnTxt.text = NumberUtil.numberToTime(BackgroundTimeCount.instance.videoCounter, 2);
            videoImg.gameObject.SetActive(false);
        }
        else
        {
            // Views remain and there is no cooldown: the button is enabled with its normal
            // material.
            btnImg.material = null;
            btn.interactable = true;
            btnTxt.gameObject.SetActive(false);
            videoImg.gameObject.SetActive(true);
        }
    }

    public void OnDisable()
    {
        TimerManager.instance.removeEventListeners(this);
    }
}
