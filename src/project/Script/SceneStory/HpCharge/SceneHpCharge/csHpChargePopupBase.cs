/*
 * Base for the HP charge popups. It holds the caller's callbacks, loads popup prefabs by type name
 * and sends the request that turns coins into HP. showHpChargePopup chooses between a coin
 * purchase recommendation and the default coin-to-HP popup, and attaches the caller's callbacks to
 * what it creates. Subclasses call sendChargeHp. receiveData writes the new coin, HP and recovery
 * times into status info, fires evComplete and then calls OnBack. The button handlers forward to
 * the stored callbacks.
 */
using UnityEngine;
using System;

public class csHpChargePopupBase : csPopupComponentBase {

	public delegate void FinishedProc();

	/// <summary>
	/// Each handler that fires one of these events checks it for null first, so callbacks that were
	/// never set are skipped.
	/// </summary>
	public event FinishedProc	evCancel;
	public event FinishedProc	evComplete;
	public event FinishedProc	evFreeCharge;
	public event FinishedProc	evMoveShop;

	/// <summary>
	/// HP the caller needs, set through setData; it stays 0 if setData is never called.
	/// </summary>
	protected int _requiredHp = 0;

	public enum Scene{
		Story,
		Shop,
		Top
	}

	public void setData(int needHp)
	{
		_requiredHp = needHp;
	}

	public static T createInstanceFromPrefab<T>() where T : UnityEngine.Component
	{
		string prefabName = typeof(T).ToString();
		// Drops the first two characters of the type name, so csCoinToHpDefaultPopup loads the
		// prefab named CoinToHpDefaultPopup.
		prefabName = prefabName.Substring(2);
		T obj = csAssistFunc.LoadTargetProjectPrefab<T>(C.MAINROOT(), "Ticket", prefabName);
		
		return obj;
	}
	
	public static csHpChargePopupBase showHpChargePopup(Scene scene
	                                                    , int curCoin
	                                                    , int needHp
	                                                    , bool isAutoUseHp
	                                                    , string sceMasterid
	                                                    , FinishedProc evCancel
	                                                    , FinishedProc evComplete
	                                                    , FinishedProc evFreeCharge)
	{
		// Passes null for the shop callback, so OnMoveShop falls back to OnMoveShopOnly.
		return showHpChargePopup(scene, curCoin, needHp, isAutoUseHp, sceMasterid, evCancel, evComplete, evFreeCharge, null);
	}
	
	public static csHpChargePopupBase showHpChargePopup(Scene scene
	                                                    , int curCoin
	                                                    , int needHp
	                                                    , bool isAutoUseHp
	                                                    , string oldSceneNo
	                                                    , FinishedProc evCancel
	                                                    , FinishedProc evComplete
	                                                    , FinishedProc evFreeCharge
	                                                    , FinishedProc evMoveShop)
	{
		
		csHpChargePopupBase comp = null;

		// Coins only need to cover the HP shortfall. Needing 5 HP with 2 in hand gives 3, so a
		// balance of 2 coins leads to the recommendation and a balance of 3 to the default popup.
		int needSubHp = needHp - C.GM().GameInfo.StatusInfo.HP;
		// On a shortfall, the recommendation lookup gets the first 8 characters of oldSceneNo (the
		// length of "00_00_00") and the full value. A null or empty oldSceneNo is passed as it is.
		if (needSubHp > C.GM().GameInfo.StatusInfo.Coin) {

			//課金誘導ポップアップ

			// 推奨コイン情報を取得
			var recInfo = C.GM().StrMgr.SceSubAttribute.getRecomandCoinNoTicket(
                              !string.IsNullOrEmpty(oldSceneNo) ? oldSceneNo.Substring(0, ("00_00_00").Length) : oldSceneNo
			                , oldSceneNo, C.GM().GameInfo.StatusInfo.isHavepurchaseHistory, C.GM().GameInfo.StatusInfo.isHavePurchaseHistoryToday);
			// 推奨コインポップアップ生成
			var popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			// ポップアップ終了処理
			// 課金せずにキャンセルしたとき
			popup.evCancel += () =>
			{
				if(evCancel != null)
				{
					evCancel();
				}
			};
			// 課金などのイベントを追加してコイン片方で購入した時用
			popup.evFinishedBuyCoin += () =>
			{
				// 課金でコインが不足したならキャンセルと同じ
				if (needSubHp > C.GM().GameInfo.StatusInfo.Coin) {
					// Compares the shortfall with the balance after the purchase. If it is now
					// enough, the method reopens itself through the overload without a shop
					// callback, with the same other callbacks.
					if(evCancel != null)
					{
						evCancel();
					}
				}else{
					// HP購入ダイアログを起動
					showHpChargePopup(scene, curCoin, needHp, isAutoUseHp, oldSceneNo
					                  , evCancel,evComplete,evFreeCharge);
				}
				
			};
			// データ手渡し
			popup.setData(recInfo, oldSceneNo, string.Empty);
		}
		else
		{
			// In the other branch comp stays null, so the method returns null and the caller's
			// callbacks are reached only through the recommendation popup.
			comp = createInstanceFromPrefab<csCoinToHpDefaultPopup>();
		}

		if(comp != null){
			comp.setData(needHp);
			// Assigning with = replaces any handlers already on these events; the language allows
			// it because this code is inside the declaring class.
			comp.evCancel = evCancel;
			comp.evComplete = evComplete;
			comp.evFreeCharge = evFreeCharge;
			comp.evMoveShop = evMoveShop;
		}
	
		return comp;
	}
	
	
	protected override void Awake ()
	{
		base.Awake ();
		
		// Puts this popup's panel one above the current foreground depth so it draws over what is
		// open. A popup without a UIPanel keeps its depth.
		int depth = getForegroundDepth();
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			panel.depth = depth + 1;
		}
	}
	
	void OnDestroy()
	{
	}

	/// <summary>
	/// Closes without firing evCancel, for paths that report their own result.
	/// </summary>
	public void OnCloseOnly()
	{
		OnBack();
	}
	
	public void OnClose()
	{
		// evCancel runs first, then OnBack.
		if(evCancel != null)
		{
			evCancel();
		}
		
		OnBack();
	}
	
	public void OnComplete()
	{
		if(evComplete != null)
		{
			evComplete();
		}
	}
	
	public void OnMoveShop()
	{
		// Without an evMoveShop callback, the popup goes to the shop itself and clears the scene
		// stack first.
		if(evMoveShop != null)
		{
			evMoveShop();
		}else{
			OnMoveShopOnly();
		}
	}

	public void OnMoveShopOnly()
	{
		GM.ClearSceneStack();
		
		GM.MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
	}
	
	public void OnFreeCharge()
	{
		if(evFreeCharge != null)
		{
			evFreeCharge();
		}
	}

	//HP回復を送る
	protected void sendChargeHp(int num)
	{
		// The request carries the fixed item_id and num as cnt; the reply comes back to
		// receiveData.
		string[] parm = {
			
			// 商品ID
			"item_id" , "10000",
			// 商品数,
			"cnt", num.ToString()
		};
		GM.NetMgr.SendPacket(parm, csNetManager.Url_Type.ShopBuyDirectItem, this.gameObject,  receiveData);
	}
	
	//HP回復の受信
	private bool receiveData(csNetManager.Url_Type type,string jsonStr)
	{
		// Returns false for an empty reply. Any non-empty reply returns true, including one whose
		// result check fails.
		if (jsonStr == null || jsonStr.Equals(String.Empty))
		{
			return false;
		}
		JSONObject jsonO = new JSONObject(jsonStr);
		if(jsoUtil.jsoResultCheck(jsonO)){
			
			switch(type)
			{
			case csNetManager.Url_Type.ShopBuyDirectItem:

				//購入したコインを反映する
				int coin = jsoUtil.jsoIntRead(jsonO, "res_data", "coin");
				int free = jsoUtil.jsoIntRead(jsonO, "res_data", "free_coin");
				
				// The stored balance is the sum of the paid and free coins in the reply.
				GM.GameInfo.StatusInfo.Coin = coin + free;

				string hp = jsoUtil.jsoStringRead(jsonO, "res_data", "hp");
				string ticket_update_time = jsoUtil.jsoStringRead(jsonO, "res_data", "ticket_update_time");
				string ticket_update_max_time = jsoUtil.jsoStringRead(jsonO, "res_data", "ticket_update_max_time");

				// HP arrives as a string and is converted with csAssistFunc.ToInt.
				GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = ticket_update_time;
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = ticket_update_max_time;
	
				// evComplete runs before OnBack.
				OnComplete();
				OnBack();
				

				break;
				
				
			}
		}
		else {
			//エラーはコールバックの先に送り２重ポップアップを防止する
			
		}	
		return true;
	}
	



}
