/*
 * Drives one selectable gacha tab. Init stores the gacha record and a selection callback, labels
 * the button, resets it to the unselected look and sets the gold badge. A tap then reports the
 * gacha id to that callback. SetSelect and SetUnSelect swap the tab sprite and label colour, so
 * the caller decides which tab is current.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 演出：ガチャ選択用のボタンスクリプト
/// 各ガチャ用のボタンとして配置する
/// </summary>
public class GachaButtonComponent : PrefabBehaviour
{
	[SerializeField]
	private ButtonComponent button;
	[SerializeField]
	private Text txtButtonName;
	[SerializeField]
	private SpriteAtlasUV sprButton;
	[SerializeField]
	private GameObject objExclusiveGoldGachaIcon;
	[SerializeField]
	private GameObject objGoldGachaExecCountIcon;
	[SerializeField]
	private Text txtGoldGachaExecCount;

	private GachaInfo gachaInfo;
	private Action<int> callback;



	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake()
	{
		// The tap handler is bound here in Awake, before Init runs, so a tap that comes ahead of
		// Init finds callback null and does nothing.
		base.Awake ();
		// ボタン表示にタップイベントを追加
		button.BtnInit( this.OnButton );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init (GachaInfo gachaInfo, Action<int> callback)
	{
		this.gachaInfo = gachaInfo;
		this.callback = callback;

		UtilComponent.SetLabel (this.txtButtonName, this.gachaInfo.mstGachaData.name);

		this.SetUnSelect ();

		this.SetGoldGachaIcon ();
	}

	private void SetGoldGachaIcon()
	{
		// すべてのgachaShopが有料ゴールドの場合は一時例外　ゴールドバッジのみ表示する
		bool isExistGoldOnly = false;
		// Only the leading run of gold-consuming shops is scanned, because the loop stops at the
		// first other consume type. isExistGoldOnly is therefore true whenever the first shop is
		// gold, and goldGachaShopData ends as the last exclusive, available shop in that run.
		GachaShopInfo goldGachaShopData = null;
		for (int i = 0; i < gachaInfo.gachaShopList.Count; i++)
		{
			var gachaShop = gachaInfo.gachaShopList[i];
			if (gachaShop.mstGachaShopData.consumeType.Equals (DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD))
			{
				if (gachaShop.mstGachaShopData.isExclusive)
				{
					if (gachaShop.isAvailable)
					{
						goldGachaShopData = gachaShop;
					}
				}
				isExistGoldOnly = true;
			}
			else
			{
				break;
			}
		}

		// An empty shop list or a non-gold first shop hides both badges.
		if (!isExistGoldOnly)
		{
			UtilComponent.SetActive(this.objExclusiveGoldGachaIcon, false);
			UtilComponent.SetActive(this.objGoldGachaExecCountIcon, false);
			return;
		}

		bool isExclusive = goldGachaShopData != null && goldGachaShopData.isAvailable;

		UtilComponent.SetActive(this.objExclusiveGoldGachaIcon, isExclusive);
	}

	/// <summary>
	/// 本ガチャボタンが押された場合の処理
	/// </summary>
	void OnButton()
	{
		if (this.callback != null)
		{
			this.callback(this.gachaInfo.gachaId);
		}
	}

	/// <summary>
	/// 未選択表示にする
	/// </summary>
	public void SetUnSelect()
	{
		UtilComponent.SetSpriteAtlasUV(this.sprButton, DEFINE_APP.FILE.ATLAS.COMMON.TAB_OFF);
		UtilComponent.SetLabelColor(this.txtButtonName, DEFINE_APP.COLOR.textGray );
	}

	/// <summary>
	/// 選択中表示にする
	/// </summary>
	public void SetSelect()
	{
		UtilComponent.SetSpriteAtlasUV(this.sprButton, DEFINE_APP.FILE.ATLAS.COMMON.TAB_ON);
		UtilComponent.SetLabelColor(this.txtButtonName, DEFINE_APP.COLOR.textBlack );
	}
}
