/*
 * Opens the shop page on the tab given by the swap data's init type, or on Gem when there is no
 * swap data.
 */
using UnityEngine;

public class csShop : csSceneBase{
	public enum ShopPageTab : int{
		Gem = 0
	,	Item = 1
	,	ItemDetail = 2
	,	ItemPackage = 3
	}
	
	private ShopPageTab _initTab = ShopPageTab.Gem;
	private csSceneSwapData _swapData = null;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		_swapData = GM.CheckSwapData<csSceneSwapData>();

		if (_swapData != null) {
			_initTab = (ShopPageTab)_swapData.SceneInitType;
		}

		// ObjectPage must have a csShopPage here; it is not null-checked.
		csShopPage shopPage = ObjectPage.GetComponent<csShopPage>();
		shopPage.Init(_initTab);
	}
	
	protected override void Start () {
		base.Start();
	}
	
	protected override void Update () {
		base.Update();
	}
}
