using System;
using UnityEngine;


/// <summary>
/// アイテム情報
/// </summary>
public class AppProductInfo
{
	/// <summary>
	/// 商品ID
	/// </summary>
	public string productId;
	/// <summary>
	/// 価格
	/// </summary>
	public int price;
	/// <summary>
	/// 個数
	/// </summary>
	public int itemCount;
	/// <summary>
	/// アイテム名
	/// </summary>
	public string itemName;
	/// <summary>
	/// 説明
	/// </summary>
	public string itemDescription;
	/// <summary>
	/// 識別子
	/// </summary>
	public string transactionId;

    /// <summary>
    /// レシートgoogle
    /// </summary>
    public string receipt = string.Empty;
    /// <summary>
    /// 署名google
    /// </summary>
    public string signature = string.Empty;

    /// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_productID">商品ID</param>
	/// <param name="_productSub">識別子</param>
	public AppProductInfo(string _productID, string _productSub)
	{
		// The second argument is stored as the transaction ID. receipt and signature stay empty
		// until they are set.
		this.productId = _productID;
		this.transactionId = _productSub;
    }
}

/// <summary>
/// IOSアイテム消費抽象クラス
/// </summary>
public abstract class PurchaseBase : MonoBehaviour
{
    /// <summary>
    /// 初期化
    /// </summary>
    public abstract void InitPurchase(AppProductInfo[] allProducts, Action<bool, AppProductInfo[]> initSuccessed);

	/// <summary>
	/// デバイス上に未だ残っているアイテムのチェック
	/// </summary>
	public abstract void CheckItemConsumed(AppProductInfo[] allProducts, Action<AppProductInfo[]> successed, Action<string> failed);

	/// <summary>
	/// 購入処理
	/// </summary>
	public abstract void PurchaseItem(AppProductInfo product, Action<AppProductInfo> successed, Action<AppProductInfo, string> failed);
	/// <summary>
	/// 消費処理
	/// </summary>
	public abstract void ConsumeItem(AppProductInfo product, Action successed, Action failed);

	/// <summary>
	/// Lazy singleton. The first access creates a GameObject with a PurchaseUnityInApp component,
	/// so that is always the concrete type.
	/// </summary>
	static PurchaseBase _instance = null;
	public static PurchaseBase instance {
		get {
			if (_instance !=null)
				return _instance;

			// Every later access returns the same component. It is not recreated if its GameObject
			// is destroyed while _instance still compares non-null.
			GameObject storage = new GameObject("SendAppleStore");
			_instance = storage.AddComponent<PurchaseUnityInApp>();
			return _instance;
		}
	}

    /// <summary>
    /// The body is empty, so log messages passed here are discarded.
    /// </summary>
    protected void SetLog(string log) {
    }
}
