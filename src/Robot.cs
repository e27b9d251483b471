/*
 * A breakable that, once its explode animation finishes and it is recorded for playback, asks
 * GameManager to change the gun to gunType.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteAnimation))]
[RequireComponent(typeof(SpriteRenderer))]
public class Robot : BreakableItem
{
    public int gunType;
    public Transform bonusObj;

    protected override void onExplodeComplete(GameObject go)
    {
        base.onExplodeComplete(go);

        GameManager.instance.onChangeGun(gunType);
    }
}
