using UnityEngine;

/// <summary>
/// In-app coin purchase (child "buycoin" of the GameManager). A receipt the store has paid is kept in PlayerPrefs until the
/// game server has credited it: PaymentChargeCoin { coin_id, receipt } -> res_data { coin, free_coin }.
/// </summary>
public class csBuyCoin2 : MonoBehaviour
{
	public delegate void ClosePop();
	public delegate void CompleteBuyPop();
	public delegate void InvalidBuyPop();

	public event ClosePop evClose;
	public event CompleteBuyPop evCompleteBuyPop;
	public event InvalidBuyPop evInvalidBuyPop;

	public const string kRECEIPT_KEY = "kuserkeyreceipt";

	private bool _isWorking = false;

	public bool IsWorking
	{
		get { return _isWorking; }
	}

	public void buyCoin(int price, int coinId)
	{
		_isWorking = true;
		StoreBilling.Purchase(coinId.ToString(), delegate(string receipt)
		{
			PlayerPrefs.SetString(kRECEIPT_KEY, coinId + ":" + receipt);
			sendPopupRetry();
		}, delegate()
		{
			_isWorking = false;
			if (evClose != null) evClose();
		});
	}

	// Sends the kept receipt to the game server again.
	public void sendPopupRetry()
	{
		_isWorking = true;
		string[] saved = PlayerPrefs.GetString(kRECEIPT_KEY).Split(new char[] { ':' }, 2);
		C.GM().NetMgr.SendPacket(new string[] { "coin_id", saved[0], "receipt", saved[1] }, csNetManager.Url_Type.PaymentChargeCoin, gameObject, receiveData, receiveError);
	}

	// Consumes the purchase the store still holds (PaymentChacker.IsSuspendedPayment): the store holds none.
	public void consumeRetry()
	{
		receiveError(csNetManager.Url_Type.Error, string.Empty);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		JSONObject json = new JSONObject(jsonStr);
		PlayerPrefs.DeleteKey(kRECEIPT_KEY);
		C.GM().GameInfo.StatusInfo.Coin = jsoUtil.jsoIntRead(json, "res_data", "coin") + jsoUtil.jsoIntRead(json, "res_data", "free_coin");
		_isWorking = false;
		if (evCompleteBuyPop != null) evCompleteBuyPop();
		return true;
	}

	// The receipt stays kept; the next login sends it again.
	private bool receiveError(csNetManager.Url_Type type, string jsonStr)
	{
		_isWorking = false;
		if (evInvalidBuyPop != null) evInvalidBuyPop();
		return true;
	}
}
