/*
 * Lets the player give trust-raising gift items to a character. It lists up to five items from
 * item master category 2, and the plus and minus buttons, by tap or long press, set a count
 * between zero and the amount owned, while the trust gauge and rank preview the result. Exec sends
 * the gift to the chara/gift/index API with the previewed gauge values and queues a download of
 * the character's trust voices. On success it re-reads the character, passes the voices and a
 * rank-up flag to the caller, and closes. isPlusBtnOff is the shared lock that keeps plus off at
 * the owned limit or a full gauge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラへのギフト選択モーダル
/// </summary>
public class CharaPresentSelectModalController : ModalController
{
	[SerializeField] private ButtonComponent execBtn;
	[SerializeField] private CharaTrustGaugeComponent gauge;
	[SerializeField] private Transform trParent;
	[SerializeField] private ButtonComponent plusBtnComponent;
	[SerializeField] private ButtonComponent minusBtnComponent;
	[SerializeField] private LongPressContents plusPressComponent;
	[SerializeField] private LongPressContents minusPressComponent;
	[SerializeField] private Text numTxt;
	[SerializeField] private Text itemNameTxt;
	[SerializeField] private Text itemDescriptionTxt;
	[SerializeField] private Text nowRankTxt;
	[SerializeField] private Text afterRankTxt;


	// モーダルにセットされたキャラ情報
	private UserCharaData userCharaData;
	/// <summary>
	/// Blocks a second confirmation flow. It is cleared when the count is zero or the dialog is
	/// cancelled, and stays set once Exec starts, because success hides the modal.
	/// </summary>
	private bool isPush = false;
	/// <summary>
	/// Rank saved just before the gift request so that UpdatePanel can tell whether the rank rose.
	/// </summary>
	private int beforeTrustRank = 0;

	// 選択したアイテム
	private CharaIntimacyItemComponent selectIntimacyItem = null;
	/// <summary>
	/// How many of the selected item to give, kept between 0 and that item's haveCount.
	/// </summary>
	private int useCount = 0;

	// 持っている個数を超えたらtrue
	private bool isPlusBtnOff = false;

	// ギフトアイテム一覧
	private List<CharaIntimacyItemComponent> intimacyItemList = new List<CharaIntimacyItemComponent>();

	// 再生可能ボイス
	private Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();

	// 親密度計算
	public int addValue
	{
		get
		{
			if (selectIntimacyItem == null) return 0;

			// Trust added by the current choice; e.g. an item value of 10 with useCount 3 gives
			// 30. OnValueChanged computes the same product for the gauge.
			return selectIntimacyItem.mstItemConsumeData.value * useCount;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// 実行ボタン
		execBtn.BtnInit(OnExecButton);
	}

	protected override void ViewActionInstantiate()
	{
		//ModalDisplayOptionを取得
		var options = this.GetOption<CharaPresentSelectModalDisplayOption>();
		this.userCharaData = options.userCharaData;

		this.Init();

		base.ViewActionInstantiate();
	}

	private void Init()
	{
		gauge.Init(userCharaData);

		UtilComponent.SetLabel(nowRankTxt, userCharaData.trustRank);// 信頼度ランク
		UtilComponent.SetLabel(afterRankTxt, userCharaData.trustRank);// 信頼度ランク

		useCount = 0;
		UtilComponent.SetLabel(numTxt, useCount);

		// The plus button starts locked and stays locked until an item with a nonzero owned count
		// is selected.
		isPlusBtnOff = true;

		this.SetActivePlusButton(!isPlusBtnOff);
		this.SetActiveMinusButton(false);

		// 一覧生成
		var i = 0;
		UtilComponent.DestroyChildren(trParent.gameObject);
		// Category 2 of the item master supplies the gift items; at most five boxes are created,
		// and fewer if the category holds fewer.
		var itemDatas = Cache.mst.itemCategory[2];
		// 信頼度をあげるアイテム一覧
		foreach (var data in itemDatas)
		{
			// 表示パーツを作る
			var box = PrefabBehaviour.Load<CharaIntimacyItemComponent>("Prefabs/Parts/Card/IntimacyItemComponent", this.trParent);
			box.Init(data.Value, OnItemSelected);
			box.Show();
			// Only the first box (i == 0) gets CallFromItemSelectedBtn, which gives the list an
			// initial selection.
			intimacyItemList.Add(box);

			// 先頭を選択
			if (i.Equals(0)) box.CallFromItemSelectedBtn();

			// 表示数のカウンター
			i++;

			// 計5種固定
			if (i.Equals(5)) break;
		}

		// Tap buttons and long-press components call the same handlers, so holding a button goes
		// through the same bounds checks on each step.
		this.plusBtnComponent.BtnInit(new BtnOption("", DEFINE_APP.SE_ID.DONE, CallFromPlusBtn));
		this.minusBtnComponent.BtnInit(new BtnOption("", DEFINE_APP.SE_ID.DONE, CallFromMinusBtn));

		this.plusPressComponent.Init(CallFromPlusBtn);
		this.minusPressComponent.Init(CallFromMinusBtn);

		isPush = false;
	}

	/// <summary>
	/// 実行ボタン
	/// </summary>
	private void OnExecButton()
	{
		if (isPush == true) return;
		isPush = true;

		// A zero count shows a one-button notice and releases the guard instead of asking for
		// confirmation.
		if (useCount.Equals(0))
		{
			var displayOpt = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal");
			displayOpt.option["title"] = "ギフト";
			displayOpt.option["message"] = "アイテムが選択されていません。";
			displayOpt.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
				{BTN_TYPE.CANCEL,new ModalBtnOption("閉じる",DEFINE_APP.SE_ID.CANCEL,null,true)},
			};
			AppMgrs.scene.ShowModal(displayOpt);
			isPush = false;
			return;
		}

		var modal = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		modal.option["title"] = "ギフト";
		modal.option["message"] = string.Format("{0}\nにアイテムをプレゼントしますか？", userCharaData.mstCharaData.charaName);
		modal.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
			{BTN_TYPE.DONE,new ModalBtnOption("決定",DEFINE_APP.SE_ID.DONE,(select)=>
				{
					Exec();
				},true)},
			{BTN_TYPE.CANCEL,new ModalBtnOption("閉じる",DEFINE_APP.SE_ID.CANCEL,(select)=>
				{
					isPush = false;
				},true)},
		};
		AppMgrs.scene.ShowModal(modal);
	}

	private void Exec()
	{
		var dic = new Dictionary<object, object>();

		// 消費型ギフトアイテム情報
		if (selectIntimacyItem != null && 0 < useCount)
		{
			// Item id and count are sent as strings, in a map nested under gift_item_ids.
			dic.Add(selectIntimacyItem.mstItemConsumeData.itemId.ToString(), useCount.ToString());
		}
		beforeTrustRank = userCharaData.trustRank;
		// API：ギフト送信
		var api = new ApiAccess("chara/gift/index"
			, new Dictionary<object, object>
			{
				{ "gift_item_ids", dic }
				,{"chara_unique_id",userCharaData.charaUniqueId}
				,{"get_trust_exp",gauge.addTrustPoint}
				,{"after_trust_rank",gauge.afterGaugeInfo.afterTrustRank}
			}
			, ApiAccessSuccess);

		// ギフトしたキャラクターのボイスファイル一覧を取得しデータをキャッシュに保存
		var availableFilenameList = new List<string>();
		// キャラの再生可能ボイスを取得してキャッシュに保存する
		AppMgrs.voice.GetAvailable(new int[] { userCharaData.charaId }, "trust", ref availableFilenameList, ref this.availableVoice, true);
		// ダウンロード開始
		var res = new ResourceDownLoad(null);
		// GetAvailable fills availableFilenameList and availableVoice through ref parameters. The
		// files are queued for download apart from the gift request, and availableVoice is what
		// UpdatePanel later passes to the caller.
		res.AddAcb(availableFilenameList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);
		AppMgrs.access.AccessKeeperSet(res, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, false);

		// User情報反映
		api.SetUserTableData("user_chara");
		// Five user tables are registered on the request before it is queued.
		api.SetUserTableData("user_chara_costume");
		api.SetUserTableData("user_chara_voice");
		api.SetUserTableData("user_story_chara_episode");
		api.SetUserTableData("user_item");
		AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	private void ApiAccessSuccess(ServerAccess serverAccess, AppData result)
	{
		UpdatePanel();
		this.HideModal();
	}

	private void UpdatePanel()
	{
		if (this.GetOption<CharaPresentSelectModalDisplayOption>().callback != null)
		{
			this.userCharaData = Cache.user.chara[userCharaData.charaId];
			// The character is re-read from Cache.user.chara, and the flag is true only when its
			// rank is strictly higher than the rank saved in Exec; e.g. 3 before and 4 now gives
			// true, 4 and 4 gives false.
			bool setVoicePlayer = userCharaData.trustRank > beforeTrustRank;
			this.GetOption<CharaPresentSelectModalDisplayOption>().callback.Invoke(availableVoice, setVoicePlayer);
		}
	}

	/// <summary>
	/// アイテムが選択されたときのコールバック
	/// </summary>
	/// <param name="item">選択されたアイテム</param>
	public void OnItemSelected(CharaIntimacyItemComponent item)
	{
		// 未選択のアイテム
		if (selectIntimacyItem != item)
		{
			// The previous item, if any, is deselected. Choosing the already selected item again
			// skips this whole block and keeps its count.
			if (selectIntimacyItem != null)
			{
				// 前の選択オフ
				selectIntimacyItem.SetSelected(false);
			}

			selectIntimacyItem = item;
			// 選択して表示
			selectIntimacyItem.SetSelected(true);

			// カウント初期化
			useCount = 0;
			UtilComponent.SetLabel(numTxt, useCount);

			// 持ってる個数が0個だったら強制的にプラスボタンをオフ
			if (selectIntimacyItem.haveCount == 0)
			{
				// An item with none owned locks plus; otherwise any lock left from the previous
				// item, including a full-gauge lock, is cleared.
				isPlusBtnOff = true;
			}
			else
			{
				isPlusBtnOff = false;
			}

			UtilComponent.SetLabel(itemNameTxt, string.Empty);
			UtilComponent.SetLabel(itemDescriptionTxt, string.Empty);
			// Name and description are looked up in the master list by itemId and stay empty if
			// nothing matches.
			var itemDatas = Cache.mst.itemCategory[2];
			foreach (var data in itemDatas)
			{
				if (data.Value.itemId == selectIntimacyItem.itemId)
				{
					UtilComponent.SetLabel(itemNameTxt, data.Value.itemName);
					UtilComponent.SetLabel(itemDescriptionTxt, data.Value.description);
				}
			}

			this.SetActivePlusButton(!isPlusBtnOff);
			this.SetActiveMinusButton(false);

			// 増減表示処理
			this.OnValueChanged();
		}

	}

	/// <summary>
	/// ゲージの値が変わったときのコールバック
	/// </summary>
	private void OnValueChanged()
	{
		int value = 0;
		if (selectIntimacyItem != null)
		{
			// 増加量
			value = selectIntimacyItem.mstItemConsumeData.value * useCount;
		}
		// SetAddTrustRankPoint returns true when the added points fill the gauge.
		bool isMaxGauge = gauge.SetAddTrustRankPoint(value);


		// MAXになるとプラスボタンは使えなくする
		this.SetActivePlusBtn(!isMaxGauge);
		// OR keeps any existing lock, so a full-gauge lock lasts until the minus button or a new
		// item selection clears it.
		isPlusBtnOff |= isMaxGauge;
		UtilComponent.SetLabel(afterRankTxt, gauge.afterGaugeInfo.afterTrustRank);
	}

	/// <summary>
	/// 数値を減らすボタン
	/// </summary>
	private void CallFromMinusBtn()
	{
		// 最低値を超えていたら無視する
		if (useCount <= 0) return;

		// メモリを減らしたら再度プラスボタンをアクティブにする
		isPlusBtnOff = false;
		// Lowering the count always unlocks plus; if the gauge is still full afterwards,
		// OnValueChanged locks it again.
		this.SetActivePlusButton(!isPlusBtnOff);

		// Minus stays enabled while the count is above zero; e.g. going from 1 to 0 disables it.
		useCount--;
		//最低値
		if (useCount <= 0)
		{
			useCount = 0;
			// マイナスボタンを無効にする
			this.SetActiveMinusButton(false);
		}
		else
		{
			this.SetActiveMinusButton(true);
		}

		UtilComponent.SetLabel(numTxt, useCount);

		// 増減表示処理
		this.OnValueChanged();
	}

	/// <summary>
	/// 数値を増やすボタン
	/// </summary>
	private void CallFromPlusBtn()
	{
		// アイテム未選択
		if (this.selectIntimacyItem == null) return;

		// 現在持っている数を見て無視する
		if (isPlusBtnOff) return;

		this.SetActiveMinusButton(true);

		// The count is clamped to haveCount; e.g. with 3 owned, going from 2 to 3 sets the lock
		// and disables plus.
		useCount++;
		// 最大値
		if (useCount >= selectIntimacyItem.haveCount)
		{
			useCount = selectIntimacyItem.haveCount;
			isPlusBtnOff = true;
			// プラスボタンを無効にする
		}
		else
		{
			isPlusBtnOff = false;
		}
		this.SetActivePlusButton(!isPlusBtnOff);


		UtilComponent.SetLabel(numTxt, useCount);

		// 増減表示処理
		this.OnValueChanged();
	}

	/// <summary>
	/// このモーダルの持ち物アイテムを持っているアイテム以上の量を選択していたら
	/// プラスボタンを強制オフした上で有効無効の変更を無視するためのメソッド
	/// </summary>
	/// <param name="isActive">有効無効</param>
	public void SetActivePlusBtn(bool isActive)
	{
		// The lock overrides isActive, so a gauge that is not full cannot re-enable plus while the
		// count is at its limit.
		if (isPlusBtnOff)
		{
			this.SetActivePlusButton(!isPlusBtnOff);
		}
		else
		{
			this.SetActivePlusButton(isActive);
		}
	}

	private void SetActivePlusButton(bool isPlusButton)
	{
		// The button and its long-press component are switched together, so holding cannot get
		// past a disabled button.
		plusBtnComponent.SetEnabled(isPlusButton);
		plusPressComponent.enabled = isPlusButton;
	}

	private void SetActiveMinusButton(bool isMinusButton)
	{
		minusBtnComponent.SetEnabled(isMinusButton);
		minusPressComponent.enabled = isMinusButton;
	}
}
