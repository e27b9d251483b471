/*
 * Shows a box and plays its jump animation. onPlayEnd hides the box and runs onEnd. showWarning
 * fills the text43 string with the gift-coin setting and shows it in a pop-up.
 */
using System;
using common;
using UnityEngine;

public class BoxView : MonoBehaviour
{
    public Animator openAni;
    public System.Action   onEnd;

    public void show()
    {
        gameObject.SetActive(true);
        openAni.Play("jump");
    }

    public void onPlayEnd()
    {
        gameObject.SetActive(false);
        onEnd();
    }

    public void showWarning()
    {
        var mContent = TextUtil.toRichText(DataManager.instance.doc["text43"].ToString(), GameManager.instance.setting.giftCoin.ToString());
        ProBoxModule.instance.show(mContent);
    }
}
