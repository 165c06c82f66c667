//========================================
// ガチャプレイチェックモーダル
//========================================

using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static DEFINE_APP;

//========================================
// ガチャプレイチェックモーダル
//========================================

/// <summary>
/// ガチャプレイチェックモーダル
/// </summary>
public class GachaPlayCheckModalController : ModalController
{
	[Header("Title")]
	[SerializeField] private Text txtModalTitle;					// タイトル

	[Header("Body/Box/Texts/Top")]
	[SerializeField] private Text txtExecOrder;						// 「●●●●でオーダーを行いますか？」
	[SerializeField] private Text txtAttentionDiscountOrder;		// 「割引オーダーは1日1回です」

	[Header("Body/Box/Texts/Center")]
	[SerializeField] private GameObject objCenterOnlyGold;			// ゴールドのみ使用できるオブジェクト
	[SerializeField] private GameObject objCenterOnlyPaidCrystal;	// 有償クリスタルのみ使用できるオブジェクト
	[SerializeField] private GameObject objCenterCrystal;			// 無償 + 有償クリスタル使用できるオブジェクト
	/// <summary>
	/// Every element of this array and of the count arrays below gets the same text, so the prefab
	/// can show the values in more than one place.
	/// </summary>
	[SerializeField] private Text[] txtItemNameArray;				// 「所持して○○」って書いてあるやつ
	[SerializeField] private Text[] txtHavingCountArray;			// 所持してる数
	[SerializeField] private GameObject[] objArrowArray;			// 「→」ってやつ
	[SerializeField] private Text[] txtHavingCountAfterArray;		// 消費後の数

	[Header("Body/Box/Texts/Bottom")]
	[SerializeField] private Text txtShortageItem;					// 「所持○○が不足しています。」
	[SerializeField] private Text txtInfoOrder;						// 「このオーダーは●●で行うことができます。」

	[Header("Button")]
	[SerializeField] private Text txtDoneButton;					// ボタンのテキスト
	[SerializeField] private GameObject objButtonDouble;			// はい、いいえがあるオブジェクト
	[SerializeField] private GameObject objButtonSingle;			// OKだけオブジェクト
	[SerializeField] private ButtonComponent doneButton;			// ボタン

	[Header("1日一回限定ガチャのTop余白Obj")]
	[SerializeField] private GameObject topEmptyObj;				// Top余白

	// オプションファイルから数値を格納、コールバック格納後は変えない
	private GachaShopInfo gachaShopInfo;							// ガチャのショップ情報（option受け取りのため初期化は不要）
	/// <summary>
	/// Invoked by the done button, unless the crystal purchase path is taken first; a null value is
	/// allowed and skipped.
	/// </summary>
	private Action callbackPlay;									// コールバック


	//============================================================
	// ユニティーコールバック
	//============================================================

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake()
	{
		base.Awake ();

		// The done button is wired once here, while the shop data is read when the button is
		// pressed.
		doneButton.BtnInit(this.OnDoneButton);
	}


	//============================================================
	// public methods
	//============================================================

	/// <summary>
	/// 画像描画の直前処理
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// 初期化
		var option = this.GetOption<GachaPlayCheckModalDisplayOption>();
		// Copied from the display option before SetText runs, because both SetText and
		// OnDoneButton read these fields.
		gachaShopInfo = option.gachaShopInfo;
		callbackPlay = option.callbackPlay;

		// UIテキスト設定
		SetText();

		// 終了
		base.ViewActionInstantiate();
	}


	//============================================================
	// private methods
	//============================================================

	/// <summary>
	/// UIテキスト設定
	/// </summary>
	void SetText()
	{
		// 通貨の条件を真偽値にしておく
		bool isGoldConditions = this.gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.GOLD);	// ゴールド
		// The discount case needs a gold gacha that is exclusive and currently available. It
		// changes the message and hides most other texts at the end of SetText.
		bool isDiscount = isGoldConditions && gachaShopInfo.mstGachaShopData.isExclusive && gachaShopInfo.isAvailable;			// ゴールド割引
		// Exactly one of the three currency flags can be true. If the consume type matches none of
		// them, the three currency objects stay hidden.
		bool isPaidConditions = this.gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL);	// 有償クリスタル
		bool isCrystalConditions = this.gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.CRYSTAL);		// クリスタル

		// 条件に合わせて通貨アイコンを表示
		UtilComponent.SetActive(objCenterOnlyGold, isGoldConditions);
		UtilComponent.SetActive(objCenterOnlyPaidCrystal, isPaidConditions);
		UtilComponent.SetActive(objCenterCrystal, isCrystalConditions);

		// アイテムタイプなど
		ITEM_TYPE itemType;
		// This else branch also covers consume types other than the three above and treats them as
		// CRYSTAL for the item type and name.
		string itemName = string.Empty;

		// アイテム別に処理
		if (this.gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.GOLD))
		{
			// ゴールド
			itemType = ITEM_TYPE.GAME_COIN;
			itemName = ITEM.GetItemName(itemType);
		}
		else if (this.gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL))
		{
			// クリスタル（有償）
			itemType = ITEM_TYPE.PAID_COIN;
			// The paid crystal name is a fixed string here, while the other two currencies use
			// ITEM.GetItemName.
			itemName = "有償クリスタル";
		}
		else
		{
			// クリスタル（無償 + 有償）
			itemType = ITEM_TYPE.CRYSTAL;
			itemName = ITEM.GetItemName(itemType);
		}
			
		// モーダルタイトルに実際のタイトル名を設定
		string label = Cache.mst.gacha[this.gachaShopInfo.mstGachaShopData.gachaId].name;
		// Carriage returns and line feeds are removed so that the master gacha name fits on the
		// single title line.
		label = label.Replace("\r", string.Empty).Replace("\n", string.Empty);
		UtilComponent.SetLabel(txtModalTitle, label);

		// オーダーを行う時のズレ防止の文章
		string execOrderMessage = string.Empty;
		if (isGoldConditions)
		{
			// 初オーダー無料ガチャ
			if (isDiscount)
			{
				execOrderMessage = "1日1回無料オーダーを行いますか？";
			}
			else
			{
				// For gold, the price is execCount times consumeCount; for example, 10 draws at
				// 100 each shows 1000 followed by the item name. The crystal messages below show
				// consumeCount alone.
				execOrderMessage = string.Format("{0}{1}でオーダーを行いますか？", gachaShopInfo.execCount * gachaShopInfo.mstGachaShopData.consumeCount, itemName);
			}
		}
		else if (isPaidConditions)
		{
			execOrderMessage = string.Format("{0}を{1}個消費して\nオーダーを行いますか？", itemName, gachaShopInfo.mstGachaShopData.consumeCount);
		}
		else if (isCrystalConditions)
		{
			execOrderMessage = string.Format("{0}を{1}個消費して\nオーダーを行いますか？", itemName, gachaShopInfo.mstGachaShopData.consumeCount) + "\n※無償クリスタルから消費されます";
		}
		UtilComponent.SetLabel(txtExecOrder, execOrderMessage);
		// When the consume type matches none of the three cases, the message stays empty and the
		// text is hidden.
		UtilComponent.SetActive(txtExecOrder, !string.IsNullOrEmpty(execOrderMessage));

		// 有償割引オーダー設定
		if (isPaidConditions)
		{
			// The label is only written for paid-only gachas. It is shown only when the master
			// gacha is also not flagged isStartdash.
			UtilComponent.SetLabel(txtAttentionDiscountOrder, "※この割引オーダーは1日1回です。\nリセットは毎朝0時に行われます。");
		}
		UtilComponent.SetActive(txtAttentionDiscountOrder, isPaidConditions && !Cache.mst.gacha[this.gachaShopInfo.mstGachaShopData.gachaId].isStartdash);

		// 【ガチャ】【クリスタル】を所持しています。
		for (int i = 0; i < txtItemNameArray.Length; i++)
		{
			var item = txtItemNameArray[i];
			UtilComponent.SetLabel(item, string.Format("所持{0}", itemName));
		}

		// ユーザーが所持しているアイテム数を取得
		int havingCount = isGoldConditions ? Cache.user.param.money : isPaidConditions ? Cache.user.param.paidCrystal : Cache.user.param.crystal;

		// アイテム数表示
		string displayHavingCount;
		// The number format depends on the currency; the crystal types use the crystal-specific
		// formatter.
		if (isGoldConditions)
		{
			displayHavingCount = ITEM.GetDisplayCount(ITEM_TYPE.GAME_COIN, havingCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}
		else if (isPaidConditions)
		{
			displayHavingCount = ITEM.GetCrystalDisplayCount(ITEM_TYPE.PAID_COIN, havingCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}
		else
		{
			displayHavingCount = ITEM.GetCrystalDisplayCount(ITEM_TYPE.CRYSTAL, havingCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}

		// アイテムの所持数を表示
		for (int i = 0; i < txtHavingCountArray.Length; i++)
		{
			var item = txtHavingCountArray[i];

			// 正直、実際に表示したい文言
			UtilComponent.SetLabel(item, displayHavingCount);
		}

		// Whether the balance is enough comes from the shop master data itself. This value drives
		// the arrows, the after-purchase counts, the shortage texts and the button label.
		bool isItemEnough = gachaShopInfo.mstGachaShopData.IsItemEnough();

		// 矢印オブジェクト
		for (int i = 0; i < objArrowArray.Length; i++)
		{
			// The arrows and after-purchase counts are hidden when the balance is short, so a
			// negative remainder is never shown.
			UtilComponent.SetActive(objArrowArray[i], isItemEnough);
		}

		// オーダーを行う時の消費金額を計算
		int consumeCount = isGoldConditions ? gachaShopInfo.mstGachaShopData.consumeCount * gachaShopInfo.execCount : gachaShopInfo.mstGachaShopData.consumeCount;

		// 消費金額を差し引き
		int consumeAfterCount = havingCount - consumeCount;

		// 消費後のアイテム数表示
		string displayConsumeCount;
		if (isGoldConditions)
		{
			displayConsumeCount = ITEM.GetDisplayCount(ITEM_TYPE.GAME_COIN, consumeAfterCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}
		else if (isPaidConditions)
		{
			displayConsumeCount = ITEM.GetCrystalDisplayCount(ITEM_TYPE.PAID_COIN, consumeAfterCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}
		else
		{
			displayConsumeCount = ITEM.GetCrystalDisplayCount(ITEM_TYPE.CRYSTAL, consumeAfterCount, ITEM_DISPLAY_TYPE.QTY_UNIT);
		}

		// アイテムの消費後の数
		for (int i = 0; i < txtHavingCountAfterArray.Length; i++)
		{
			var item = txtHavingCountAfterArray[i];

			// 正直、実際に表示したい文言
			UtilComponent.SetLabel(item, displayConsumeCount);
			// The remainder is computed even when short; for example, 300 held minus 500 needed
			// gives -200. This line keeps it hidden in that case.
			UtilComponent.SetActive(item, isItemEnough);
		}

		// アイテムが足りない時の処理
		UtilComponent.SetLabel(txtShortageItem, string.Format("所持{0}が不足しています。", itemName));
		// Shown only when the balance is short.
		UtilComponent.SetActive(txtShortageItem, !isItemEnough);

		// 例）このオーダーはクリスタルで行うことができます
		UtilComponent.SetLabel(txtInfoOrder, string.Format("このオーダーは{0}で行うことができます。", itemName));
		// This hint appears only for paid-only gachas that the user cannot currently afford.
		UtilComponent.SetActive(txtInfoOrder, !isItemEnough && isPaidConditions);

		// 二つボタンの処理
		UtilComponent.SetActive(objButtonDouble, true);
		// The single-button layout is always hidden; every case uses the two-button layout.
		UtilComponent.SetActive(objButtonSingle, false);

		// デフォルトはオーダーをする
		string textButton = isGoldConditions ? "オーダーする" : isItemEnough ? "オーダーする" : "クリスタルを購入";
		// For gold, the label always reads as an order, even when short. For the crystal types, a
		// short balance turns the button into a purchase button, which matches the branch in
		// OnDoneButton.
		UtilComponent.SetLabel(txtDoneButton, textButton);

		// 初回無料ガチャはTop余白を添付
		if (isDiscount)
		{
			// Top余白
			UtilComponent.SetActive(topEmptyObj, true);

			// 本来空欄の場所に初回のお得を表示
			UtilComponent.SetActive(this.txtExecOrder, true);

			// 割引オーダーの注意は非表示
			UtilComponent.SetActive(this.txtAttentionDiscountOrder, false);

			// 他テキストは全て消す
			UtilComponent.SetActive(this.txtShortageItem, false);
			// This block runs last because it overrides the visibility that was set earlier for
			// the discount case.
			UtilComponent.SetActive(this.txtInfoOrder, false);

			// モーダルタイトル下のアイコン非表示
			UtilComponent.SetActive(this.objCenterOnlyGold, false);
			UtilComponent.SetActive(this.objCenterOnlyPaidCrystal, false);
			UtilComponent.SetActive(this.objCenterCrystal, false);
		}
	}

	/// <summary>
	/// ボタン	:	OK
	/// </summary>
	void OnDoneButton()
	{
		// The purchase path only applies to the two crystal types; a gold gacha reaches the
		// callback whatever its balance.
		if (gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.CRYSTAL) || gachaShopInfo.mstGachaShopData.consumeType.Equals(GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL))
		{
			// アイテムが足りなかったらダイアログ変更
			if (!gachaShopInfo.mstGachaShopData.IsItemEnough())
			{
				// このモーダルを閉じる
				this.HideModal();

				// クリスタル購入リストを表示
				PurchaseManager.instance.OnPushPurchaseItemListButton(()  => { AppMgrs.scene.ShowModal(this.modalDispOpt); });
				// Returning here skips callbackPlay. The purchase list's callback reopens this
				// modal with the same display option, so the balance is checked again.
				return;
			}
		}

		// The callback runs before the modal is hidden.
		if (callbackPlay != null) callbackPlay();
		this.HideModal();
	}
}
