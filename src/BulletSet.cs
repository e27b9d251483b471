/*
 * Shows the loaded ammo as six icons and a count, along with the current gun's picture, and blinks
 * a warning image when the icons reach zero. Awake pads the icon list to six. setBullets fills
 * icons in proportion to the ammo and starts or stops the warning coroutine. hide stops the
 * blinking, and show starts it again from the last stored count.
 */
using System.Collections.Generic;
using System.Collections;
using common;
using UnityEngine;
using UnityEngine.UI;

public class BulletSet : MonoBehaviour
{
    private Color        empty = new Color(1f, 1f, 1f, 0.25f);
    private Color        full  = Color.white;
    public  GameObject   bulletUnit;
    public  List<GameObject>  bullets;
    public  List<Image>  bulletsImg;
    public  Text         bulletNum;
    public  Image        curGunImg;
    private GameObject   warningObj;
    public  Image        warningBg;
    public  Transform    go;

    private int          _val;
    private Coroutine    _warningCo;

    private void Awake()
    {
        go = transform;

        warningObj = warningBg.gameObject;

        var tmpObj = null as GameObject;
        // Icons already assigned in the inspector are kept; any missing ones are added leftwards,
        // 30 units apart.
        for (var i = bullets.Count; i < 6; i++)
        {
            tmpObj = Instantiate(bulletUnit);
            tmpObj.transform.SetParent(go, false);
            tmpObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30 * i, 0);
            bullets.Add(tmpObj);
        }

        bulletsImg = new List<Image>();
        for (var i = 0; i < bullets.Count; i++)
            bulletsImg.Add(bullets[i].GetComponent<Image>());
    }

    public void setGun(Gun gun)
    {
        // The picture comes from the SpriteRenderer on a Resources prefab at gunProfilePath, and
        // the image is sized to the sprite's pixel rect.
        curGunImg.sprite = Resources.Load<SpriteRenderer>(gun.gunProfilePath).sprite;
        curGunImg.GetComponent<RectTransform>().sizeDelta = new Vector2(curGunImg.sprite.rect.width, curGunImg.sprite.rect.height);
    }

    public void setBullets(int val, int maxVal, int remain, bool showWarning)
    {
        _val = val;

        bulletNum.text = string.Concat("<size=30>",val.ToString(), "</size>");
        if (remain >= 0)
            bulletNum.text += "<color=#ffffff88>/" + remain + "</color>";

        // The count is rounded up, so any remaining bullet lights at least one icon. For example,
        // 5 of 30 gives 1 and 26 of 30 gives ceil(5.2) = 6; only 0 gives none.
        val = (int)Mathf.Ceil(val * 6f / maxVal);

        for (var i = 0; i < val; i++)
        {
            bulletsImg[i].color = full;
        }

        for (var j = val; j < bullets.Count; j++)
        {
            bulletsImg[j].color = empty;
        }

        // 警戒处理
        if (showWarning && val <= 0)
        {
            // A warning already blinking goes on.
            if (!warningObj.activeSelf)
                _warningCo = StartCoroutine(warning());
        }
        else
        {
            // The blinking is stopped whenever icons remain or showWarning is false.
            if (_warningCo != null)
                StopCoroutine(_warningCo);
            warningObj.SetActive(false);
        }
    }

    public void hide()
    {
        if (_warningCo != null)
            StopCoroutine(_warningCo);
        warningObj.SetActive(false);
    }

    public void show()
    {
        // Uses the count stored by the last setBullets call and does not check showWarning.
        if (_val <= 0) 
        {
            if (_warningCo != null)
                StopCoroutine(_warningCo);
            _warningCo = StartCoroutine(warning());
        }
    }

    IEnumerator warning()
    {
        warningObj.SetActive(true);
        while (true)
        {
            ColorUtil.toAlpha(warningBg, 1f);
            // Both waits are multiplied by Time.timeScale: the image is shown for 0.1 s and hidden
            // for 0.05 s at a time scale of 1.
            yield return new WaitForSeconds(0.1f * Time.timeScale);
            ColorUtil.toAlpha(warningBg, 0f);
            yield return new WaitForSeconds(0.05f * Time.timeScale);
        }
    }
}
