/*
 * Writes a coin count into a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinSet : MonoBehaviour
{
    public GameObject coin;
    public Text       coinTxt;

    public void setCoin(int num)
    {
        coinTxt.text = num.ToString();
    }
}
