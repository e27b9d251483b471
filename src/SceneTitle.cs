/*
 * Plays a two-line title reveal: first a stage label made from the "text7" string and a number,
 * then the string passed to show. Each character flickers as random picks from randomString before
 * settling, and the whole line settles within 0.3 seconds of counted time. A looping typing sound
 * plays and the background music is lowered during the reveal; afterwards both are restored and
 * the panel fades out a second later. The builders, lists and counters are shared and reset before
 * each line. Deactivating the object in hide also stops the reveal coroutine, since Unity stops a
 * behaviour's coroutines when its GameObject is deactivated.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SceneTitle : MonoBehaviour
{
    public Text titleText;
    public Text titleText2;
    public string randomString;
    public ImageAnimation ani;
    public ImageAnimation ani2;
    public CanvasGroup cg;
    string _titleStr;
    AudioSource _audio;
    public void hide()
    {
        gameObject.SetActive(false);

        ani.stop(false);
        // A reveal cut short still ends its typing sound and gives the music back.
        if (_audio != null && _audio.loop)
        {
            _audio.loop = false;
            GameManager.instance.audioController.stop(_audio);
            GameManager.instance.audioController.setBgVolume(1f, 0.5f);
        }
    }

    public void show(string str)
    {
        _titleStr = str;
        cg.alpha = 1f;
        // The second line's animation stays hidden until the first line has fully settled.
        ani2.gameObject.SetActive(false);

        StartCoroutine(showAword());
    }

    StringBuilder sb = new StringBuilder();

    float _passedTime = 0;

    WaitForSeconds oneSec = new WaitForSeconds(0.01f);

    int flagIdx;

    List<float> startTimes = new List<float>();
    List<float> endTimes = new List<float>();

    StringBuilder tempSb = new StringBuilder();

    IEnumerator showAword()
    {
        sb.Length = 0;
        _passedTime = 0;
        flagIdx = -1;
        startTimes.Clear();
        endTimes.Clear();

        bool isBreak = false;

        string _str;
        if (GameManager.instance.isRandom)
        {
            // Random mode numbers by randomSceneCount; level 0 shows its index as is, and other
            // levels show index + 1.
            _str = common.DataManager.instance.doc["text7"].ToString() + " " + GameManager.instance.randomSceneCount;
        }
        else
        {
            if (SceneSetting.instance.getCurLevel() == 0)
            {
                _str = common.DataManager.instance.doc["text7"].ToString() + " " + SceneSetting.instance.getCurLevelIdx();
            }
            else
            {
                _str = common.DataManager.instance.doc["text7"].ToString() + " " + (SceneSetting.instance.getCurLevelIdx() + 1);
            }
        }

        // Character i begins to flicker at i * dt * 0.1 and settles at (i + 1) * dt; for an
        // 8-character label dt is 0.0375, so the last character flickers from 0.02625 and settles
        // at 0.3.
        float dt = 0.3f / _str.Length;

        for (int i = 0; i < _str.Length; i++)
        {
            endTimes.Add((i + 1) * dt);
            startTimes.Add(i * dt * 0.1f);
        }

        gameObject.SetActive(true);
        titleText.text = _str;
        // The full text is set first only so preferredWidth can be measured; the x offset keeps
        // the finished line centred in its box while it types in, after which the text is cleared.
        titleText.rectTransform.anchoredPosition = new Vector2(titleText.rectTransform.sizeDelta.x * 0.5f - titleText.preferredWidth * 0.5f, 92f);
        titleText.text = string.Empty;
        ani.gameObject.SetActive(true);
        ani.play(1, false, () => { ani.gameObject.SetActive(false); }, -1);
        // _audio is kept so the end of the reveal, or hide, can stop it; its loop flag doubles as
        // the sign that a reveal is still running.
        _audio = GameManager.instance.audioController.customPlay(GameManager.instance.setting.typeAudio);
        _audio.loop = true;
        GameManager.instance.audioController.setBgVolume(0.3f, 0);

        while (true)
        {
            // Time advances a fixed 0.01 per tick rather than by real elapsed time, so a slow
            // frame rate stretches the reveal instead of skipping characters.
            yield return oneSec;

            tempSb.Length = 0;

            for (int i = 0; i < _str.Length; i++)
            {
                // flagIdx marks the last character copied into sb, so each settled character is
                // appended once and in order; flickering characters are rebuilt in tempSb every
                // tick.
                if (_passedTime >= endTimes[i])
                {
                    if (i > flagIdx)
                    {
                        flagIdx++;
                        sb.Append(_str[i]);

                        if (i + 1 >= _str.Length)
                        {
                            titleText.text = _str;
                            isBreak = true;
                            break;
                        }
                    }
                }
                else if (_passedTime >= startTimes[i])
                {
                    tempSb.Append(randomString[Random.Range(0, randomString.Length)]);
                }
            }

            _passedTime += 0.01f;
            titleText.text = (sb + tempSb.ToString());

            if (isBreak)
                break;
        }

        // Resets the shared state so the second line starts its timing from zero.
        sb.Length = 0;
        _passedTime = 0;
        flagIdx = -1;
        startTimes.Clear();
        endTimes.Clear();
        isBreak = false;

        _str = _titleStr;

        dt = 0.3f / _str.Length;

        for (int i = 0; i < _str.Length; i++)
        {
            endTimes.Add((i + 1) * dt);
            startTimes.Add(i * dt * 0.1f);
        }

        gameObject.SetActive(true);
        titleText2.text = _titleStr;
        titleText2.rectTransform.anchoredPosition = new Vector2(titleText2.rectTransform.sizeDelta.x * 0.5f - titleText2.preferredWidth * 0.5f, 32f);
        titleText2.text = string.Empty;
        ani2.gameObject.SetActive(true);
        ani2.play(1, false, () => { ani2.gameObject.SetActive(false); }, -1);

        while (true)
        {
            yield return oneSec;

            tempSb.Length = 0;

            for (int i = 0; i < _str.Length; i++)
            {
                if (_passedTime >= endTimes[i])
                {
                    if (i > flagIdx)
                    {
                        flagIdx++;
                        sb.Append(_str[i]);

                        if (i + 1 >= _str.Length)
                        {
                            titleText2.text = _str;
                            isBreak = true;
                            break;
                        }
                    }
                }
                else if (_passedTime >= startTimes[i])
                {
                    tempSb.Append(randomString[Random.Range(0, randomString.Length)]);
                }
            }

            _passedTime += 0.01f;
            titleText2.text = (sb + tempSb.ToString());

            if (isBreak)
                break;
        }


        // Stops the looping typing sound and brings the music back to full volume over 0.5
        // seconds.
        _audio.loop = false;
        GameManager.instance.audioController.stop(_audio);
        GameManager.instance.audioController.setBgVolume(1f, 0.5f);

        // cg.alpha fades to 0 after a 1-second hold; show sets it back to 1 before the next
        // reveal.
        DOTween.To(() => cg.alpha, x => cg.alpha = x, 0, 0.5f).SetDelay(1f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
