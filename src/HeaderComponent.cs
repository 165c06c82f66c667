/*
 * Shared header behaviour used by the header variants. Awake binds the back, purchase and menu
 * buttons when they are assigned. UpdateHeader refreshes the titles, user parameter views, clock,
 * battery and menu-button sprite for the current page, and Update repeats the clock and battery
 * refresh roughly once per second. SetHeaderActive shows or hides the header, through
 * appearTweenGroup when one is set. It wraps that tween in ProcessIncrement/ProcessDecrement so
 * the header counts as processing until the tween ends. Subclasses extend Update, UpdateParSec and
 * UpdateHeader.
 */
using DG.Tweening;

using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面部品：ヘッダー
/// </summary>
public class HeaderComponent : ContentsBehaviour
{
	#region variable
	[SerializeField]
	protected DoTweenGroup appearTweenGroup = null;

	[SerializeField]
	private ButtonComponent btnBack = null;

	[SerializeField]
	private ButtonComponent btnPurchase = null;

	[SerializeField]
	private UserParamDataView[] userParamViews = new UserParamDataView[] { };

	[SerializeField]
	private Text txtPanelTile = null;

	[SerializeField]
	private Text txtSubPanelTile = null;

	[SerializeField]
	private Text txtDateTime = null;

	[SerializeField]
	private SpriteAtlasUV spBattery = null;

	[SerializeField]
	private GameObject objChargeBattery = null;

	[SerializeField]
	private Text txtBattery = null;

	[SerializeField]
	private RectTransform _trCoinPlace = null;

	[SerializeField]
	private ParticleSystem[] coinParticles = null;

	[SerializeField]
	private ButtonComponent menuButton = null;

	[SerializeField]
	private SpriteAtlasUV sprMenuButton = null;

	[SerializeField]
	private Sprite sprMenuButtonActive = null;

	[SerializeField]
	private Sprite sprMenuButtonUnActive = null;
	
	/// <summary>
	/// Seconds until the next UpdateParSec; starting at 0 makes the first Update refresh
	/// immediately.
	/// </summary>
	private float timeLeft = 0f;

	private string batteryName = "icon_battery_";

	public RectTransform trCoinPlace
	{
		get
		{
			return _trCoinPlace;
		}
	}
	#endregion

	#region method
	#region MonoBehaviour

	public override void Awake()
	{
		base.Awake();

		if(btnBack != null)
		{
			btnBack.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, OnBack), ButtonComponent.Trigger.OnClick);
		}

		if(btnPurchase != null)
		{
			// PurchaseManager.instance is dereferenced here in Awake, so it has to exist before
			// this header wakes.
			btnPurchase.BtnInit(PurchaseManager.instance.OnPushPurchaseItemListButton, ButtonComponent.Trigger.OnClick);
		}

		if(menuButton != null)
		{
			menuButton.BtnInit(OnMenuButton, ButtonComponent.Trigger.OnClick);
		}
	}

	protected virtual void Update()
	{
		timeLeft -= Time.deltaTime;

		if(timeLeft <= 0)
		{
			// Reset to a full second rather than adding one, so overshoot is dropped: a frame
			// landing at -0.02 still waits a full 1.0 s, and refreshes drift slightly later over
			// time.
			timeLeft = 1f;

			UpdateParSec();
		}
	}
	#endregion
	#region user method

	/// <summary>
	/// 1秒ごとに行われる処理
	/// </summary>
	protected virtual void UpdateParSec()
	{

		// 現在の時刻を更新
		UpdateDateTime();

		// バッテリーステータスを更新
		UpdateBatteryStatus();
	}

	/// <summary>
	/// ヘッダー部の更新
	/// </summary>
	/// <param name="panelDisplayOption"></param>
	public virtual void UpdateHeader(PanelDisplayOption panelDisplayOption)
	{
		if(btnBack != null)
		{
			// Back stays usable outside the tutorial, and on the title page even during it. The
			// menu button below is disabled in either case: it is enabled only outside the
			// tutorial and away from the title page.
			btnBack.SetEnabled(!AppMgrs.tutorial.isTutorial || AppMgrs.page.currentPageId.Equals(DEFINE_APP.PAGE_ID.TITLE));
		}

		if (menuButton != null)
		{
			menuButton.SetEnabled(!AppMgrs.tutorial.isTutorial && !AppMgrs.page.currentPageId.Equals(DEFINE_APP.PAGE_ID.TITLE));
		}

		UtilComponent.SetLabel(txtPanelTile, panelDisplayOption.panelTitle);
		UtilComponent.SetLabel(txtSubPanelTile, panelDisplayOption.panelSubTitle);

		for(int index = 0 ; index < userParamViews.Length; index++)
		{
			// Each entry must be assigned; every view is re-initialised from the cached user
			// parameters.
			userParamViews[index].Init(Cache.user.param);
		}

		UpdateParSec();

		UpdateBatteryStatus();
		
		// The active sprite is shown only while the current page is MENU. Both sprite fields must
		// be assigned because their names are read.
		if(AppMgrs.page.currentPageInfo.pageCtrl.pageDispOpt.pageId == DEFINE_APP.PAGE_ID.MENU)
		{
			UtilComponent.SetSpriteAtlasUV(sprMenuButton, sprMenuButtonActive.name);
		}
		else
		{
			UtilComponent.SetSpriteAtlasUV(sprMenuButton, sprMenuButtonUnActive.name);
		}
	}

	/// <summary>
	/// シーンの側面にあるバックボタン
	/// </summary>
	protected void OnBack()
	{
		// Presses are ignored while IsProcess(true, true, true) reports work in progress.
		if (IsProcess(true, true, true))
		{
			return;
		}

		AppMgrs.scene.OnBackPanel();
	}

	/// <summary>
	/// メニューボタンを押した時の処理
	/// </summary>
	private void OnMenuButton()
	{
		// The menu is also blocked while the current panel controller is processing, so it cannot
		// open over a busy panel.
		if (IsProcess(true, true, true) || AppMgrs.page.currentPanelCtrl.isProcess)
		{
			return;
		}

		// メニュー表示
		ModalDisplayOption menuModal = new ModalDisplayOption("Prefabs/Modal/Menu/MenuModal", ModalDisplayOption.MODAL_TYPE.MENU);
		AppMgrs.scene.ShowModal(menuModal);
	}

	/// <summary>
	/// 現在時刻を更新
	/// </summary>
	protected void UpdateDateTime()
	{
		if(txtDateTime != null)
		{
			// AppDateTime.Now is formatted as 24-hour hours and minutes, e.g. 09:05.
			string dateTimeStr = AppDateTime.Now.ToString("HH:mm");

			UtilComponent.SetLabel(txtDateTime, dateTimeStr);
		}

	}
	
	/// <summary>
	/// バッテリー残量・充電中のステータスを更新
	/// </summary>
	protected void UpdateBatteryStatus()
	{
		// Skips only when both the text and the charging object are missing; an assigned spBattery
		// alone does not keep the update going.
		if(txtBattery == null && objChargeBattery == null)
		{
			return;
		}

		float batteryLevel = BatteryManager.GetBatteryInfo();
		UtilComponent.SetLabel(txtBattery, batteryLevel.ToString() + "%");

		if(spBattery != null)
		{
			// Picks the first quarter the level fits in: 60 fails 25 and 50 but passes 75, giving
			// suffix "03"; 0–25 gives "01". A level above 100 leaves the sprite unchanged.
			for(int index = 1; index <= 4; index++)
			{
				if(batteryLevel <= 25 * index)
				{
					spBattery.spriteName = batteryName + "0" + index;
					break;
				}
			}
		}

		// The charging object and the battery sprite are shown alternately: charging shows the
		// object and hides the gauge.
		bool isCharge = BatteryManager.GetPluggedStatus() > 0;
		UtilComponent.SetActive(objChargeBattery, isCharge);
		UtilComponent.SetActive(spBattery, !isCharge);
	}

	/// <summary>
	/// ヘッダーのアニメーションと有効無効の更新
	/// </summary>
	/// <param name="isActive">表示状態</param>
	public void SetHeaderActive(bool isActive, Action callback = null)
	{
		if(appearTweenGroup == null)
		{
			// Without a tween group the change is immediate and the callback runs synchronously.
			this.gameObject.SetActive(isActive);

			if(callback != null)
			{
				callback();
			}

			return;
		}

		// The requested state is reported before animating. When hiding, false is reported again
		// once the tween has finished.
		AppMgrs.scene.CheckFrontActive(isActive);

		if(isActive)
		{
			// Counted as processing from here until the completion callback, so isProcess stays
			// true for the whole appear tween.
			ProcessIncrement();

			appearTweenGroup.SetActive(isActive, () =>
			{
				ProcessDecrement();

				if(callback != null)
				{
					callback();
				}
			});

			// Activated right after the tween is started. On hide, deactivation waits for the
			// completion callback so the exit animation remains visible.
			gameObject.SetActive(true);
		}
		else
		{
			ProcessIncrement();
			appearTweenGroup.SetActive(isActive, () =>
			{
				ProcessDecrement();

				this.gameObject.SetActive(false);
				AppMgrs.scene.CheckFrontActive(false);

				if(callback != null)
				{
					callback();
				}
			});
		}
	}

	/// <summary>
	/// 戻るボタンの有効無効切り替え
	/// </summary>
	/// <param name="isActive"></param>
	public void SetBackButtonActive(bool isActive)
	{
		// No null check, unlike Awake and UpdateHeader, so btnBack must be assigned before this is
		// called.
		btnBack.SetEnabled(isActive);
	}

	/// <summary>
	/// コイン獲得のエフェクトを再生
	/// </summary>
	public void PlayCoinAnimation()
	{
		if (coinParticles != null)
		{
			for (int index = 0; index < coinParticles.Length; ++index)
			{
				var emission = coinParticles[index].emission;
				// Simulate with restart set rewinds each system to its start before emission is
				// re-enabled and Play runs, so repeated calls restart the effect.
				coinParticles[index].Simulate(0, true, true);
				emission.enabled = true;
				coinParticles[index].Play();
			}
		}
	}
	#endregion
	#endregion
}
