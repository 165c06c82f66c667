/*
 * Fills rank, currency, experience, name, title, stamina and room plate widgets from a
 * UserParamData, and skips any widget that is not assigned. Init or UpdateData store the data and
 * call SetView, which also refreshes stamina. After that, Update re-runs only the stamina part
 * once per second so the recovery countdown keeps moving. Views flagged isUpdateMyUserParam are
 * kept in a static list shared by all instances. The static UpdateUserParamData pushes
 * Cache.user.param to each view in that list, and OnDestroy takes a view back out of it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザーパラム表示.
/// ヘッダ[SceneHeaderMenuModal]を使わないシーン用
/// </summary>
public class UserParamDataView : BaseDataView
{
	/// <summary> 常に最新の自身のユーザーパラメーターの情報に更新する場合 </summary>
	[SerializeField] bool isUpdateMyUserParam = false;

	/// <summary> ランク </summary>
	[SerializeField] public Text txtRank;
	/// <summary> 所有コイン </summary>
	[SerializeField] public Text txtMoney;
	/// <summary> 所有クリスタル </summary>
	[SerializeField] public Text txtStone;

	/// <summary> スタミナ </summary>
	[SerializeField] public Text txtStamina;
	/// <summary> スタミナ(分数表示) </summary>
	[SerializeField] public Text txtStaminaFraction;
	/// <summary> 最大値 </summary>
	[SerializeField] public Text txtStaminaMax;
	/// <summary> ゲージ </summary>
	[SerializeField] public Image imgStamina;
	/// <summary> 溢れないようにチェック表示 </summary>
	[SerializeField] public Text txtStaminaLimit;
	/// <summary> スタミナの上限になったらテキストの色を変えるかどうか </summary>
	[SerializeField] public bool isCountStopStaminaColor;


	/// <summary> ランク内での経験値) </summary>
	[SerializeField] public Text txtExp;
	/// <summary> 次のランクまで) </summary>
	[SerializeField] public Text txtRemainingExp;
	/// <summary> 経験値ゲージ </summary>
	[SerializeField] public Image gaugeRank;

	/// <summary> ユーザー名 </summary>
	[SerializeField] public Text txtUserName;
	/// <summary> ユーザーコメント (使用してないみたい) </summary>
	[SerializeField] public Text txtUserComment;
	/// <summary> ユーザー称号 </summary>
	[SerializeField] public Text txtUserTitle;
	/// <summary> ルームプレート </summary>
	[SerializeField] public UserPlateDataView plateDataView;

	/// <summary>
	/// Shows current stamina over its maximum, so 30 and 120 give "30/120".
	/// </summary>
	private const string FORMAT_STAMINA = "{0}/{1}";

	/// <summary> 経験値ゲージ最小値 </summary>
	private const float gaugeRankMin = 0.1f;

	/// <summary> 経験値ゲージ最大値 </summary>
	private const float gaugeRankMax = 0.9f;

	/// <summary>
	/// Seconds left until the next stamina refresh; it starts at 0, so the first Update refreshes
	/// at once, and after each refresh it is set back to 1.
	/// </summary>
	private float timeLeft;


	/// <summary> ユーザーパラメーターデータ </summary>
	public UserParamData userParamData { get; private set; }

	// 常に最新の自身のユーザーパラメーターの情報に更新する場合
	private static LinkedList<UserParamDataView> myUserParamViewList = new LinkedList<UserParamDataView>();
	
	/// <summary> 表示更新</summary>
	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 1;

			UpdateStamina();
		}
	}

	/// <summary>画面構築開始</summary>
	/// <param name="userParamData">ユーザーパラメーターデータ</param>
	public void Init(UserParamData userParamData)
	{
		this.userParamData = userParamData;

		SetView();

		if (isUpdateMyUserParam)
		{
			// Only flagged views join the shared list, and the Contains check keeps a repeated
			// Init from adding the same view twice; UpdateData never adds a view to the list.
			if (!myUserParamViewList.Contains(this)) myUserParamViewList.AddLast(this);
		}
	}

	/// <summary>更新</summary>
	/// <param name="userParamData">ユーザーパラメーターデータ</param>
	public void UpdateData(UserParamData userParamData)
	{
		this.userParamData = userParamData;

		SetView();
	}

	/// <summary>
	/// ビュー
	/// </summary>
	protected virtual void SetView()
	{
		// Nothing is drawn until data has been set through Init or UpdateData.
		if (userParamData == null) return;

		UtilComponent.SetLabel(txtRank, userParamData.viewRank);
		UtilComponent.SetLabel(txtMoney, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, userParamData.viewMoney, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false));
		UtilComponent.SetLabel(txtStone, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.CRYSTAL, userParamData.viewCrystal, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false));
		// The {0:#,0} format groups thousands, so 12345 is shown as "12,345".
		UtilComponent.SetLabel(txtExp, string.Format("{0:#,0}", userParamData.viewExp));
		UtilComponent.SetLabel(txtRemainingExp, string.Format("{0:#,0}", userParamData.viewRemainingExp));

		UtilComponent.SetLabel(txtUserName, userParamData.userName);
		UtilComponent.SetLabel(txtUserTitle, userParamData.userTitle);

		if (null != gaugeRank) gaugeRank.fillAmount = userParamData.viewNextExpRatio;

		UpdateStamina();

		// ルームプレート再反映
		if (plateDataView != null)
		{
			// The plate is filled from the cached own-user params, not from userParamData, so it
			// shows the local user's plate whatever data this view holds.
			plateDataView.Init(Cache.user.param);
		}
	}

	// スタミナ表示更新
	private void UpdateStamina()
	{
		if (userParamData == null) return;
		// All stamina work is skipped when none of the three stamina text fields is assigned, even
		// if the gauge or the maximum label is.
		if ((txtStaminaLimit == null) && (txtStamina == null) && (txtStaminaFraction == null)) return;

		int stamina = userParamData.stamina;

		UtilComponent.SetLabel(txtStaminaFraction, string.Format(FORMAT_STAMINA, stamina, userParamData.staminaMax));
		UtilComponent.SetLabel(txtStamina, stamina);
		UtilComponent.SetLabel(txtStaminaMax, userParamData.staminaMax);

		if (null != imgStamina)
		{
			// A stamina of 30 out of 120 gives 0.25; a value above the maximum, such as 150 out of
			// 120, is clamped to a full gauge.
			float f = (float)stamina / (float)userParamData.staminaMax;
			f = Mathf.Clamp(f, 0f, 1f);
			imgStamina.fillAmount = f;
		}

		if (txtStaminaLimit == null) return;

		// The countdown is read from the cached own-user params rather than from userParamData,
		// and a negative span is shown as "00:00".
		TimeSpan t = Cache.user.param.staminaLimit;

		if (0 > t.TotalSeconds)
		{
			UtilComponent.SetLabel(txtStaminaLimit, "00:00");
			return;
		}

		string timeSetting = "{0:D2}:{1:D2}:{2:D2}";
		// Under one hour only minutes and seconds are shown, so 12 min 7 s gives "12:07", while 1
		// h 5 min 3 s gives "01:05:03".
		if (t.Hours < 1)	
		{
			timeSetting = "{1:D2}:{2:D2}";
		}

		UtilComponent.SetLabel(txtStaminaLimit, string.Format(timeSetting, t.Hours, t.Minutes, t.Seconds));
	}

	// ユーザーパラメータ更新
	public static void UpdateUserParamData()
	{
		// Each registered view re-reads the cached own-user params through UpdateData and SetView.
		foreach (UserParamDataView view in myUserParamViewList)
		{
			view.UpdateData(Cache.user.param);
		}
	}

	// ユーザーパラメータ更新(ランクがアップした場合はお知らせを表示する)
	public static void UpdateUserParamData(bool isShowNotice, Action onDisplayed = null)
	{
		// ゲージ表示アニメ終了時に処理
		Cache.user.param.SetViewParams(0.4f, () =>
		{
			// Once SetViewParams calls back, a notice is requested with the "user_rank_up" key.
			// Its callback then either requests notices again with onDisplayed, or calls
			// onDisplayed directly when isShowNotice is false and onDisplayed is set.
			AppMgrs.notice.ShowNotice
			(	() =>
				{
					if (isShowNotice)
					{
						AppMgrs.notice.ShowNotice(onDisplayed);
					}
					else
					{
						if (onDisplayed != null) onDisplayed();
					}
				},
				new List<string>()
				{
					"user_rank_up"
				}
			);
		});
	}

	// ビューの破棄
	public override void OnDestroy()
	{
		// Removing the view here stops the static list from holding destroyed views that
		// UpdateUserParamData would otherwise update.
		if (myUserParamViewList.Contains(this)) myUserParamViewList.Remove(this);

		base.OnDestroy();
	}

}
