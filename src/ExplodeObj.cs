/*
 * A breakable that, when its explode animation reaches its event frame, reports its power to
 * GameManager and applies the same power to each item in breakList, so one explosion can chain
 * into others.
 */
using UnityEngine;

public class ExplodeObj : BreakableItem
{
    public BreakableItem[] breakList;

    public int power = 3;

    protected override void onExplodeComplete(GameObject go)
    {
        base.onExplodeComplete(go);
    }

    protected override void onExplodeEvent()
    {
        GameManager.instance.onExplode(power);

        for (int i = 0; i < breakList.Length; i++)
        {
            breakList[i].onAttack(new RaycastHit(), power);
        }
    }
}
