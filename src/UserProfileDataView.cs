/*
 * Shows another user's profile: rank, name, comment, title, last login, the leader card, the room
 * plate and the sum of three main center card attribute values. It also lets the viewer follow or
 * unfollow that user. Awake binds the follow, unfollow and select buttons, and Init must then
 * store the profile, because the button handlers read it. Follow and unfollow send a request with
 * the profile's user id; on success they switch which button is visible and sync the follow state
 * into the cached room profile. The select button passes this view to the callback given to Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザプロフィール表示.
/// </summary>
public class UserProfileDataView : BaseDataView
{
	/// <summary>プロフィール データパック</summary>
	public UserProfileData profile { get; protected set; }

	/// <summary>リーダーカード</summary>
	[SerializeField] protected CardDataView cardDataView;
	
	/// <summary>フォローボタン フォロー状態なら非表示</summary>
	[SerializeField] protected ButtonComponent btnFollow;
	/// <summary>フォロー解除ボタン フォロー状態なら表示</summary>
	[SerializeField] protected ButtonComponent btnUnFollow;
	/// <summary>ユーザ絞込ボタン</summary>
	[SerializeField] private ButtonComponent btnProfile;
	
	/// <summary>ユーザランク</summary>
	[SerializeField] protected Text txtUserRank;
	/// <summary>ユーザ名</summary>
	[SerializeField] protected Text txtUserName;
	/// <summary>ユーザ自己紹介文</summary>
	[SerializeField] protected Text txtUserComment;
	/// <summary>ユーザ称号</summary>
	[SerializeField] protected Text txtUserTitle;
	/// <summary>フォロー状態の背景</summary>
	[SerializeField] protected Image imgFollowBg;
	/// <summary>ユーザがフォローしてたらconで表示される</summary>
	[SerializeField] protected GameObject objFollow;
	/// <summary>ユーザの最終ログイン日</summary>
	[SerializeField] private Text txtLastLogin;
	/// <summary>メインセンターカード 笑顔ステータス</summary>
	[SerializeField] protected Text txtMainCenterCardAttributeValueSmile;
	/// <summary>メインセンターカード クールステータス</summary>
	[SerializeField] protected Text txtMainCenterCardAttributeValueCool;
	/// <summary>メインセンターカード 情熱ステータス</summary>
	[SerializeField] protected Text txtMainCenterCardAttributeValuePassion;
	/// <summary>メインセンターカード ステータス合計</summary>
	[SerializeField] protected Text txtMainCenterCardAttributeValueAll;
	/// <summary>ロングタップ表示コンポーネント</summary>
	[SerializeField] protected LongTapContents longTapContents;

	/// <summary>ルームプレート</summary>
	[SerializeField] protected UserPlateDataView plateDataView;

	/// <summary>ユーザ選択ボタン押下時に呼び出されるコールバック</summary>
	private System.Action<UserProfileDataView> onSelectUserCallback = null;

	public override void Awake()
	{
		// Button handlers are bound once here, before base.Awake, and buttons that are not
		// assigned are skipped.
		if (null != btnFollow) btnFollow.BtnInit(Follow);
		if (null != btnUnFollow) btnUnFollow.BtnInit(UnFollow);
		if (null != btnProfile) btnProfile.BtnInit(OnSelectUser);

		base.Awake();
	}

	/// <summary>
	/// 画面構築開始
	/// </summary>
	/// <param name="profile">ユーザプロフィールデータ</param>
	public void Init(UserProfileData profile, System.Action<UserProfileDataView> onSelectUser = null)
	{
		this.profile = profile;

		// A null callback is allowed, and OnSelectUser then does nothing.
		this.onSelectUserCallback = onSelectUser;

		UtilComponent.SetLabel(txtUserRank, this.profile.rank);
		UtilComponent.SetLabel(txtUserName, this.profile.userName);
		UtilComponent.SetLabel(txtUserComment, this.profile.userComment);
		UtilComponent.SetLabel(txtUserTitle, this.profile.userTitle);
		UtilComponent.SetLabel(txtMainCenterCardAttributeValueSmile, this.profile.mainCenterCardAttributeValueSmile);
		UtilComponent.SetLabel(txtMainCenterCardAttributeValueCool, this.profile.mainCenterCardAttributeValueCool);
		UtilComponent.SetLabel(txtMainCenterCardAttributeValuePassion, this.profile.mainCenterCardAttributeValuePassion);
		// The total is summed here rather than read from the profile; 1200 + 800 + 500 gives
		// "2,500" with the {0:#,##0} format.
		int all = this.profile.mainCenterCardAttributeValueSmile + this.profile.mainCenterCardAttributeValueCool + this.profile.mainCenterCardAttributeValuePassion;
		UtilComponent.SetLabel(txtMainCenterCardAttributeValueAll, string.Format("{0:#,##0}", all));

		if (plateDataView != null)
		{
			plateDataView.Init(this.profile);
		}

		if (null != cardDataView) cardDataView.Init(this.profile.userLeaderCard);

		// サブクラスでInit()呼び出し後にInitButtonCardDataView()を実行する
		if(null != longTapContents) InitButtonCardDataView();

		// フォロー状態の初期設定
		SetActiveFollowButton(this.profile.isFollow);

		// 最終ログイン日時更新
		SetLastLoginAt();
	}

	/// <summary>
	/// カードの足跡タップで詳細表示するタップイベントを追加します。
	/// 元ユーザプロフカードと最近ログインしたist.プロフカードのみ有効です。
	/// </summary>
	protected virtual void InitButtonCardDataView()
	{
		// カードの足跡タップで詳細表示するタップイベント追加
		cardDataView.InitBtn(longTapContents, (dataView) =>
		{
			// The detail modal is built from the master card found by mainCenterCardId plus the
			// profile's level and attribute values. The profile is read when the tap happens, not
			// when the handler is added.
			var param = new CardDetailModalDisplayOption(
			"Prefabs/Modal/Card/CardDetailModal",
			Cache.mst.card[profile.mainCenterCardId],
			profile.mainCenterCardLevel,
			profile.mainCenterCardAttributeValueSmile,
			profile.mainCenterCardAttributeValueCool,
			profile.mainCenterCardAttributeValuePassion,
			false,
			true);
			AppMgrs.scene.ShowModal(param);
		});
	}

	/// <summary>
	/// フォローアイコン表示切り替え
	/// </summary>
	public void SetActiveFollowIcon(bool isFollow)
	{
		UtilComponent.SetActive(objFollow, isFollow);
	}

	/// <summary>
	/// 最終ログイン日を表示する
	/// </summary>
	public void SetLastLoginAt()
	{
		UtilComponent.SetLabel(txtLastLogin, profile.lastLoginTxt);
	}

	// フォローする
	private void Follow()
	{
		// 処理中なら抜ける
		if (IsProcess(false, true, true)) return;

		// Follow and unfollow send the same follow_user_id parameter; only the endpoint differs.
		var _params = new Dictionary<object, object>()
		{
			{"follow_user_id", profile.userId}
		};
		// Follow passes its own error handler, while UnFollow passes none.
		var access = new ApiAccess("user/follow/request/index", _params, FollowAccessSuccess, FollowAccessError);
		AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	// フォロー解除する
	private void UnFollow()
	{
		// 処理中なら抜ける
		if (IsProcess(false, true, true)) return;

		var _params = new Dictionary<object, object>()
		{
			{"follow_user_id", profile.userId}
		};
		var access = new ApiAccess("user/follow/release/index", _params, UnFollowAccessSuccess);
		AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	// フォローアイコンの表示切り替え
	// フォローボタンかフォロー解除ボタンかを切り替える
	private void SetActiveFollowButton(bool isFollow)
	{
		// Exactly one of the two buttons is visible: follow when not following, unfollow when
		// following.
		UtilComponent.SetActive(btnFollow, !isFollow);
		UtilComponent.SetActive(btnUnFollow, isFollow);

		SetActiveFollowIcon(isFollow);

		// Also updates the cached room profile when it belongs to the displayed user, so the room view
		// matches the follow state set here; the local user's own room profile is left alone.
		if ((Cache.user.room.profile != null) && (Cache.user.room.profile.userId != Cache.user.param.userId) && (Cache.user.room.profile.userId == this.profile.userId))
		{
			// ユーザ再生成で、フォロワーがいるユーザ選択時モーダルを使用した場合、フォロー状態が同期されないため、対応
			Cache.user.room.profile.ChangeFollow(isFollow);
		}
	}

	// フォローAPI成功時
	protected void FollowAccessSuccess(ServerAccess access, AppData data)
	{
		// 自ユーザーフォローしている情報キャッシュをクリアする
		UserDataPack.isFollowUpadate = true;

		// The buttons switch only after the server reports success; nothing changes while the
		// request is pending.
		SetActiveFollowButton(isFollow: true);
	}

	// フォロー解除API成功時
	protected void UnFollowAccessSuccess(ServerAccess access, AppData data)
	{
		// 自ユーザーフォローしている情報キャッシュをクリアする
		UserDataPack.isFollowUpadate = true;

		SetActiveFollowButton(isFollow: false);
	}

	// フォロー上限を超えている場合の専用エラー
	protected void FollowAccessError(ServerAccess access, AppData data)
	{
		// フォロー上限を超えている場合
		if (access.serverResult.code == 6655)
		{
			// One specific result code opens a cancel-type error modal with ProcessDecrement as
			// its callback.
			Access.ErrorModalTypeCancel(access, ProcessDecrement);
		}
		// その他はアクセス時デフォルトのエラー処理に任せる
		else
		{
			access.DoneStatusErrorDefault();
		}
	}

	// ユーザ選択
	private void OnSelectUser()
	{
		// The callback receives this view, so it can read the view's profile.
		if (this.onSelectUserCallback != null) this.onSelectUserCallback(this);
	}

}
