// Stand-in for the CrazyAntIAP billing SDK: it answers unpaid, so no price is ever reported and no purchase ever completes.
using UnityEngine;

public static class CrazyAntIAP
{
    /// The callbacks are never called: the stand-in store has no prices and no transactions.
    public static void InitQueryFinishCallback(System.Action<string> callback) { }

    public static void InitTransactionFinishCallback(System.Action<string> callback) { }

    public static void QueryPrice(string productId) { Debug.Log("CrazyAntIAP stand-in: no price for " + productId); }

    public static void Buy(string productId) { Debug.Log("CrazyAntIAP stand-in: purchase of " + productId + " not completed"); }
}
