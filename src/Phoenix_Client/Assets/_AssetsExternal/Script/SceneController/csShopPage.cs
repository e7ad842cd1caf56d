using UnityEngine;

public class csShopPage : MonoBehaviour {
	public void Init(csShop.ShopPageTab tab) {
		throw new System.NotImplementedException("opens the shop on the tab: lists the coin and item sales and buys them");
	}
}
