/*
 * A mission row that can be built from master data alone or from a user's mission status. From a
 * status it also shows progress, a gauge, and a set of objects and buttons that depends on the
 * status. Both Init variants bind the button handlers before displaying. For an achieved mission
 * the receive button calls the receive API, and on success it marks the status received locally,
 * switches the objects and runs the list update action. A not completed mission opens a detail
 * modal that gets the same update and hide actions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミッションデータビュー
/// </summary>
public class MissionDataView : BaseDataView {

	[Header("Master")]
	[SerializeField] private Text		txtPeriodTitle	 = null;
	[SerializeField] private Text		txtTitle		 = null;
	[SerializeField] private Text		txtComment		 = null;
	[SerializeField] private Text       remainingTimeText = null;
	[SerializeField] private Text       rewardItemText    = null;
	[SerializeField] private ItemInfoView itemInfoView    = null;
	[SerializeField] private Text		txtAchievedMessage = null;

	[Header("User")]
	[SerializeField] private MissionAchievedGaugeComponent	achievedRateGauge = null;
	[SerializeField] private Text		progressContent	  = null;	// 条件相当

	[Header("UserStatus")]
	[SerializeField] private GameObject[] objStatusReceived		= null;
	[SerializeField] private GameObject[] objStatusAchieved		= null;
	[SerializeField] private GameObject[] objStatusNonCompletionButton		= null;
	[Header("ButtonComponent")]
	[SerializeField] private ButtonComponent	receivedButton		= null;
	[SerializeField] private ButtonComponent	achievedButton		= null;
	[SerializeField] private ButtonComponent	nonCompletionButton	= null;

	private UserMissionStatusData statusData;
	private MstMissionData mst;

    /// <summary>
    /// These are set only by the status-based Init and stay null when the row is built from master
    /// data.
    /// </summary>
    private Action missionBoxUpdateAction { get; set; }// ミッションリスト更新アクション
     private Action missionBoxHideAction { get; set; }// ミッションリスト隠すアクション

    /// <summary>
    /// On the master-only path DisplayUser is not called, so the gauge, progress and status objects
    /// keep their prefab state.
    /// </summary>
    public void Init(MstMissionData missionData) {
        InitializeButtons();
        mst = missionData;

        DisplayMaster();        // Masterの表示
    }

    public void Init(
        UserMissionStatusData statusData,
        Action updateAction = null,
        Action hideAction = null)
    {

        InitializeButtons();
        this.statusData        = statusData;
        // The master record comes from the status itself so both displays refer to the same
        // mission.
        this.mst               = statusData.mst;
        this.missionBoxUpdateAction = updateAction;
        this.missionBoxHideAction   = hideAction;

        DisplayUser();      // Userの表示
        DisplayMaster();    // Masterの表示
    }

	/// <summary>
	/// ユーザーの値の表示
	/// </summary>
	private void DisplayUser() {
		if ( statusData == null ) { return; }

		if ( achievedRateGauge != null ) {
			achievedRateGauge.Init( this.statusData );
			achievedRateGauge.Display();
		}

		UtilComponent.SetLabel( progressContent, statusData.progressTxt );

		// ミッションのステータスによってオブジェクトの設定
		SetObjectStatus( statusData.status );
	}

	/// <summary>
	/// ミッションの状態によってオブジェクトの描画を切り替える
	/// </summary>
	/// <param name="status"></param>
	private void SetObjectStatus( UserMissionStatusData.STATUS status ) {
		// One of the three object groups is active for RECEIVED, ACHIEVED or NON_COMPLETION. For
		// any other status all three are hidden.
		UtilComponent.SetActive( objStatusReceived, status.Equals( UserMissionStatusData.STATUS.RECEIVED ) );
		UtilComponent.SetActive( objStatusAchieved, status.Equals( UserMissionStatusData.STATUS.ACHIEVED ) );
		UtilComponent.SetActive( objStatusNonCompletionButton, status.Equals( UserMissionStatusData.STATUS.NON_COMPLETION ) );
	}

	/// <summary>
	/// マスターの表示
	/// </summary>
	private void DisplayMaster()
    {
		UtilComponent.SetLabel( txtTitle, mst.title );
		UtilComponent.SetLabel( txtComment, mst.comment );

		// 期間表示
		if ( mst.periodType == (int)DEFINE_APP.MISSION.PERIOD_TYPE.LIMITED )
        {
			var limit = AppDateTime.LimitTime( mst.closeDate );

			// Only missions of the LIMITED period type show a countdown, built from the time
			// left until closeDate.
			UtilComponent.SetLabel( this.remainingTimeText, "あと" + limit.Days + "日" + limit.Hours + "時間" + limit.Minutes + "分" );
			UtilComponent.SetActive( this.remainingTimeText, true );
		}
        else
        {
			UtilComponent.SetActive( this.remainingTimeText, false );
		}

		
		// Only the first entry of mstItemGroup is shown as the reward because the loop breaks
		// after one. An empty group leaves the item view unchanged.
		if ( itemInfoView != null ) {
			foreach ( var data in mst.mstItemGroup ) {
				itemInfoView.Init( data.Value, false );
                break;
			}
		}

		UtilComponent.SetLabel( txtPeriodTitle, mst.periodTitle );
		UtilComponent.SetLabel( txtAchievedMessage, mst.achievedMessage );
	}


	/// <summary>
	/// ボタンの初期化
	/// </summary>
	private void InitializeButtons() {
		if ( receivedButton != null ) {
			// The received button is given an empty action, so no handler here runs when it is
			// tapped.
			receivedButton.BtnInit( () => {}, ButtonComponent.Trigger.OnClick );
		}
		if ( achievedButton != null ) {
			achievedButton.BtnInit( this.OnClickReceiveButton, ButtonComponent.Trigger.OnClick );
		}
		if ( nonCompletionButton != null ) {
			nonCompletionButton.BtnInit( this.OnClickDetailButton, ButtonComponent.Trigger.OnClick );
		}
	}

	/// <summary>
	/// 詳細ボタンをクリック
	/// </summary>
	private void OnClickDetailButton() {
		AppMgrs.scene.ShowModal( new MissionDetailModalDisplayOption(
            "Prefabs/Modal/Mission/MissionDetailModal",
            statusData,
            missionBoxUpdateAction,
            missionBoxHideAction
        ));
	}


	/// <summary>
	/// 受け取りボタンをクリック
	/// </summary>
	private void OnClickReceiveButton() {
		MissionReceiveOneApi();
	}

	/// <summary>
	/// ミッション受け取りAPI
	/// </summary>
	private void MissionReceiveOneApi() {
		var args = new Dictionary<object,object>();
		// The mission id comes from statusData, so this path needs the status-based Init.
		args.Add( "mission_id",	statusData.mst.missioinId );

		var api = new ApiAccess( "mission/receive/receive_one", args, this.MissionReceiveOneApiSuccess );
		AppMgrs.access.AccessSet( api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}

	/// <summary>
	/// ミッション受け取りAPI成功
	/// </summary>
	private void MissionReceiveOneApiSuccess(Access access, AppData resultData) {
		// The local status is updated without reading resultData, then the objects are refreshed
		// and the owning list is asked to update.
		statusData.Received();

		SetObjectStatus( statusData.status );
		if ( missionBoxUpdateAction != null ) {
			missionBoxUpdateAction();
		}
	}

	/// <summary>
	/// ミッションに挑戦する
	/// </summary>
	public void ChallengeMission() {
	}
}
