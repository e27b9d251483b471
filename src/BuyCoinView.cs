/*
 * Runs the coin shop panel. On the first show it wires one video-reward unit and one purchase unit
 * per price entry. Clicking a purchase unit calls CrazyAntIAP.Buy with that unit's product id.
 * Clicking the video unit plays a Vungle ad, and a fully watched ad is reported through
 * onVideoComplete. Both show and hide record a BackgroundTimeCount time, and hide runs onClose.
 */
using System;
using common;
using UnityEngine;

public class BuyCoinView : MonoBehaviour
{
    public CoinUnit videoCoinUnit;
    public CoinUnit[] coinList;
    public System.Action onClose;
    private bool isInit;


    public void init()
    {
        // Units are wired on the first call only; later shows reuse them.
        if (isInit)
            return;

        isInit = true;

        videoCoinUnit.setVideo();
        videoCoinUnit.handler = onClickVideo;

        videoCoinUnit.setCoin(GameManager.instance.setting.videoCoin);

        var price = string.Empty;
        for (var i = 0; i < coinList.Length; i++)
        {
            price = GameManager.instance.setting.getPrice(i);
            // An empty price becomes the text "undefined", so CoinUnit.setPrice gets a non-empty
            // string and keeps the button interactable.
            if (price == string.Empty)
                price = "undefined";

            coinList[i].idx = i;
            coinList[i].setPrice(price);
            coinList[i].handler = onClickIAP;
            coinList[i].setCoin(GameManager.instance.setting.IPACoins[i]);
        }
    }

    public void show()
    {
        BackgroundTimeCount.instance.Record();
        gameObject.SetActive(true);
        init();
        // Registers the video unit for timer updates again on each show, because CoinUnit removes
        // its listener in OnDisable.
        videoCoinUnit.setVideo();
    }

    public void hide()
    {
        BackgroundTimeCount.instance.Record();
        gameObject.SetActive(false);
        if (onClose != null)
            onClose();
    }

    public void onClickIAP(int idx)
    {
        CrazyAntIAP.Buy(GameManager.instance.setting.IPAProductIds[idx]);
    }

    public void onClickVideo(int idx)
    {
        // When no video views remain for the day, the click is ignored.
        if (BackgroundTimeCount.instance.videoAvailableTime <= 0)
            return;

        if (Vungle.isAdvertAvailable())
        {
            MyVungleManager.instance.playAd(null, onAdFinish);
        }
        else
            ProBoxModule.instance.show("advert is not ready!");
    }

    private void onAdFinish(AdFinishedEventArgs args)
    {
        // Only a completed view calls onVideoComplete; a skipped ad gives nothing.
        if (args.IsCompletedView)
        {
            GameManager.instance.setting.onVideoComplete();
        }
    }
}
