using UnityEngine;
using System.Collections.Generic;

// The shop page: a row (name and price, named after its id) for each sale of the tab. The Gem tab's coin packs (t_coins) are
// bought with money through GM.BuyCoin; the items (t_items) and packages (t_package) with coins: ShopBuyGeneralItem /
// ShopBuyPackageItem {sale_id, item_id, cnt} -> res_data {coin, free_coin, item_id, cnt}, or an error's res_message.
public class csShopPage : csFullSCComponentBase {
	[SerializeField] private UIGrid _grid;
	private csShop.ShopPageTab _tab;
	private Dictionary<string, Dictionary<string, string>> _sales;

	public void Init(csShop.ShopPageTab tab) {
		_tab = tab;
		// Gem reads the coin packs and ItemPackage the packages. Any other tab reads the items.
		_sales = tab == csShop.ShopPageTab.Gem ? GM.StrMgr.Coin.Dic : tab == csShop.ShopPageTab.ItemPackage ? GM.StrMgr.Package.Dic : GM.StrMgr.Items.Dic;
		foreach (Transform row in _grid.transform) Destroy(row.gameObject);
		foreach (KeyValuePair<string, Dictionary<string, string>> sale in _sales) {
			UILabel row = NGUITools.AddChild<UILabel>(_grid.gameObject);
			// The row's name is the sale id. OnBuy looks the id up in _sales, so an id not in the
			// current tab throws.
			row.name = sale.Key;
			// Gem rows show the money price. Other rows put the coin cost into IT000013's @d.
			row.text = sale.Value["name"] + (tab == csShop.ShopPageTab.Gem ? " ¥" + sale.Value["price"] : " " + csGameManager.GetString("IT000013").Replace("@d", sale.Value["coin"]));
		}
		_grid.Reposition();
	}

	protected override void Start() {
		// Added in Start and removed in OnDestroy, so a destroyed page is not called after a
		// purchase.
		GM.BuyCoin.evCompleteBuyPop += evCompleteBuyPop;
	}

	private void OnDestroy() {
		GM.BuyCoin.evCompleteBuyPop -= evCompleteBuyPop;
	}

	// A row's button: buys the sale of that id.
	public void OnBuy(string id) {
		Dictionary<string, string> sale = _sales[id];
		if (_tab == csShop.ShopPageTab.Gem) {
			GM.BuyCoin.buyCoin(csAssistFunc.ToInt(sale["price"]), csAssistFunc.ToInt(id));
			return;
		}
		int coin = GM.GameInfo.StatusInfo.Coin;
		// @d1 is the current coins and @d2 the coins left, e.g. 500 and cost 120 -> 380.
		string message = csGameManager.GetString("SH000016").Replace("@s", sale["name"]).Replace("@d1", coin.ToString()).Replace("@d2", (coin - csAssistFunc.ToInt(sale["coin"])).ToString());
		csPopup.showPopupYESNO(string.Empty, string.Empty, message, delegate(string key) {
			// Each purchase is one unit.
			string[] param = { "sale_id", id, "item_id", sale["item_id"], "cnt", "1" };
			GM.NetMgr.SendPacket(param, _tab == csShop.ShopPageTab.ItemPackage ? csNetManager.Url_Type.ShopBuyPackageItem : csNetManager.Url_Type.ShopBuyGeneralItem, gameObject, receiveData, receiveError);
		}, null, csGameManager.GetString("SH000017"), csGameManager.GetString("SH000018"));
	}

	public void OnMovePrev() {
		GM.MovePrevScene();
	}

	private void evCompleteBuyPop() {
		csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		JSONObject json = new JSONObject(jsonStr);
		csGameManager.jsoParsingUserItem(json);
		// The balance counts both paid and free coin, e.g. 300 + 50 -> 350.
		GM.GameInfo.StatusInfo.Coin = jsoUtil.jsoIntRead(json, "res_data", "coin") + jsoUtil.jsoIntRead(json, "res_data", "free_coin");
		csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("SH000019"), null);
		return true;
	}

	private bool receiveError(csNetManager.Url_Type type, string jsonStr) {
		csPopup.showPopupOK(string.Empty, string.Empty, jsoUtil.jsoStringRead(new JSONObject(jsonStr), "res_message"), null);
		return true;
	}
}
