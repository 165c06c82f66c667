/*
 * Implements PurchaseBase with Unity IAP as the store listener. Products are cached by id in
 * productInfoDict across calls and registered as consumables, and the store's asynchronous
 * OnInitialized or OnInitializeFailed answers the callback saved by InitPurchase. Products that
 * carry a receipt, whether found at initialization or delivered by ProcessPurchase, are held in
 * _successedShopProductInfo as pending until ConsumeItem confirms them, and CheckItemConsumed
 * copies their receipts onto the caller's list. Purchase callbacks are stored for each purchase
 * and called from ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.Purchasing;




public class PurchaseUnityInApp : PurchaseBase,IStoreListener
{
	private const string GOOGLE_PLAY_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";


	private IStoreController _storeController;     
	private IExtensionProvider _extensionProvider;

	private Action<AppProductInfo> PurchaseSuccessedCallBack;
	private Action<AppProductInfo,string> PurchaseFailedCallBack;

	private Action ConsumeSuccessedCallBack;
	private Action ConsumeFailedCallBack;


	/// <summary>
	/// Caller product objects keyed by product id. Entries persist across initializations, and the
	/// same objects are returned to callers, so price, title and receipt changes made here reach
	/// them.
	/// </summary>
	private Dictionary<string,AppProductInfo> productInfoDict;

	/// <summary>
	/// Store products with a receipt, keyed by store-specific id, waiting for confirmation in
	/// ConsumeItem.
	/// </summary>
	private Dictionary<string,Product> _successedShopProductInfo;


	/// <summary>
	/// Copies the pending products into a new array on each call.
	/// </summary>
	public Product[] successedProductList
	{
		get{
			Product[] products = new Product[_successedShopProductInfo.Count];
			_successedShopProductInfo.Values.CopyTo (products, 0);
			return products;
		}
	}

	public bool isInitialized
	{
		get
		{
			return _storeController != null;
		}
	}

	private string GetReceipt(string receipt)
	{

		return receipt;
	}

	private Action<bool, AppProductInfo[]> successedInit;

	/// <summary>
	/// Only product ids not yet cached are added to the builder as consumables. Any new id starts
	/// Unity IAP initialization, and its listener methods answer initSuccessed later. With nothing
	/// new, the caller is answered at once: with the cached products when the store is ready, and
	/// with false otherwise.
	/// </summary>
	public override void InitPurchase(AppProductInfo[] allProducts,Action<bool,AppProductInfo[]> initSuccessed)
	{
		Log ("InitPurchase");
		successedInit = initSuccessed;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GOOGLE_PLAY_PUBLIC_KEY);

        if(productInfoDict==null)
		{
			productInfoDict = new Dictionary<string, AppProductInfo> ();
		}

		if(_successedShopProductInfo==null)
		{
			_successedShopProductInfo = new Dictionary<string, Product> ();
		}

		bool hasNewProduct = false;
		foreach (AppProductInfo product in allProducts) {
			if(productInfoDict.ContainsKey(product.productId))
				continue;
			hasNewProduct = true;
			builder.AddProduct(product.productId, ProductType.Consumable);
			productInfoDict.Add (product.productId, product);
			
		}

		if(hasNewProduct)
		{
			Log("builder:"+JsonUtility.ToJson(builder));
			UnityPurchasing.Initialize (this, builder);
			return;
		}

		if(initSuccessed!=null)
		{
			Log("initSuccessed != null");
			if(isInitialized)
			{
				Log("productInfoDict:"+JsonUtility.ToJson(productInfoDict));
				AppProductInfo[] products = new AppProductInfo[productInfoDict.Count];
				productInfoDict.Values.CopyTo (products, 0);
				initSuccessed (true, products);
			}
			else
			{
				foreach (var item in allProducts) {
					Log("allProducts:"+JsonUtility.ToJson(item));
				}
				initSuccessed (false, allProducts);
			}
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		_storeController = controller;
		_extensionProvider = extensions;
		Log ("OnInitialized:" + _storeController.products.all.Length);
		Log ("_storeController.products.all.Length:" + _storeController.products.all.Length);
		foreach (var item in _storeController.products.all) {
			Debug.Log(item.definition.id + ",["+item.definition.storeSpecificId+"]," +item.metadata.localizedPrice+":"+item.transactionID+", "+item.availableToPurchase);

			Log ("item.metadata:" + JsonUtility.ToJson (item.metadata));
			Log ("item.metadata.isoCurrencyCode:" + item.metadata.isoCurrencyCode);
			Log ("item.metadata.localizedTitle:" + item.metadata.localizedTitle);
			Log ("item.metadata.localizedDescription:" + item.metadata.localizedDescription);
			Log ("item.metadata.localizedPriceString:" + item.metadata.localizedPriceString);
			Log ("item.metadata.localizedPrice:" + item.metadata.localizedPrice);

			// Cached entries are matched by store-specific id, so a product id must equal it to
			// receive the localized price and title. decimal.ToInt32 truncates, so 1.99 becomes 1.
			if(productInfoDict.ContainsKey(item.definition.storeSpecificId)){
				productInfoDict[item.definition.storeSpecificId].price = decimal.ToInt32(item.metadata.localizedPrice);
				productInfoDict [item.definition.storeSpecificId].itemName = item.metadata.localizedTitle;
			}


			// A receipt here means an earlier purchase is still pending; it is kept for
			// CheckItemConsumed and ConsumeItem.
			if(item.hasReceipt) {

				
				_successedShopProductInfo.Add (item.definition.storeSpecificId, item);

				Log ("item.hasReceipt:"+item.hasReceipt);
				Log ("item.definition.storeSpecificId:"+item.definition.storeSpecificId);
				Log ("item to jsonObj:"+JsonUtility.ToJson(item));

			}
			else
			{
				Log ("item.hasReceipt:"+item.hasReceipt);
			}

		}

		Log ("productInfoDict.Count:"+productInfoDict.Count.ToString());
		AppProductInfo[] products = new AppProductInfo[productInfoDict.Count];
		productInfoDict.Values.CopyTo (products, 0);

		if(successedInit!=null)
		{
			Log("successedInit != null");
			successedInit (true, products);
		}
	}

	/// <summary>
	/// Reports failure with a null list, which PurchaseManager turns into canPurchase false.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Log ("OnInitializeFailed" + error.ToString ());
		if(successedInit!=null)
		{
			successedInit (false, null);
		}
	}

	/// <summary>
	/// Writes each pending receipt into the matching entries of the given array in place, then
	/// returns that same array.
	/// </summary>
	public override void CheckItemConsumed(AppProductInfo[] allProducts,Action<AppProductInfo[]> successed,Action<string> failed)
	{
		Log("CheckItemConsumed");
		Log ("_successedShopProductInfo:" + JsonUtility.ToJson (_successedShopProductInfo));
		Log ("_successedShopProductInfo.Values:" + JsonUtility.ToJson (_successedShopProductInfo.Values));


		if(_successedShopProductInfo != null)
		{
			foreach (Product product in _successedShopProductInfo.Values) {
				Log ("product:" + JsonUtility.ToJson (product));

				Log ("CheckConsume:" + product.definition.storeSpecificId);
				bool isFoundProduct = false;
				for (int i = 0; i < allProducts.Length; i++) {
					if(allProducts[i].productId==product.definition.storeSpecificId)
					{
						allProducts[i].receipt = GetReceipt (product.receipt);
						isFoundProduct = true;
					}
				}
				if(!isFoundProduct)
				{
					Log ("isFoundProduct:" + isFoundProduct);
				}
			}	
		}
		successed (allProducts);
	}

	/// <summary>
	/// Refuses with a message string when the store is not ready. Otherwise it stores the callbacks
	/// for ProcessPurchase or OnPurchaseFailed and starts the purchase if the store lists the
	/// product as available.
	/// </summary>
	public override void PurchaseItem(AppProductInfo product,Action<AppProductInfo> successed,Action<AppProductInfo,string> failed)
	{
		if(!isInitialized)
		{
			failed (product, "初期化に失敗しました。");
			return;
		}

		PurchaseSuccessedCallBack = successed;
		PurchaseFailedCallBack = failed;

		var storeProduct = _storeController.products.WithID (product.productId);
		if (storeProduct != null && storeProduct.availableToPurchase) 
		{
			Log("storeProduct:"+JsonUtility.ToJson(storeProduct));
			Log ("storeProduct.availableToPurchase:" + storeProduct.availableToPurchase);
			Log ("storeProduct.definition:" + JsonUtility.ToJson (storeProduct.definition));
			Log ("storeProduct.hasReceipt:" + storeProduct.hasReceipt);
			Log ("storeProduct.receipt:" + storeProduct.receipt);
			Log ("storeProduct.transactionID:" + storeProduct.transactionID);




			_storeController.InitiatePurchase (storeProduct);
		}
	}

	/// <summary>
	/// Records the bought product as pending, replacing an older entry with the same id, and passes
	/// the receipt on. Returning Pending keeps the transaction open in Unity IAP until ConsumeItem
	/// calls ConfirmPendingPurchase after server verification.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string productId = args.purchasedProduct.definition.storeSpecificId;
        string receipt = GetReceipt(args.purchasedProduct.receipt);


        Log("ProcessPurchase:"+productId+":"+receipt);
        if (_successedShopProductInfo.ContainsKey(productId))
		{
            _successedShopProductInfo[productId] = args.purchasedProduct;
        }
		else
		{
            _successedShopProductInfo.Add(productId, args.purchasedProduct);
        }

        // The transaction id comes from the cached entry when the id is known; price and item
        // count are not filled in.
        AppProductInfo product = new AppProductInfo(productId,string.Empty);
        if(productInfoDict.ContainsKey (productId)){
			product.transactionId = productInfoDict[productId].transactionId;
			product.receipt = receipt;
			if(PurchaseSuccessedCallBack != null){
				PurchaseSuccessedCallBack (product);
			}
		}else{
			product = new AppProductInfo(productId,string.Empty);
			product.receipt = receipt;
			if(PurchaseSuccessedCallBack != null){
				PurchaseSuccessedCallBack(product);
			}
		}
		return PurchaseProcessingResult.Pending;
	}

	/// <summary>
	/// Clears the cached receipt first, so later initializations no longer report the product. It
	/// then confirms the pending store product and removes it; an id with no pending entry calls
	/// failed.
	/// </summary>
	public override void ConsumeItem(AppProductInfo product,Action successed,Action failed)
	{
		if(!isInitialized)
		{
			if(failed != null){
				failed();
			}
			return;
		}

		Log ("ConsumeItem:" + product.productId);
		Log ("_successedShopProductInfo:" + JsonUtility.ToJson (_successedShopProductInfo));
		foreach (KeyValuePair<string, Product> kvp in _successedShopProductInfo)
		{
			Log("key:" + kvp.Key + ", value:" + kvp.Value);
		}

		if(productInfoDict.ContainsKey(product.productId))
		{
			productInfoDict [product.productId].receipt = string.Empty;
		}

		if(_successedShopProductInfo.ContainsKey (product.productId))
		{
			Log ("ExecConsume:" + product.productId);
			_storeController.ConfirmPendingPurchase (_successedShopProductInfo [product.productId]);
			if (successed != null) {
				successed ();
			}
			_successedShopProductInfo.Remove (product.productId);
		}
		else
		{
			Log ("NotContain:" + product.productId);
			if(failed != null){
				failed ();
			}
		}
	}

	/// <summary>
	/// Forwards the reason's enum name, which PurchaseManager.OnFailedPurchase compares against
	/// PurchaseFailureReason names.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Log("OnPurchaseFailed");
		var key = product.definition.storeSpecificId;
        if(PurchaseFailedCallBack != null){
			PurchaseFailedCallBack (productInfoDict [key], failureReason.ToString ());
		}
	}

	private void Log(object message)
	{
	}
}
