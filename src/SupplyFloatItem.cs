/*
 * A pooled one-hit supply pickup that moves along a tweened path and gives gas when shot. init
 * resets it for each spawn and starts the move, which despawns the item at the end. onAttack cuts
 * the tween, flashes the sprite and then despawns it. pause, resume and stop let the owning group
 * freeze or remove it, and guide shows a hint partway through its fall.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;

public class SupplyFloatItem : BreakableItem
{
    public Transform umbralla;
    public Transform item;

    public SpriteRenderer itemSpr;

    public Collider col;

    public bool alive;

    private Coroutine _curShinyRoutine;

    private WaitForSeconds waitShiny = new WaitForSeconds(0.1f);

    public Material originMat;

    public Transform tf;

    public Tweener curTween;

    public Coroutine _curGuideRoutine;
    private float _duration;

    public void init(Vector3 initPos, Vector3 endPos, float duration, float delay)
    {
        // Each spawn of a pooled item needs hp, the collider and the tween reset; the original
        // material is captured once so that flashes can restore it.
        hp = 1;
        if (originMat == null)
        {
            originMat = itemSpr.sharedMaterial;
        }

        if (tf == null)
        {
            tf = base.transform;
        }

        col.enabled = true;
        tf.localPosition = initPos;
        curTween = tf.DOLocalMove(endPos, duration).SetDelay(delay).OnComplete(delegate()
        {
            GameManager.instance.gamePool.Despawn(tf);
        });

        _duration = duration;
    }

    /// <summary>
    /// This replaces the base behavior, so there is no explode animation or playback record. A kill
    /// disables the collider and kills the tween so the end-of-path despawn can't fire; hitShiny
    /// despawns the item instead.
    /// </summary>
    public override bool onAttack(RaycastHit hit, int power)
    {
        if (hp <= 0)
        {
            return false;
        }

        hp -= power;
        if (hp <= 0)
        {
            col.enabled = false;

            if (curTween != null)
            {
                curTween.Kill();
            }

            StartCoroutine(hitShiny(3));

            GameManager.instance.onSupply(SupplyType.GAS, tf.position);
        }

        // Any landed hit cancels a pending guide.
        if (_curGuideRoutine != null)
        {
            StopCoroutine(_curGuideRoutine);
            _curGuideRoutine = null;
        }

        return true;
    }

    public void guide()
    {
        _curGuideRoutine = StartCoroutine(startGuide());
    }

    private IEnumerator startGuide()
    {
        // Waits 40% of the fall time stored by init, so init must run before guide.
        yield return new WaitForSeconds(_duration * 0.4f);

        gameObject.AddComponent<Guide>().show(this);
    }

    public bool isAllowedToAttack()
    {
        if (gameObject.activeSelf == false || hp <= 0)
        {
            return false;
        }

        return true;
    }

    public void pause()
    {
        // Only a living item is frozen and hidden; go is the transform cached in
        // BreakableItem.Start.
        if (hp > 0)
        {
            curTween.Pause();
            go.gameObject.SetActive(false);
        }
    }

    public void resume()
    {
        if (hp > 0)
        {
            curTween.Play();
            go.gameObject.SetActive(true);
        }
    }

    public void stop()
    {
        if (curTween != null)
        {
            curTween.Kill();
        }
        curTween = null;

        if (_curShinyRoutine != null)
        {
            StopCoroutine(_curShinyRoutine);
        }

        col.enabled = false;
        itemSpr.material = originMat;
        GameManager.instance.gamePool.Despawn(tf);
    }

    private IEnumerator hitShiny(int num)
    {
        for (int i = 0; i < num; i++)
        {
            itemSpr.material = GameManager.instance.prefabSetting.whiteScale;
            // Scaling by timeScale makes each flash step last 0.05 s of real time while scaled
            // time runs.
            yield return new WaitForSeconds(0.05f * Time.timeScale);
            itemSpr.material = originMat;
            yield return new WaitForSeconds(0.05f * Time.timeScale);
        }
        _curShinyRoutine = null;
        GameManager.instance.gamePool.Despawn(tf);
    }
}
