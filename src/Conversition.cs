/*
 * Runs a dialogue panel through the Animator's status values 0, 2 and 1. show resets the panel and
 * sets status 0, but nothing responds to clicks until startConversition shows the first line.
 * clickNext advances through talkList, and clickSkip jumps to hide. hide sets status 2 and waits
 * 1.8 s. It then deactivates the panel, sets status 1 and calls GameManager.endConverstion.
 */
using System;
using System.Collections;
using common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Conversition : MonoBehaviour
{
    public Animator       ani;
    public Text           talkTxt;
    public SpriteRenderer headSpr;
    public Text           skipTxt;

    private DramaTalk     _talk;
    private int           _curIdx;
    private bool          _conversitionStart;

    private void Start()
    {
        skipTxt.text = DataManager.instance.doc["text17"].ToString();
    }

    public void show(DramaTalk talk)
    {
        ani.SetInteger("status", 0);
        gameObject.SetActive(true);
        _talk = talk;
        _curIdx = 0;
        talkTxt.text = string.Empty;

        _conversitionStart = false;
    }

    public void startConversition()
    {
        // A second call does not reset the line shown.
        if (_conversitionStart)
            return;

        _conversitionStart = true;

        setIdx();
    }

    public void clickNext()
    {
        if (!_conversitionStart)
            return;

        _curIdx++;
        // Going past the last line closes the dialogue, the same as skipping.
        if (_curIdx >= _talk.talkList.Count)
        {
            hide();
            return;
        }

        setIdx();
    }

    public void hide()
    {
        talkTxt.text = string.Empty;
        ani.SetInteger("status", 2);
        // The 1.8 s wait uses WaitForSeconds, so it follows the game's time scale.
        StartCoroutine(delaycall(1.8f, delegate
        {
            gameObject.SetActive(false);
            ani.SetInteger("status", 1);
            GameManager.instance.endConverstion();
            // The flag stays set during the wait, and is cleared only once the panel is closed.
            _conversitionStart = false;
        }));
    }

    private void setIdx()
    {
        // The portrait comes from the SpriteRenderer on a Resources prefab, and talkTxt is a key
        // looked up in DataManager's doc.
        headSpr.sprite = Resources.Load<SpriteRenderer>(_talk.talkList[_curIdx].headImgPath).sprite;
        talkTxt.text = DataManager.instance.doc[_talk.talkList[_curIdx].talkTxt].ToString();
    }

    public void clickSkip()
    {
        if (!_conversitionStart)
            return;
        hide();
    }

    IEnumerator delaycall(float delay, UnityAction callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
