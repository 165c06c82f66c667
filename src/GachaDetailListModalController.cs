//========================================
// /ガチャ/排出可能性及び説明　モーダル 操作クラス
//========================================

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

//========================================
// /ガチャ/排出可能性及び説明 モーダル　操作クラス
//========================================

/// <summary>
/// /ガチャ/排出可能性及び説明 モーダル　操作クラス
/// </summary>
public class GachaDetailListModalController : ModalController
{
	/// <summary>
	/// Tab header parts: the two tab buttons, the on/off sprites applied by sprite name through the
	/// atlas UV components, and the label colours that swap when the selected tab changes.
	/// </summary>
	[Header("共通")]
	[SerializeField] private ButtonComponent tabDetail;
	[SerializeField] private ButtonComponent tabNoticeButton;
	[SerializeField] private Sprite sprTabOn;
	[SerializeField] private Sprite sprTabOff;
	[SerializeField] private SpriteAtlasUV sprTabDetail;
	[SerializeField] private SpriteAtlasUV sprTabNotice;
	[SerializeField] private Color colSelect;
	[SerializeField] private Color colUnSelect;
	[SerializeField] private Text txtDetail;
	[SerializeField] private Text txtNotice;
	[SerializeField] private Text txtNoticeMessage;

	[Header("カード一覧タブ")]
	[SerializeField] private Transform trContentDetail;
	[SerializeField] private GameObject objDetail;
	/// <summary>
	/// Container that each rarity block is loaded under; its child count also feeds the card list
	/// height calculation.
	/// </summary>
	[SerializeField] private RectTransform trParentDropCardList;
	/// <summary>
	/// Receives the card list height computed from the summed block heights and the layout group's
	/// padding and spacing.
	/// </summary>
	[SerializeField] private LayoutElement cardListLE;
	[SerializeField] private VerticalLayoutGroup vlgCard;

	[Header("注意事項タブ")]
	[SerializeField] private GameObject objNotice;

	/// <summary>
	/// ガチャデータ
	/// </summary>
	/// <value>The mst gachadata.</value>
	private MstGachaData mstGachaData;

	/// <summary>
	/// 説明かお知らせかステータス
	/// </summary>
	/// <value>The tab status.</value>
	private TAB_STATUS tabStatus;

	/// <summary>
	/// 初期カードリストの全体高さ
	/// </summary>
	private float preferredHeightContent;

	/// <summary>
	/// 説明テキストの親オブジェクトの初期位置
	/// </summary>
	private Vector3 defaultDescriptionPos = Vector3.zero;

	/// <summary>
	/// 確率
	/// </summary>
	private Dictionary<CARD.RARITY, string> rarityProbabilityDict = new Dictionary<CARD.RARITY, string>();

	/// <summary>
	/// 排出可能性のあるカードの辞書
	/// </summary>
	private Dictionary<CARD.RARITY, List<GachaDropCardDetailInfo>> dropCardDetailDict = new Dictionary<CARD.RARITY, List<GachaDropCardDetailInfo>>();

	/// <summary>
	/// タブステータス
	/// </summary>
	private enum TAB_STATUS
	{
		/// <summary>
		/// DETAIL is the enum's default value, so tabStatus already reads DETAIL before any tab has
		/// been activated.
		/// </summary>
		DETAIL,
		NOTICE
	}

	/// <summary>
	/// Awake this instanse.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Recorded once, so that each return to the detail tab puts the content back at the
		// position it had when the modal was created.
		defaultDescriptionPos = trContentDetail.localPosition;

		// Both tab buttons route to handlers that ignore a press on the tab that is already shown.
		tabDetail.BtnInit(this.OnTabOrderDescriptionButton);
		tabNoticeButton.BtnInit(this.OnTabNoticeButton);
	}

	/// <summary>
	/// ViewActionPrep
	/// </summary>
	protected override void ViewActionPrep()
	{
		// Asks the server for this gacha's detail, using the ID from the display option. The reply
		// is handled by AccessSuccess, and the base preparation step is only called from there, so
		// preparation finishes only after the response data has been stored.
		var url = "gacha/list/detail";
		var param = new Dictionary<object, object>()
		{
			{ "gacha_id", GetOption<GachaDetailListModalDisplayOption>().gachaId }
		};

		var apiAccess = new ApiAccess(url, param, this.AccessSuccess);

		AppMgrs.access.AccessSet(apiAccess);
	}

	/// <summary>
	/// アクセスに成功した時
	/// </summary>
	/// <param name="serverAccess">Server access.</param>
	/// <param name="appData">App data.</param>
	private void AccessSuccess(ServerAccess serverAccess, AppData appData)
	{
		AppData result = appData["action"]["result"];

		// 確率取得
		if (result.ContainsKey("rarities"))
		{
			// Each key under rarities is a rarity ID written as text, and its value is a float
			// probability that is stored as a string.
			AppData data = result["rarities"];

			foreach (KeyValuePair<object, object> kvp in data)
			{
				// Key値を分ける
				string type = kvp.Key.ToString();
                string probability = ((float)((AppData)kvp.Value)).ToString();

				// アイテムのキーが含まれるため判定
				if (type.Equals("item")) continue;

				// The "item" key was skipped above because int.Parse would throw on it.
				int rarityId = int.Parse(type);
				rarityProbabilityDict.Add((CARD.RARITY)rarityId, probability);
			}
		}

        // ランク情報
		if (result.ContainsKey("items"))
		{
			// Items are keyed by rarity, and only the entry whose key parses to 5 is read; all
			// others are skipped.
			AppData data = result["items"];

			foreach (KeyValuePair<object, object> kvp in data)
			{
				// Key値を分ける
				string rarity = kvp.Key.ToString();

				// レアリティが5のみ
				if (!int.Parse(rarity).Equals(5)) continue;

				// Each entry in the rarity 5 block maps a card ID to that card's flag set.
				AppData rariAppData = kvp.Value as AppData;
				foreach (KeyValuePair<object, object> item in rariAppData)
				{
					int cardId = int.Parse(item.Key.ToString());
					bool isHavingCostume = false;
					bool isHavingInterior = false;
					bool isHavingStory = false;

					AppData cardInfoList = item.Value as AppData;

					// Each flag is true only when its key is present and its value equals 1; when
					// the key is missing, the flag stays false.
					if (cardInfoList.ContainsKey("have_costume"))
					{
						isHavingCostume = ((int)cardInfoList["have_costume"]).Equals(1);
					}

					if (cardInfoList.ContainsKey("have_room_item"))
					{
						isHavingInterior = ((int)cardInfoList["have_room_item"]).Equals(1);
					}

					if (cardInfoList.ContainsKey("have_story"))
					{
						isHavingStory = ((int)cardInfoList["have_story"]).Equals(1);
					}

					var cardData = new GachaDropCardDetailInfo(cardId, isHavingCostume, isHavingInterior, isHavingStory);
					// Cards are grouped by the rarity in the card master data rather than by the
					// server key. A list is created the first time a rarity appears.
					var rarityId = (CARD.RARITY)cardData.mstCardData.rarityId;

					if (!dropCardDetailDict.ContainsKey(rarityId))
					{
						dropCardDetailDict.Add(rarityId, new List<GachaDropCardDetailInfo>());
					}

					dropCardDetailDict[rarityId].Add(cardData);
				}
			}
		}

		// Reached only after both dictionaries are filled.
		base.ViewActionPrep();
	}

	/// <summary>
	/// ViewActionInstantiate
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// レアリティ違いのソートの適応に乗っ取って配置するカードリストに余計なデータを入れない
		for (int i = 6; i >= 1; i--)
		{
			// Rarities are walked from 6 down to 1, so blocks appear highest first, and a rarity
			// with no cards gets no block. For example, if only rarity 5 has cards, exactly one
			// block is created.
			if (!dropCardDetailDict.ContainsKey((CARD.RARITY)i))	continue;

			GachaDropCardDetailContent droppedCardList = PrefabBehaviour.Load<GachaDropCardDetailContent>("Prefabs/Parts/Gacha/DropCardDetailContent", trParentDropCardList);
			// Each block gets the probability string that was stored for the same rarity, together
			// with that rarity's card list.
			droppedCardList.Init(rarityProbabilityDict[(CARD.RARITY)i], (CARD.RARITY)i, dropCardDetailDict[(CARD.RARITY)i]);
			droppedCardList.Show ();

			// 初期の高さ追加
			preferredHeightContent += droppedCardList.GetPreferredHeight();
		}

		// Must run after the loop, because it uses the summed block heights and the final number
		// of children under the list container.
		SetPreferredHeightCardList();

		// お知らせ
		if (Cache.mst.gacha.ContainsKey(this.GetOption<GachaDetailListModalDisplayOption>().gachaId))
		{
			// When the gacha ID is not in the master cache, the notice label keeps whatever text
			// it already had.
			UtilComponent.SetLabel(txtNoticeMessage, Cache.mst.gacha[this.GetOption<GachaDetailListModalDisplayOption>().gachaId].descriptionNotice);
		}

		// The modal always opens on the detail tab.
		ActivateOrderDescription();

		// ViewActionInstantiate 終了
		base.ViewActionInstantiate();
	}

	/// <summary>
	/// カードリストの高さを決める
	/// </summary>
	private void SetPreferredHeightCardList()
	{
		// カード リストのpreferred height を最終的に格納
		float computedHeight = 0;

		// 親 オブジェクトの 子 オブジェクトが何人いるか数える
		int childs = trParentDropCardList.childCount;
		// 受け取ったカードのpreferredHeightからpreferred heightを作る
		computedHeight += preferredHeightContent;

		// LayoutGroupのパディング（全体の枠と子のサイズの関係）
		computedHeight += (vlgCard.padding.top + vlgCard.padding.bottom) + (vlgCard.spacing * childs - 1);

		// 最後計算
		cardListLE.preferredHeight = computedHeight;
	}

	/// <summary>
	/// 説明に切り替え
	/// </summary>
	private void ActivateOrderDescription()
	{
		tabStatus = TAB_STATUS.DETAIL;
		UtilComponent.SetActive(objNotice, false);
		UtilComponent.SetSpriteAtlasUV(sprTabNotice, sprTabOff.name);
		UtilComponent.SetSpriteAtlasUV(sprTabDetail, sprTabOn.name);
		UtilComponent.SetLabelColor(txtNotice, colUnSelect);
		UtilComponent.SetLabelColor(txtDetail, colSelect);

		// Restores the position recorded in Awake, so the detail content starts from its initial
		// position again.
		trContentDetail.localPosition = defaultDescriptionPos;
		UtilComponent.SetActive(objDetail, true);
	}

	/// <summary>
	/// お知らせに切り替え
	/// </summary>
	private void ActivateNotice()
	{
		tabStatus = TAB_STATUS.NOTICE;
		UtilComponent.SetActive(objDetail, false);
		UtilComponent.SetSpriteAtlasUV(sprTabDetail, sprTabOff.name);
		UtilComponent.SetSpriteAtlasUV(sprTabNotice, sprTabOn.name);
		UtilComponent.SetLabelColor(txtNotice, colSelect);
		UtilComponent.SetLabelColor(txtDetail, colUnSelect);
		// The detail content's position is left as it is here; it is only reset when the detail
		// tab is shown again.
		UtilComponent.SetActive(objNotice, true);
	}

	/// <summary>
	/// 説明ボタンが押された時
	/// </summary>
	private void OnTabOrderDescriptionButton()
	{
		// すでに同じボタンが押されている場合、処理しない
		if (tabStatus.Equals(TAB_STATUS.DETAIL))	return;

		// Reached only when switching away from the notice tab.
		ActivateOrderDescription();
	}

	/// <summary>
	/// お知らせボタンが押された時
	/// </summary>
	private void OnTabNoticeButton()
	{
		// すでに同じボタンが押されている場合、処理しない
		if (tabStatus.Equals(TAB_STATUS.NOTICE))	return;

		// Reached only when switching away from the detail tab.
		ActivateNotice();
	}
}
