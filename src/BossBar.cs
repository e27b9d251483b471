/*
 * Shows a boss health bar. init sets the bar's maximum and its value to the soldier's hp,
 * refreshHP tweens the value, and updatePos leaves the bar where it is.
 */
using UnityEngine;

public class BossBar : MonoBehaviour, IHead
{
    public Bar bar;

    public void init(Soldier sol, Transform root)
    {
        gameObject.SetActive(true);
        bar.maxVal = sol.hp;
        bar.val = sol.hp;
    }

    public void refreshHP(float hp)
    {
        bar.tweenVal(hp);
    }

    public void updatePos(Vector3 pos)
    {
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
