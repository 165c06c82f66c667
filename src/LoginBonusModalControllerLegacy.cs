/*
 * Shows the login bonus calendar. Prep reads the bonus rows for loginBonusId from the master
 * cache. On appear, it builds one icon per row, takes the row at position loginBonusCount as
 * today's bonus and the following row as a preview. If no row matches, or the bonus was already
 * received, it goes straight to ALL_END with the tap screen shown. Otherwise a coroutine pauses
 * and pops up today's icon. The tap screen's OnPushClose must come before OnPushedDone, which
 * hides the modal and runs endCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP;

public class LoginBonusModalControllerLegacy : ModalController
{
	/// <summary>
	/// The phase is set to APPEAR at prep, STUMPING and POP_ICON during the animation, and ALL_END
	/// once only closing remains.
	/// </summary>
	public enum STATE
	{
		APPEAR,
		STUMPING,
		POP_ICON,
		ALL_END,
		CLOSING,
	}

	/// <summary>
	/// This is null when today's row has no icon.
	/// </summary>
	LoginBonusItemDataView targetDataView;
	MstLoginBonusItemData targetData;
	/// <summary>
	/// Day positions are counted in this dictionary's enumeration order.
	/// </summary>
	public IDictionary<int, MstLoginBonusItemData> loginBonusItemData;

	// アイコン
	public Transform itemRoot;
	public Transform charaRoot;
	public UnityEngine.UI.Text charaText;
	public GameObject tapScreen;
	public LoginBonusItemDataView popupItemDataView;
	public LoginBonusItemDataView lastItemDataView;
	public Animator popupAnimator;
	public Animator getTextAnimator;
	public const string keyBoolActive = "isActive";
	
	public Text lblAtention;
	
	// キャラクター
	public Image charaImage;
	public GameImageView gameImageView;
	
	/// <summary>
	/// OnPushedDone stays a no-op until OnPushClose sets this flag.
	/// </summary>
	private bool isShowPickUpItem;
	/// <summary>
	/// Prep overwrites this with the row count, so every row gets an icon.
	/// </summary>
	public int maxDisplayCount = 25;
	
	public STATE state = STATE.APPEAR;

	public LoginBonusDisplayOptionLegacy loginBonusDispOpt{
		get{
			// Yields null when the option is of another type, and the property reads that follow
			// would then throw.
			return prefabDispOpt as LoginBonusDisplayOptionLegacy;
		}
	}
	
	protected override void ViewActionPrep()
	{
		state = STATE.APPEAR;
		
		if(tapScreen)
		{
			tapScreen.SetActive(false);
		}
		// The popup stays hidden until the POP_ICON step.
		popupAnimator.gameObject.SetActive(false);
		
		loginBonusItemData = Cache.mst.mstLoginBonusItem[loginBonusDispOpt.loginBonusId];
		maxDisplayCount = loginBonusItemData.Count;
		
		ViewPreped();
	}
	//--------------------------------------
	
	//更新処理
	protected override void ViewActionWillAppear()
	{
		base.ViewActionWillAppear();
		
		InitLoginBonus(loginBonusItemData);
	}
	
	
	//引数はCacheから持って来ている
	private void InitLoginBonus(IDictionary<int, MstLoginBonusItemData> mstLoginBonus)
	{
		var cnt = loginBonusDispOpt.loginBonusCount;
		
		targetDataView = null;
		targetData = null;
		MstLoginBonusItemData nextMstLoginBonusItemData = null;

		// The position counter starts at 1. Example: with cnt 3 and five rows, rows 1 and 2 are
		// active icons, row 3 is the target with an inactive icon, and row 4 is the preview.
		int cntNone = 1;
		foreach(var login in mstLoginBonus)
		{
			var loginBonusItemData = login.Value;
			
			if(cntNone <= maxDisplayCount )
			{
				LoginBonusItemDataView one = MakeLoginBonusItemOne(loginBonusItemData, (cntNone < cnt));
				if(cntNone == cnt)
				{
					targetDataView = one;						
				}
			}

			if(cntNone == cnt)
			{
				targetData = loginBonusItemData;							
			}

			if(cntNone == cnt + 1)
			{
				nextMstLoginBonusItemData = loginBonusItemData;
			}
			cntNone++;
		}
		
		tapScreen.SetActive(false);
		
		// This happens when cnt is below 1 or past the last row, for example 6 with five rows.
		if(targetData == null)
		{
			state = STATE.ALL_END;
			if(tapScreen)
			{
				//タップスクリーンのコンポーネント開始チェック
				tapScreen.SetActive(true);
			}
			return;
		}
		
		// The text and voice are set up even when the bonus was already received.
		MakeCharactor(targetData, nextMstLoginBonusItemData);

		//終わっても再度ログインボーナスを取りに行って、無かったときはこっち
		if (loginBonusDispOpt.isReceived)
		{//2回目以降のログインボーナス
			state = STATE.ALL_END;
			
			if(tapScreen)
			{
				//タップスクリーンのコンポーネント開始チェック
				tapScreen.SetActive(true);
			}
			return;
		}
		else
		{
			popupItemDataView.InitLoginData(targetData, false);
			
			StartCoroutine(StartAnimation());
		}
	}

	#region アイコンを作る関数
	LoginBonusItemDataView MakeLoginBonusItemOne(MstLoginBonusItemData login, bool isActive)
	{
		LoginBonusItemDataView dataView = PrefabBehaviour.Load<LoginBonusItemDataView>(
			"Prefabs/Parts/LoginBonus/LoginBonusItemDataView", itemRoot
		);
		dataView.ViewWillAppear();
		dataView.gameObject.SetActive(true);
		dataView.InitLoginData(login, isActive);
		
		return dataView;
	}
	#endregion

	#region キャラクター生成サウンド
	void MakeCharactor(MstLoginBonusItemData loginData, MstLoginBonusItemData nextLoginData)
	{
		// The stand image uses the first chara key in enumeration order, and indexing throws if
		// that master is empty.
		var charaIds = new List<int>(Cache.mst.chara.Keys);
		gameImageView.LoadImage(
			DEFINE_APP.FILE.IMAGE_TYPE.CHARA_STAND,
			charaIds[0]
		);
		
		//ジェムだったら「50個」的な文字列を作る				
		DEFINE_APP.ITEM_TYPE itemType = (DEFINE_APP.ITEM_TYPE)loginData.itemInfo.itemType;
		
		if(charaText)
		{
			string tx = ITEM.GetItemName(itemType, loginData.itemInfo.itemId);
			
			// Only the four currency types get the formatted name appended. Cards and all other
			// types keep the bare name.
			switch(itemType)
			{
				case ITEM_TYPE.PAID_COIN:
				case ITEM_TYPE.FREE_PAID_COIN:
				case ITEM_TYPE.GAME_COIN:
				case ITEM_TYPE.GACHA_PT:
					//特定アイテムの場合
					tx+= loginData.GetFormatItemName();
					break;
					
				case ITEM_TYPE.CARD://キャラクター
					break;
			}
			
			// This stays empty when today is the last row.
			string nextName = string.Empty;
			if(nextLoginData != null)
			{
				DEFINE_APP.ITEM_TYPE nextItemType = (DEFINE_APP.ITEM_TYPE)nextLoginData.itemInfo.itemType;
				nextName = ITEM.GetItemName(nextItemType, nextLoginData.itemInfo.itemId);
				switch(nextItemType)
				{
					case ITEM_TYPE.PAID_COIN:
					case ITEM_TYPE.FREE_PAID_COIN:
					case ITEM_TYPE.GAME_COIN:
					case ITEM_TYPE.GACHA_PT:
				//特定アイテムの場合
						nextName += nextLoginData.GetFormatItemName();
						break;
				}
			}
			
			// Both names are joined with no separator.
			var str = string.Format("{0}{1}",tx, nextName);
			
			charaText.text = str;
		}

		AppMgrs.audio.PlayVoice(
			"v_login_bonus_{0:D3}_{1:D2}"
		);
	}
	#endregion

//-------------------------------------

	#region アニメーション処理
	IEnumerator StartAnimation()
	{
		// The waits total 4.5 s when today's icon exists and 3.5 s otherwise, plus one frame.
		state = STATE.STUMPING;
		
		AppDebug.Log("ログインボーナス取得アニメの開始", "Todo");
		
		if(targetDataView != null)
		{
			yield return new WaitForSeconds(1.0f);
		}
		yield return new WaitForSeconds(1.0f);

		state = STATE.POP_ICON;
		popupItemDataView.InitLoginData(targetData, false);
		popupAnimator.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		yield return new WaitForSeconds(1.5f);
		
		yield return null;
		
		// ViewActionWillAppear already called the base step once before InitLoginBonus. This
		// second call runs after the animation.
		base.ViewActionWillAppear();
	}
	#endregion

	#region ボタンイベント
	public void OnPushedDone()
	{
		if (!isShowPickUpItem)
		{
			return;
		}
		// The modal is hidden before endCallback runs.
		modalDispOpt.HideModal();
		
		if(loginBonusDispOpt.endCallback != null)
		{
			loginBonusDispOpt.endCallback();
		}
	}

	public void OnPushClose()
	{
		isShowPickUpItem = true;
		
		state = STATE.ALL_END;
		tapScreen.SetActive(true);
		popupItemDataView.gameObject.SetActive(false);
	}
	#endregion
}

//外周系
public class LoginBonusDisplayOptionLegacy : ModalDisplayOption
{
	/// <summary>
	/// This is the 1-based position of today's row within the bonus rows.
	/// </summary>
	public int loginBonusCount;
	public int loginBonusId;
	
	/// <summary>
	/// When true, the animation is skipped and the modal shows the finished state.
	/// </summary>
	public bool isReceived;
	
	public System.Action endCallback;
	
	public LoginBonusDisplayOptionLegacy(string prefabPath)   : base(prefabPath, true)
	{
	}
}
