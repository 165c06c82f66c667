/*
 * Turns server login bonus entries into display data and shows each bonus as a modal, one after
 * another. Init must run before ShowLoginBonus. It builds a UserLoginBonusData for each entry,
 * drops entries with no master data, and queues background, character and audio resources on the
 * panel's preDownload. ShowLoginBonus opens a curtain modal and calls Next, which uses viewCount
 * to open the next bonus. Each bonus modal's callback opens a fade-in curtain that hides that
 * modal and calls Next again. Once all bonuses are shown, Next runs the stored callback once and
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Joins one server login bonus entry with its login bonus and item master rows.
/// </summary>
public class UserLoginBonusData
{
	//  ログイン系ダイアログで使用　
	public int charaID{get;private set;}
	// ログインボーナスID
	public int loginBonusId;
	// ログイン数　要素：一意ID
	public Dictionary<int,int> bonusNoDic;
	// 新規ログインボーナスID
	public int targetNo;
	// 前回表示数
	public int beforeNo;
	// 表示上限値
	public int gridMaxCount;
	// ログインマスターテーブル
	public MstLoginBonusData mstLoginBonusData;
	// アイテムマスターテーブル
	public IDictionary<int, MstLoginBonusItemData> mstLoginBonusItemDataDic;

	public MstCharaData mstCharaData
	{
		get
		{
			// Zero means no character; Init assigns one only for MAIN category bonuses.
			if (charaID == 0)
				return null;
			return Cache.mst.chara[charaID];
		}
	}

	public void SetCharaID(int id)
	{
		charaID = id;
	}

	public UserLoginBonusData(AppData loginBonusData)
	{
		// If the id is missing from either master table, the constructor returns early and
		// mstLoginBonusData stays null, which Init treats as "skip".
		if (!Cache.mst.mstLoginBonus.ContainsKey((int)loginBonusData["login_bonus_id"]))
		{
			return;
		}
		if (!Cache.mst.mstLoginBonusItem.ContainsKey((int)loginBonusData["login_bonus_id"]))
		{
			return;
		}

		mstLoginBonusData = Cache.mst.mstLoginBonus[(int)loginBonusData["login_bonus_id"]];
		mstLoginBonusItemDataDic = Cache.mst.mstLoginBonusItem[(int)loginBonusData["login_bonus_id"]];
		bonusNoDic = new Dictionary<int, int> ();
		// An empty before_no gives 0; otherwise its int value is kept.
		beforeNo = !string.IsNullOrEmpty((string)loginBonusData["before_no"]) ? (int)loginBonusData["before_no"] : 0;
		loginBonusId = (int)loginBonusData["login_bonus_id"];
		int lastNo = 0;
		// Each id in "no" maps to its item grid number, and targetNo ends as the last id. For
		// example, no = [3, 4] gives targetNo 4. An empty list gives 0, a duplicate id throws, and
		// an id missing from the item master throws.
		foreach (AppData data in loginBonusData["no"])
		{
			bonusNoDic.Add((int)data, mstLoginBonusItemDataDic[(int)data].gridNo);
			lastNo = (int)data;
		}
		targetNo = lastNo;

		// Without an integer max_count, the grid size falls back to the number of item master rows
		// for this bonus.
		if (loginBonusData.IsInt("max_count"))
		{
			gridMaxCount = (int)loginBonusData["max_count"];
		}
		else
		{
			gridMaxCount = mstLoginBonusItemDataDic.Count;
		}
	}
}

public class LoginBonusManager
{
	public AppData appData { get; private set; }
	/// <summary>
	/// Counts bonuses already opened by Next; it is only ever incremented, so each bonus opens at
	/// most once per manager.
	/// </summary>
	private int viewCount = 0;
	private PanelDisplayOption currentPnlDisp;
	private bool isTutorial = false;

	public List<UserLoginBonusData> loginBonusDataList = new List<UserLoginBonusData> ();
	System.Action callback = null;

	public LoginBonusManager (AppData appData)
	{
		this.appData = appData;
	}

	/// <summary>
	/// 取得時にパネルオプションを更新する
	/// </summary>
	/// <param name="currentPnlDisp">Current sub panel.</param>
	public void Init(PanelDisplayOption currentPnlDisp)
	{
		this.isTutorial = Cache.user.param.isTutorial;
		// With no entries, currentPnlDisp stays unset and ShowLoginBonus only runs its callback.
		if (this.appData == null || this.appData.Count < 1)
			return;
		this.currentPnlDisp = currentPnlDisp;

		foreach(AppData data in this.appData )
		{
			UserLoginBonusData loginBonusData = new UserLoginBonusData(data);
			if (loginBonusData.mstLoginBonusData == null)
			{
				continue;
			}

			loginBonusDataList.Add(loginBonusData);

			// 先に背景を入れとく
			this.currentPnlDisp.preDownload.AddImage(loginBonusData.mstLoginBonusData.bgImagePath);

			// キャラ情報取得
			if (loginBonusData.mstLoginBonusData.category == DEFINE_APP.LOGIN_BONUS.CATEGORY.MAIN)
			{
				// アナリティクス送信
				AppAnalysis.LoginBonus(loginBonusData.loginBonusId);


				// MAIN bonuses get a random voice character, whose stand image, the shared login
				// bonus cue sheet and actor resources are queued for download.
				loginBonusData.SetCharaID(Cache.user.GetRandomVoiceCharaID());

				this.currentPnlDisp.preDownload.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_STAND, loginBonusData.charaID);
				this.currentPnlDisp.preDownload.AddAcb("v_login_bonus.acb", AppCriAtom.BIND_TYPE.TEMP);
				AdvActorCharaDataView.AddResourceDownload(this.currentPnlDisp.preDownload, loginBonusData.mstCharaData);
			}


			if (!string.IsNullOrEmpty(loginBonusData.mstLoginBonusData.voiceAudioPath))
			{
				this.currentPnlDisp.preDownload.AddAcb(loginBonusData.mstLoginBonusData.voiceAudioPath, AppCriAtom.BIND_TYPE.TEMP);
			}
		}
	}

	bool isNext
	{
		get
		{
			// True while at least one collected bonus has not been opened yet.
			return viewCount < this.loginBonusDataList.Count;
		}
	}

	/// <summary>
	/// ログインボーナスモーダル表示
	/// </summary>
	public void ShowLoginBonus(System.Action callback)
	{
		// With nothing left, the callback runs at once and is not stored.
		if (!isNext)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}

		this.callback = callback;

		ModalDisplayOption modalDispOpt;

		// 初回チュートリアル時はcurtainを消すと真っ黒になるのでブラック幕に変更する
		if (isTutorial)
		{
			modalDispOpt = new CurtainModalDisplayOption(CurtainModalDisplayOption.TYPE.FADE_IN_COLOR, (cb) => {
				Next();
				cb();
			});
		}
		else
		{
			Next();
			modalDispOpt = new CurtainModalDisplayOption(CurtainModalDisplayOption.TYPE.FADE_OUT_COLOR);
		}
		AppMgrs.scene.ShowModal(modalDispOpt);
	}

	/// <summary>
	/// リソースダウンロードのリストに必要な素材を追加する
	/// </summary>
	/// <param name="path"></param>
	private void ResourceDownLoad(string path)
	{
		string resPath = path;
		this.currentPnlDisp.needAssets.Add(resPath, new Dictionary<string, Type>() {
			{ "actor_base_01", typeof(GameObject) },
		});
	}

	/// <summary>
	/// ログインボーナス画面の作成
	/// </summary>
	/// <param name="bonusIdx">Bonus index.</param>
	private void CreateLoginBonusModal(int bonusIdx)
	{
		string res = this.loginBonusDataList[bonusIdx].mstLoginBonusData.assetBundlePath;

		// When a bonus modal reports done, a fade-in curtain hides it, opens the next bonus or
		// runs the final callback, then lets the curtain continue.
		var opt = new LoginBonusDisplayOption(res, this.loginBonusDataList[bonusIdx], (_modalOpt) => {
			var option = new CurtainModalDisplayOption(CurtainModalDisplayOption.TYPE.FADE_IN_COLOR, (callback) => {
				_modalOpt.HideModal();
				Next();
				callback();
			});

			AppMgrs.scene.ShowModal(option);
		});

		AppMgrs.scene.ShowModal(opt);
	}

	/// <summary>
	/// ログインボーナス次データ処理表示
	/// </summary>
	private void Next()
	{
		// The index is read before the increment, so viewCount 0 opens bonus 0 and leaves 1. With
		// two bonuses, the third call takes the else branch.
		if (this.viewCount < this.loginBonusDataList.Count)
		{
			int bonusIdx = this.viewCount;
			this.viewCount++;
			this.CreateLoginBonusModal(bonusIdx);
		}
		else
		{
			if (this.callback != null)
			{
				this.callback();
				// Cleared so a later Next call cannot run it a second time.
				this.callback = null;
			}
		}
	}
}
