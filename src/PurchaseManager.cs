/*
 * Drives the in-app crystal purchase flow on top of PurchaseBase.instance. It builds the sellable
 * product list from the cached shop master for the current OS, has the store initialize it and
 * attach receipts of unconsumed purchases, then shows the shop modal. A chosen product is checked
 * with the server, bought through the store (or reused if it already carries a receipt), sent to
 * the server for verification, and consumed in the store before a completion modal shows the
 * crystal gain. requestProduct, currentCrystal and nowPurchasing hold the single purchase in
 * flight between StartPurchase and EndPurchase, and canPurchase keeps the result of the latest
 * initialization.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class PurchaseManager 
{
	/// <summary>
	/// Created lazily by instance and dropped by Reset, so the next access after Reset builds a
	/// fresh manager with empty state.
	/// </summary>
	private static PurchaseManager _instance;

	private AppProductInfo[] allProductList;
	private List<AppProductInfo> needConsumeProductList;
	/// <summary>
	/// Product of the purchase in flight. StartPurchase sets it, OnSuccessedPurchase sets it again
	/// from the store result, and EndPurchase clears it.
	/// </summary>
	private AppProductInfo requestProduct;
	private bool nowPurchasing = false;

	/// <summary>
	/// Crystal count captured when a purchase starts, so the completion modal can show the old and
	/// new totals; it is -1 while no purchase runs.
	/// </summary>
	private int currentCrystal;


	private bool canPurchase = false;

	/// <summary>
	/// Callback given when the list was opened. It runs when the completion modal is closed, and it
	/// is passed on when the list reopens after a checked-transaction error.
	/// </summary>
	private Action successPurchaseAction;
	private Action initAction;

	public PurchaseManager()
	{
	}

	public static PurchaseManager instance
	{
		get{
			if(_instance == null)
			{
				_instance = new PurchaseManager();
			}
			return _instance;
		}
	}

	public static void Reset()
	{
		if(_instance != null)
		{
			_instance = null;
		}
	}

	private bool isPurchaseDebugTool
	{
		get{
			return false;
		}
	}

	private bool isDebugPurchase
	{
		get{
			return false;
		}
	}




	/// <summary>
	/// After a fresh initialization, looks for any product that came back with a receipt, meaning a
	/// store purchase that was never consumed. It then asks the user to open the purchase list,
	/// where selecting that product finishes it without a new store purchase.
	/// </summary>
	public void CheckResore()
	{
		InitPurchaseInfo(delegate() {

			bool hasNoReceiptProduct = false;
			if(allProductList != null)
			{
				for (int i = 0; i < allProductList.Length; i++) {
					if(!string.IsNullOrEmpty(allProductList[i].receipt)){
						hasNoReceiptProduct = true;
					}
				}	
			}

			if(hasNoReceiptProduct){

				AppMgrs.modal.ShowOneBtnModal("課金確認",
					"前回の購入処理が正常に終了しておりません。ご確認下さい",
					OnPushPurchaseItemListButton, ModalDisplayOption.MODAL_TYPE.NORMAL);

			}

		});

	}


	/// <summary>
	/// Rebuilds allProductList from shop master rows whose start and end dates contain the current
	/// time, each with an empty receipt, and hands it to the store. The chain InitPurchaseEnd,
	/// CheckItemConsumed and CheckRestoreConsumeEnd ends in InitEnd. Only one end action is held,
	/// so a second call before the first finishes replaces it.
	/// </summary>
	public void InitPurchaseInfo(Action endAction=null)
	{
		Log("InitPurchaseInfo");
		AppMgrs.access.ShowLoader(DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		initAction = endAction;
		var shopData = Cache.mst.shop[(int)DEFINE_APP.currentOSType];
		var shopProductList = new List<AppProductInfo> ();
		foreach (var shop in shopData.Values) {
			if(!AppDateTime.IsWithIn(shop.startDate,shop.endDate))
				continue;
			var iap = new AppProductInfo(shop.productId,string.Empty);
			if (isDebugPurchase) {
				iap.price = shop.price;
				iap.itemCount = shop.paidQuantity + shop.freeQuantity;
				iap.itemName = shop.name;
				iap.itemDescription = shop.description;
			}
			shopProductList.Add (iap);
		}
		allProductList = shopProductList.ToArray();

		if (isDebugPurchase) {
			InitEnd (true);
			return;
		}


		Log("InitPurchaseInfo:"+shopProductList.Count);


		PurchaseBase.instance.InitPurchase (allProductList, InitPurchaseEnd);
	}

	/// <summary>
	/// Closes initialization: it hides the loader shown in InitPurchaseInfo and sets canPurchase.
	/// The end action runs only on success and is then cleared so it fires once.
	/// </summary>
	private void InitEnd(bool isSuccess)
	{
		AppMgrs.access.HideLoader(DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		canPurchase = isSuccess;
		if (isSuccess && initAction != null) {
			initAction ();
			initAction = null;
		}
	}


	private void InitPurchaseEnd(bool isSuccessed,AppProductInfo[] productList)
	{
		Log("InitPurchaseEnd");
		if(!isSuccessed)
		{
			Log("InitPurchaseEnd:failed");
			InitEnd (false);
			return;
		}

		// A null store list becomes an empty array, so the loop below and the shop modal never see
		// null.
		if (productList == null) {
			allProductList = new AppProductInfo[0];
		} else {
			allProductList = productList;
		}

		// For ids found in the master, the master name and description overwrite the values the
		// store layer filled in.
		foreach (var item in allProductList) {
			var shopData = Cache.mst.shop[(int)DEFINE_APP.currentOSType];
			if(shopData.ContainsKey(item.productId))
			{
				var shop = shopData[item.productId];
				item.itemName = shop.name;
				item.itemDescription = shop.description;
			}
		}

		Log("InitPurchaseEnd:"+GetLogProductList(allProductList));
		// The store layer now copies receipts of pending purchases onto matching entries, which
		// CheckResore and StartPurchaseProduct later rely on.
		PurchaseBase.instance.CheckItemConsumed (allProductList, CheckRestoreConsumeEnd,ErroredCheckConsume);
	}

	private void CheckRestoreConsumeEnd(AppProductInfo[] productList)
	{
		allProductList = productList;
		Log("CheckRestoreConsumeEnd:"+GetLogProductList(allProductList));
		InitEnd (true);
	}

	private void ErroredCheckConsume(string error)
	{
		Log("ErroredCheckConsume:"+error);
		InitEnd (false);
	}



	private void StartPurchase(AppProductInfo product)
	{
		requestProduct = product;
		currentCrystal = Cache.user.param.crystal;

		nowPurchasing = true;
		AppMgrs.access.ShowLoader(DEFINE_APP.ACCESS.LOADER_TYPE.LOADING_GLAY);
	}

	private void EndPurchase()
	{
		requestProduct = null;

		currentCrystal = -1;

		nowPurchasing = false;
		AppMgrs.access.HideLoader(DEFINE_APP.ACCESS.LOADER_TYPE.LOADING_GLAY);
	}




	public void OnPushPurchaseItemListButton()
	{
		OnPushPurchaseItemListButton (null);
	}

	/// <summary>
	/// Entry point of the shop button. Without a birthday (stored as 0), the birthday modal opens
	/// first and its callback re-enters with the same callback, so the list opens only once a
	/// birthday exists. Every opening re-initializes the store before ShowPurchaseItemListModal
	/// runs.
	/// </summary>
	public void OnPushPurchaseItemListButton(Action cb)
	{
		successPurchaseAction = cb;

		if (Cache.user.param.birthday.Equals (0)) {
			AppMgrs.scene.ShowModal (new ProfileBirthdayModalDisplayOption("Prefabs/Modal/Profile/ProfileBirthdayModal", delegate {
				OnPushPurchaseItemListButton(cb);
			}));
			return;
		}

		if(isPurchaseDebugTool)
		{
			AppMgrs.scene.ShowModal (new DebugGainItemModalDisplayOption (null));
			return;
		}
			
		InitPurchaseInfo (ShowPurchaseItemListModal);
	}

	private void ShowPurchaseItemListModal()
	{
		Log("ShowPurchaseItemListModal");
		// Shows a settings message instead of the list when the last initialization did not
		// succeed.
		if (!canPurchase) {
			var modalOption = new ModalDisplayOption ("Prefabs/Modal/Common/OneBtnModal");
			modalOption.option ["message"] = "設定により課金を行う事ができません。\n端末設定で課金設定がOFFになっていないかご確認下さい。";
			AppMgrs.scene.ShowModal (modalOption);
			return;
		}

		// While a purchase is open, the list does not reopen until EndPurchase runs.
		if(nowPurchasing)
		{
			Log("まだ購入処理中です。");
			return;
		}

		Log("ShowPurchaseItemListModal:ShowModal");
		var option = new ShopPurchaseModalDisplayOption (allProductList, OnSelectedPurchaseProduct);
		AppMgrs.scene.ShowModal(option);
	}




	/// <summary>
	/// Rejects a second tap while a purchase or any server access is running. It then asks the
	/// server whether this product may be bought before the store is involved.
	/// </summary>
	private void OnSelectedPurchaseProduct(AppProductInfo product)
	{
		Log("OnSelectedPurchaseProduct");
		if(nowPurchasing)
		{
			Log("OnSelectedPurchaseProduct:nowPurchasing");
			return;
		}
		if(AppMgrs.access.isProcess)
		{
			Log("OnSelectedPurchaseProduct:AppMgrs.access.isProcess");
			return;
		}

		var access = new ApiAccess ("shop/transaction/check",
			new Dictionary<object, object>() { { "product_id", product.productId }
			},
			delegate(ServerAccess _access, AppData _appData)
			{
				StartPurchaseProduct (product);
			},
			delegate(ServerAccess _access, AppData _appData)
			{
				// Server code 6247 shows a cancel-type error modal whose close reopens the list
				// with the same success callback; any other error uses the default handling.
				if (_access.serverResult.code == 6247) {
					Access.ErrorModalTypeCancel(_access, delegate {
						OnPushPurchaseItemListButton(successPurchaseAction);			
					});
					return;
				}
				_access.DoneStatusErrorDefault();
			});
		AppMgrs.access.AccessSet (access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}


	/// <summary>
	/// Marks the purchase as started before anything else, so the guards in
	/// OnSelectedPurchaseProduct reject further taps.
	/// </summary>
	private void StartPurchaseProduct(AppProductInfo product)
	{
		Log ("StartPurchaseProduct:");
		StartPurchase (product);

		if(isDebugPurchase)
		{
			Log ("StartPurchaseProduct:isDebugPurchase");
			OnSuccessedPurchase(product);
			return;
		}

		// A product that already has a receipt was paid for earlier but never consumed, so it goes
		// straight to server verification instead of a new store purchase.
		if(!string.IsNullOrEmpty(product.receipt))
		{
			//確認された購入情報
			OnSuccessedPurchase(product);
			Log("OnSelectedPurchaseProduct:Resore:"+GetLogProduct(product));
			return;
		}

		Log("OnSelectedPurchaseProduct:"+GetLogProduct(product));
		PurchaseBase.instance.PurchaseItem (product, OnSuccessedPurchase, OnFailedPurchase);

	}

	/// <summary>
	/// Sends the store result to the server. The receipt is parsed as JSON, then its Payload string
	/// and that Payload's json string are parsed in turn, so the server gets nested data. If any
	/// step throws, receipt_data stays null while the escaped raw receipt is still sent.
	/// </summary>
	private void OnSuccessedPurchase(AppProductInfo product)
	{
		AppAnalysis.TrackPurchase (product.productId, product.price);
		requestProduct = product;
		object recepit = null;
		try 
		{
			var jsonReceipt = new TreeData(MiniJsonData.Deserialize (requestProduct.receipt));
			if(jsonReceipt.ContainsKey("Payload"))
			{
				jsonReceipt["Payload"] = new TreeData(MiniJsonData.Deserialize ((string)jsonReceipt["Payload"]));
				if(jsonReceipt["Payload"].ContainsKey("json"))
				{
					jsonReceipt["Payload"]["json"] = new TreeData(MiniJsonData.Deserialize ((string)jsonReceipt["Payload"]["json"]));
				}	
			}
			recepit = AppDataDump.GetObject (jsonReceipt);
		} 
		catch (Exception) 
		{
		}

		var body = new Dictionary<object, object> (){
			{"transaction_id",requestProduct.transactionId},{"receipt",WWW.EscapeURL(requestProduct.receipt)}
			,{"receipt_data",recepit}
		};
		// The fourth argument is null; errors reach ErroredPurchaseApi through the fifth.
		var access = new ApiAccess ("shop/transaction",body,SuccessedPurchaseApi,null,ErroredPurchaseApi);
		if(isDebugPurchase){
			body.Clear ();
			body["target_item"] = "paid_coin";
			body["value"] = Cache.user.param.paidCrystal + product.itemCount;
			access = new ApiAccess ("debug/user/gain_item",body,SuccessedPurchaseApi,null,ErroredPurchaseApi);
		}

		AppMgrs.access.AccessSet (access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		Log ("OnSuccessedPurchase:"+GetLogProduct(requestProduct));
	}

	private void SuccessedPurchaseApi(ServerAccess access,AppData data)
	{
		Log ("SuccessedPurchaseApi:"+GetLogProduct(requestProduct));
		if(isDebugPurchase){
			SuccessedConsume ();
			return;
		}
		// Confirms the pending store purchase only after the server has accepted it. Both
		// callbacks lead to SuccessedConsume, so the completion modal appears even when no pending
		// store product is found.
		PurchaseBase.instance.ConsumeItem (requestProduct, SuccessedConsume, SuccessedConsume);
	}

	/// <summary>
	/// Server code 7410 also confirms the pending store purchase, with no callbacks. EndPurchase
	/// waits for the error modal to close, so nowPurchasing stays true until then.
	/// </summary>
	private void ErroredPurchaseApi(ServerAccess access,AppData data)
	{
		Log ("SuccessedPurchaseApi:"+GetLogProduct(requestProduct));

		bool needConsume = false;
		switch(access.serverResult.code){
		case 7410:
			needConsume = true;
			break;
		}

		Access.ErrorModalTypeCancel (access, delegate {
			EndPurchase ();
		});
		
		if(needConsume)
		{
			PurchaseBase.instance.ConsumeItem (requestProduct, null, null);
		}
	}


	/// <summary>
	/// Shows the crystal change from the snapshot taken at start to the cached current value, for
	/// example 100 before and 160 after. currentCrystal is read here before EndPurchase sets it to
	/// -1, so this order must stay.
	/// </summary>
	private void SuccessedConsume()
	{
		var modalOption = new CompleteConsumeModalDisplayOption (
			"Prefabs/Modal/Shop/CompleteConsumeModal",
			DEFINE_APP.CONSUME_MODAL_TYPE.CRYSTAL_PURCHASE,
			DEFINE_APP.ITEM_TYPE.CRYSTAL, 0);

		var consume = new ConsumeModalInfo();
		consume.SetIncrementItemCount(currentCrystal,Cache.user.param.crystal);
		modalOption.SetModalInfo(consume);

		modalOption.action [BTN_TYPE.CANCEL] = new ModalBtnOption ("閉じる", DEFINE_APP.SE_ID.CANCEL, delegate(ModalDisplayOption _opt) {
			if(successPurchaseAction != null)
			{
				successPurchaseAction();
			}
		}, true);
		AppMgrs.scene.ShowModal (modalOption);


		EndPurchase ();
	}


	/// <summary>
	/// Maps the failure reason name passed up by the store layer to an app error. Any other text,
	/// such as the message sent when the store was not initialized, becomes FE71008. The purchase
	/// state is then reset, and the list is re-initialized and shown again.
	/// </summary>
	private void OnFailedPurchase(AppProductInfo product,string error)
	{
		Log("OnFailedPurchase:"+product.productId+":"+error);

		AppError appError;

		if(PurchaseFailureReason.PurchasingUnavailable.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71001;
		else if(PurchaseFailureReason.ExistingPurchasePending.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71002;
		else if(PurchaseFailureReason.ProductUnavailable.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71003;
		else if(PurchaseFailureReason.SignatureInvalid.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71004;
		else if(PurchaseFailureReason.UserCancelled.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71005;
		else if(PurchaseFailureReason.PaymentDeclined.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71006;
		else if(PurchaseFailureReason.DuplicateTransaction.ToString().Equals(error))
			appError=DEFINE_APP.ERROR.FE71007;
		else
			appError=DEFINE_APP.ERROR.FE71008;

		AppMgrs.app.appErrorMgr.ErrorHandler (appError);
		EndPurchase ();
		InitPurchaseInfo (ShowPurchaseItemListModal);

	}


	private string GetLogProduct(AppProductInfo product)
	{
		return "";
	}

	private string GetLogProductList(AppProductInfo[] productList)
	{
		return "";
	}

	private void Log(object message)
	{
	}


}
