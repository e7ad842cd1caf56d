// Stand-in for the app store's billing plug-in (in-app purchases of coins): every purchase ends unpaid (cancelled) and the
// store never holds a pending purchase. Only a test's own call may make a purchase succeed, by setting TestReceipt; the
// game-server stand-in credits a paid receipt once, after asking the store (Consume).
using System;
using System.Collections.Generic;

public static class StoreBilling
{
    // Set by a test only: the receipt the next purchase is paid with (used once). Null: the purchase is cancelled.
    public static string TestReceipt;
    // The receipts paid and not yet credited by the game server.
    private static readonly HashSet<string> Paid = new HashSet<string>();

    // A purchase paid at the store and not yet consumed: never.
    public static bool HasPendingPurchase { get { return false; } }

    public static void Purchase(string productId, Action<string> paid, Action cancelled)
    {
        string receipt = TestReceipt;
        TestReceipt = null;
        if (receipt == null) cancelled();
        else { Paid.Add(receipt); paid(receipt); }
    }

    // The game server's check of a receipt: true once for a receipt the store has paid.
    public static bool Consume(string receipt)
    {
        return Paid.Remove(receipt);
    }
}
