using UnityEngine;

// Unfinished coin purchases, checked at login.
public static class PaymentChacker
{
	// A receipt the store has paid that the game server has not credited yet.
	public static bool ProductInfoCheck()
	{
		return PlayerPrefs.HasKey(csBuyCoin2.kRECEIPT_KEY);
	}

	// A purchase paid at the store and not yet consumed.
	public static bool IsSuspendedPayment
	{
		get { return StoreBilling.HasPendingPurchase; }
	}
}
