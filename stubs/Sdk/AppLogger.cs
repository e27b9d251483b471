// Stand-in for the Obberel.AppLogger analytics SDK: records nothing outside, one log line per event.
using UnityEngine;

namespace Obberel
{
    public static class AppLogger
    {
        public static void onSubStart(string level) { Debug.Log("AppLogger stand-in: onSubStart " + level); }

        public static void onUse(string item, int amount, string level) { Debug.Log("AppLogger stand-in: onUse " + item + " " + amount + " " + level); }

        public static void onBuy(string channel, string productId, int count, int price, string level)
        { Debug.Log("AppLogger stand-in: onBuy " + channel + " " + productId + " " + count + " " + price + " " + level); }
    }
}
