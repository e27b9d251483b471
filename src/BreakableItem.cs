/*
 * A sprite object with hit points that breaks when shot and can later be restored. onAttack
 * subtracts power and, once hp reaches zero, blanks the sprite, disables the collider, hides
 * attached objects and plays explode animation 1. That animation is given an event callback and a
 * completion callback, and completion registers the item with PlayBackRecordModule. playBack
 * restores hp and the collider, then brings the sprite back either at once or after animation 1
 * plays again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using PathologicalGames;

public class BreakableItem : MonoBehaviour, IPlayBack
{
    public int hp;
    public int eventIdx = 0;
    public Sprite initSprite;

    public GameObject[] hideWhenExplodeBegin;

    public SpriteAnimation ani;

    protected SpriteRenderer _renderer;
    protected int _initHp;

    public Transform go;
    protected List<Transform> wounds = new List<Transform>();

    void Start()
    {
        go = transform;
        if (ani == null)
        {
            ani = go.GetComponent<SpriteAnimation>();
        }
        _renderer = go.GetComponent<SpriteRenderer>();
        // _initHp is the value playBack restores, so hp must be set before Start runs.
        _initHp = hp;
    }

    public virtual bool onAttack(RaycastHit hit, int power)
    {
        // Returns false only when the item is already broken; any hit that lands returns true,
        // whether or not it kills.
        if (hp <= 0)
        {
            return false;
        }

        hp -= power;

        if (hp <= 0)
        {
            _renderer.sprite = null;

            go.GetComponent<Collider>().enabled = false;
            for (int i = 0; i < wounds.Count; i++)
            {
                wounds[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < hideWhenExplodeBegin.Length; i++)
            {
                hideWhenExplodeBegin[i].SetActive(false);
            }

            ani.play(1, false, onExplodeComplete, eventIdx, onExplodeEvent);
        }

        return true;
    }

    protected virtual void onExplodeEvent()
    {
    }

    protected virtual void onExplodeComplete(GameObject go)
    {
        ani.spr.sprite = null;

        PlayBackRecordModule.instance.addPlayback(this, true);
    }

    public virtual void playBack(bool completeImediatly)
    {
        hp = _initHp;
        go.GetComponent<Collider>().enabled = true;

        if (completeImediatly)
        {
            _renderer.sprite = initSprite;
        }
        else
        {
            ani.play(1, true, delegate(GameObject obj)
            {
                _renderer.sprite = initSprite;
                ani.spr.sprite = null;

                for (int i = 0; i < hideWhenExplodeBegin.Length; i++)
                {
                    hideWhenExplodeBegin[i].SetActive(true);
                }
            }, -1, null);
        }
    }
}
