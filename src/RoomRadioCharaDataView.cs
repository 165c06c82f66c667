/*
 * Character tile for the radio screen. Init with user data first sets the trust max and new badge
 * icons from that user data, then delegates to the master-data Init, which stores the select
 * callback and loads the character's small image. The select button is wired once in Awake and
 * reports this view to the callback.
 */
using UnityEngine;
using System;

/// <summary>
/// 相談室ラジオ画面のキャラのビュー
/// </summary>
public class RoomRadioCharaDataView : BaseDataView
{

	//キャラの画像表示処理
	[SerializeField]
	private GameImageView charaImageView = null;
	//キャラ選択ボタン
	[SerializeField]
	private ButtonComponent BtnSelect = null;
	//新着アイコン
	[SerializeField]
	private GameObject objNewIcon = null;
	// 信頼度MAXアイコン
	[SerializeField]
	private GameObject objTrustMaxIcon = null;

	/// <summary>キャラのユーザーデータ プロパティ</summary>
	public UserCharaData userCharaData { get; private set; }
	//キャラのマスタデータ
	/// <summary>キャラのマスタデータ プロパティ</summary>
	public MstCharaData mstCharaData { get; private set; }

	//タップした時のコールバック
	private Action<BaseDataView> onSelect = null;


	/// <summary>	選択ボタンの初期化処理	</summary>
	public override void Awake()
	{
		// The button is bound here rather than in Init, so calling Init again only replaces the
		// stored callback.
		if (this.BtnSelect != null)
			this.BtnSelect.BtnInit(this.OnSelectButton);
	}

	/// <summary>ユーザーキャラデータから初期化する処理 </summary>
	public void Init(UserCharaData userCharaData, Action<BaseDataView> onSelect = null)
	{
		//登録処理
		this.userCharaData = userCharaData;
		// User icons are set before the master Init runs; the master overload does not touch them.
		this.SetUserCharaData();

		//マスタデータでの初期化処理
		this.Init(this.userCharaData.mstCharaData, onSelect);
	}

	/// <summary>	/// マスタキャラデータから初期化する処理 </summary>
	public void Init(MstCharaData mstCharaData, Action<BaseDataView> onSelect = null)
	{
		//登録処理
		this.onSelect = onSelect;
		this.mstCharaData = mstCharaData;
		this.SetMaterCharaData();
	}

	/// <summary>	/// ユーザーキャラクターデータをセットする </summary>
	private void SetUserCharaData()
	{
		if (this.userCharaData == null) return;
		//信頼度MAXフラグ
		if (this.objTrustMaxIcon != null)
			UtilComponent.SetActive(this.objTrustMaxIcon, this.userCharaData.isTrustMaxRank());
		//新着アイコン
		if (this.objNewIcon != null)
		{
			bool result = AppMgrs.badge.IsBadgeRoomRadio(this.userCharaData.charaId);
			UtilComponent.SetActive(this.objNewIcon, result);
		}
	}

	/// <summary>	//マスタキャラクターデータをセットする	</summary>
	private void SetMaterCharaData()
	{
		if (this.mstCharaData == null) return;

		//画像の表示
		if (this.charaImageView != null)
		{
			// The file name comes from the format string registered for the small character image
			// type, filled with the master charaId.
			string fileName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.CHARA_S], this.mstCharaData.charaId);
			this.charaImageView.LoadImageName(fileName);
		}
	}

	/// <summary>	選択ボタン押してときの処理	</summary>
	private void OnSelectButton()
	{
		//選択時のコールバック
		if (this.onSelect != null)
			this.onSelect(this);
	}
}
