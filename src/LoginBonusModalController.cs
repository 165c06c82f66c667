/*
 * Runs the daily login bonus screen. Prep takes the user data and a callback from the display
 * option. Instantiate loads the background and builds the grid. When a character parent exists, it
 * also loads the character and defers base instantiation until that character finishes
 * initialising. On appear, a coroutine stamps today's slot and plays a voice, then opens the item
 * popup and enables the two buttons one after the other. The first button closes the popup; the
 * second invokes the callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusModalController : ModalController
{
	UserLoginBonusData userData;

	[HeaderAttribute("ログインボーナス変数")]
	[SerializeField]
	private Animator popupAnimator;
	[SerializeField]
	private ItemInfoView popupItemInfoView;
	[SerializeField]
	private ButtonComponent btnGetItemModal;
	[SerializeField]
	private ButtonComponent btnLoginBonusModal;

	[SerializeField]
	private GameImageView bgImage;

	/// <summary>
	/// Set to null after its first call in OnItem, so it fires at most once.
	/// </summary>
	public System.Action<ModalDisplayOption> callBack;

	[SerializeField]
	private Transform[] trDataViewParents;
	[SerializeField]
	private GameObject objOriginal;

	[SerializeField]
	private GameObject objTapScreenModal;
	[SerializeField]
	private GameObject objTapScreenItem;

	/// <summary>
	/// Today's slot, or null when targetNo matches no slot in the grid. StartAnimation checks it
	/// before stamping and before filling the popup.
	/// </summary>
	private LoginBonusItemDataView targetDataView;

	[SerializeField]
	private Transform parentCharaActor;

	private AdvActorCharaDataView actorChara;

	public override void Awake()
	{
		// Both buttons start disabled so taps during the opening animation do nothing.
		// StartAnimation enables them later.
		if (btnGetItemModal != null)
		{
			btnGetItemModal.BtnInit(OnPopupClose);
			btnGetItemModal.enabled = false;
		}

		if (btnLoginBonusModal != null)
		{
			btnLoginBonusModal.BtnInit(OnItem);
			btnLoginBonusModal.enabled = false;
		}

		base.Awake();

		SetIgnoreOnBackCallback(true);
	}


	override protected void ViewActionPrep()
	{
		var opt = this.GetOption<LoginBonusDisplayOption>();
		userData = opt.userData;
		callBack = opt.callBack;

		ViewPreped();
	}
	
	override protected void ViewActionInstantiate()
	{
		if (bgImage != null)
		{
			bgImage.LoadImageName(userData.mstLoginBonusData.bgImagePath);
		}

		CreateGridItem();

		UtilComponent.SetActive(this.objTapScreenModal, false);
		UtilComponent.SetActive(this.objTapScreenItem, false);

		if (this.parentCharaActor != null)
		{
			this.actorChara = PrefabBehaviour.Load<AdvActorCharaDataView>("Prefabs/Parts/Story/AdvActorCharaDataView", this.parentCharaActor);
			// base.ViewActionInstantiate is passed as the completion callback, so instantiation
			// finishes only after the character is ready.
			this.actorChara.InitChara(userData.mstCharaData, base.ViewActionInstantiate);
		}
		else
		{
			base.ViewActionInstantiate();
		}
		
	}

	protected override void ViewActionWillAppear()
	{
		StartCoroutine(this.StartAnimation());
		base.ViewActionWillAppear();

	}

	void CreateGridItem()
	{
		// Slot numbers run from 1 to gridTotalCount. With gridTotalCount 7 and gridMaxCount 5,
		// slots 6 and 7 are vacant even if they have data.
		for (int i = 1; i <= userData.mstLoginBonusData.gridTotalCount; i++)
		{
			MstLoginBonusItemData itemData = null;
			// Slots without data go to the last parent. Slots with data use the parent at their
			// gridLineNo.
			Transform parent = trDataViewParents[trDataViewParents.Length - 1];
			if (userData.mstLoginBonusItemDataDic.ContainsKey(i))
			{
				itemData = userData.mstLoginBonusItemDataDic [i];
				parent = trDataViewParents [itemData.gridLineNo];
			}

			var item = PrefabBehaviour.Load<LoginBonusItemDataView>(objOriginal, parent);

			// 上限数外はNULL扱い
			if (itemData == null || i > userData.gridMaxCount)
			{
				item.InitVacantData();
			}
			else
			{
				// 受取済みかまたは当日の受取分かどうか判別
				bool isReceived = false;
				// Today's slot is set up without a stamp and remembered, and continue skips the
				// second InitLoginData call. The stamp appears later through StartGetIconAnim.
				// Slots already in bonusNoDic get the stamp right away.
				if (userData.bonusNoDic.ContainsKey (itemData.no) || itemData.no == userData.targetNo) {
					// 受け取りの演出用
					if (userData.targetNo == itemData.no) {
						targetDataView = item;
						targetDataView.InitLoginData (itemData, false);
						continue;
					}
					isReceived = true;
				}

				item.InitLoginData (itemData, isReceived);
			}
		}
	}

	IEnumerator StartAnimation()
	{
		if (targetDataView != null)
		{
			
			// Timeline: after 1.3 s today's slot is stamped and voiced, after 2.5 s more the popup
			// opens, and after 0.1 s more the tap layer and close button are enabled. One frame
			// later the item button is enabled and the base appear step runs.
			yield return new WaitForSeconds(1.3f);
			
			targetDataView.StartGetIconAnim();

			// The voice plays through the loaded character when there is one, otherwise through
			// the global audio manager.
			string cueName = GetVoiceCuname();

			if (!string.IsNullOrEmpty(cueName))
			{
				if (actorChara != null)
				{
					actorChara.PlayVoice(cueName);
				}
				else
				{
					AppMgrs.audio.PlayVoice(cueName, null, Cache.CACHE_TYPE.PANEL);
				}
			}
		}

		// After this wait the popup reads targetDataView when a target slot exists at this
		// point.
		yield return new WaitForSeconds(2.5f);

		if (targetDataView != null)
		{
			popupItemInfoView.Init(targetDataView.mstloginBonusItemData.itemInfo, false);
			UtilComponent.SetActive(popupItemInfoView.gameObject, true);
		}


		if (popupAnimator != null)
		{
			// Sets ModalFlg to 1 here; OnPopupClose sets it to 2.
			popupAnimator.SetInteger("ModalFlg", 1);
		}

		yield return new WaitForSeconds(0.1f);

		UtilComponent.SetActive(this.objTapScreenItem, true);
		this.btnGetItemModal.enabled = true;

		yield return null;

		this.btnLoginBonusModal.enabled = true;

		base.ViewActionWillAppear ();
	}

	string GetVoiceCuname()
	{
		if (userData.mstLoginBonusData.category == DEFINE_APP.LOGIN_BONUS.CATEGORY.MAIN)
		{
			// Random.Range with ints excludes the upper bound, so the suffix is 1 or 2. For
			// example, charaID 7 gives v_login_bonus_007_01 or v_login_bonus_007_02.
			return string.Format("v_login_bonus_{0:D3}_{1:D2}", this.userData.charaID, Random.Range(1, 3));
		}
		else
		{
			return userData.mstLoginBonusData.voiceCueName;
		}
	}

	void OnPopupClose()
	{
		if (popupAnimator != null)
		{
			popupAnimator.SetInteger("ModalFlg", 2);
		}

		// Showing this tap layer on close is what exposes the item button for the final tap.
		UtilComponent.SetActive(this.objTapScreenModal, true);
	}

	// メインキャラ画像をタップ時
	void OnItem()
	{
		// The callback receives this modal's display option and is cleared so a second tap does
		// nothing.
		if (this.callBack != null)
		{
			this.callBack(this.modalDispOpt);
			this.callBack = null;
		}
	}
}
