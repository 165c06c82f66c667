/*
 * One radio entry in a list. Prepare treats entries without a release condition as unlocked and
 * others as unlocked only when the user's radio records for that character contain this radio ID,
 * then resets the play visuals and sets the lock, new and title display. Tapping a locked entry
 * opens the unlock info modal; otherwise the select callback gets this view. PlayRadio pauses and
 * mutes the BGM, plays the voice cue and starts a coroutine that fills the progress bar until the
 * voice source stops, then reports the end; StopRadio reverses this.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;

public class RoomRadioDataView : PrefabBehaviour
{
	// 選択ボタン
	[SerializeField]
	private ButtonComponent btnSelect = null;

	// ラジオのタイトル
	[SerializeField]
	private Text txtRadioTitle = null;

	[Header("### Icon")]
	// NEWアイコン
	[SerializeField]
	private GameObject objNewIcon = null;
	// 再生中アイコン
	[SerializeField]
	private GameObject objPlayingIcon = null;
	// ロックアイコン
	[SerializeField]
	private GameObject objLockIcon = null;

	[Header("### Indicator")]
	/// <summary>再生中インジゲーターの背景</summary>
	[SerializeField]
	private GameObject objPlayIndicatorBg=null;
	/// <summary>再生中インジゲーター</summary>
	[SerializeField]
	private RectTransform playIndicator = null;

	[Header("### Frame")]
	// 枠画像
	[SerializeField]
	private SpriteAtlasUV sprFrame = null;
	/// <summary>ラジオ再生中の枠の色</summary>
	[SerializeField]
	private string frameSpriteNameAtRadioPlay = null;
	/// <summary>ラジオ停止時の枠の色</summary>
	[SerializeField]
	private string frameSpriteNameAtRadioStop = null;


	// 選択された時の処理
	private Action<RoomRadioDataView> onSelect = null;

	// 再生終了時の処理
	private Action<RoomRadioDataView> onPlayEnded = null;

	// 解除されているか
	private bool isUnlock = false;

	// 再生中処理のコルーチン
	private Coroutine playingCoroutine = null;


	/// <summary> マスタデータRoomRadio </summary>
	public MstCharaRadioData mstRadioData { get; private set; }

	/// <summary>	/// ラジオ再生中か </summary>
	public bool isPlaying { get; private set; }



	/// <summary> 相談室ラジオリストのセットアップ	</summary>
	public void Prepare(MstCharaRadioData mstRadioData, Action<RoomRadioDataView> onSelect, Action<RoomRadioDataView> onPlayEnded)
	{
		this.mstRadioData = mstRadioData;
		this.onSelect = onSelect;
		this.onPlayEnded = onPlayEnded;


		//ボタンの初期化
		this.btnSelect.BtnInit(() => { this.OnSelect(); });

		// マスタデータにある RoomRadio Chara ID を使ってUserデータの中からを検索する
		UserCharaRadioData recvUser = null;
		this.isUnlock = false;
		// An empty or null releaseCondition marks a radio that needs no unlock.
		if (!string.IsNullOrEmpty(mstRadioData.releaseCondition))
		{
			//解除可能タイプの場合はデータが存在するかチェック
			if (Cache.user.charaRadio.ContainsKey(this.mstRadioData.chara_id))
			{
				// Example: for chara_id 3 with saved radios 10 and 12, a master entry with
				// chara_radio_id 12 is unlocked and its record kept for the badge below.
				var saveDatas = Cache.user.charaRadio[this.mstRadioData.chara_id];
				for (int i = 0; i < saveDatas.Count; i++)
				{
					if (mstRadioData.chara_radio_id == saveDatas[i].chara_radio_id)
					{
						recvUser = saveDatas[i];
						this.isUnlock = true;
						break;
					}
				}
			}
		}
		else
		{
			this.isUnlock = true;
		}

		//全ての状態からリセットして、表示の初期化を行う
		UtilComponent.SetSpriteAtlasUV(this.sprFrame, this.frameSpriteNameAtRadioStop);
		UtilComponent.SetActive(this.objPlayingIcon, false);
		UtilComponent.SetActive(this.objPlayIndicatorBg, false);
		UtilComponent.SetActive(this.objLockIcon, !this.isUnlock);

		// The new icon is changed only when a user record was found, and the badge is reported as
		// read in the same pass.
		if (recvUser != null)
		{
			// New表示するか
			UtilComponent.SetActive(this.objNewIcon, (recvUser.isBadge == true));
			// New表示を非表示にする用リクエスト
			AppMgrs.badge.ReadUserBadgeData(recvUser);
		}

		// The title is set only for unlocked entries, so a locked one keeps whatever text the
		// prefab holds.
		if (this.isUnlock == true)
		{
			// タイトル
			UtilComponent.SetLabel(this.txtRadioTitle, this.mstRadioData.radio_name);
		}
	}

	/// <summary> ラジオ選択時 </summary>
	private void OnSelect()
	{
		//未解禁だった場合は解禁情報表示
		if (this.isUnlock == false)
		{
			var mstRadioModalDisplayOption = new UnlockInfoLockModalDisplayOption("Prefabs/Modal/Common/UnlockInfoLockModal", this.mstRadioData, true);
			AppMgrs.scene.ShowModal(mstRadioModalDisplayOption);
			return;
		}

		if (this.onSelect != null)
		{
			this.onSelect(this);
		}

	}

	/// <summary>	/// ラジオを再生する	</summary>
	public void PlayRadio()
	{
		// UI
		UtilComponent.SetActive(this.objPlayIndicatorBg, true);
		UtilComponent.SetActive(this.objPlayingIcon, true);
		UtilComponent.SetActive(this.objNewIcon, false);
		UtilComponent.SetSpriteAtlasUV(this.sprFrame, this.frameSpriteNameAtRadioPlay);
		// The bar starts empty; PlayingRadio scales it along x as playback advances.
		this.playIndicator.SetLocalScaleX(0f);

		//BGMを停止
		AppMgrs.audio.sourceBgm.Pause(true);
		// BGM is both paused and muted; StopRadio reverses both, restoring the saved bgmVolume
		// option.
		AppMgrs.audio.sourceBgm.volume = 0f;

		//ラジオを再生
		AppMgrs.audio.PlayVoice(this.mstRadioData.cue_name, null, Cache.CACHE_TYPE.PANEL);
		// isPlaying is set before the coroutine starts so callers see the state at once.
		this.isPlaying = true;

		//　再生中処理
		this.playingCoroutine = StartCoroutine(this.PlayingRadio());
	}
	/// <summary>	/// ラジオを停止する	</summary>
	public void StopRadio()
	{
		// UI
		UtilComponent.SetActive(this.objPlayingIcon, false);
		UtilComponent.SetActive(this.objPlayIndicatorBg, false);
		UtilComponent.SetSpriteAtlasUV(this.sprFrame, this.frameSpriteNameAtRadioStop);

		// BGM再開
		AppMgrs.audio.sourceBgm.Pause(false);
		AppMgrs.audio.sourceBgm.volume = Cache.kvsOption.bgmVolume;

		//ラジオを停止
		AppMgrs.audio.StopVoice();
		this.isPlaying = false;

		//IEnumeratorを切る
		if (this.playingCoroutine != null)
		{
			// Stopping the coroutine here keeps onPlayEnded from firing after a manual stop.
			StopCoroutine(this.playingCoroutine);
			this.playingCoroutine = null;
		}
	}

	//再生が終了するまでループする処理
	private IEnumerator PlayingRadio()
	{
		yield return null;// 一フレーム様子をみる

		//キューの長さを取得
		string cueSheetName = this.mstRadioData.audio_path;
		// The cue length is looked up by the master audio_path and used as the divisor for
		// progress.
		long length = AppMgrs.audio.sourceVoice.GetCueLength(cueSheetName);

		// Example: length 1000 and time 250 give scale 0.25; Clamp01 keeps the bar within 0 to 1.
		while (AppMgrs.audio.sourceVoice.isPlaying)
		{
			// 再生位置の取得
			long time = AppMgrs.audio.sourceVoice.source.time;

            // ラジオ再生時間更新
            playIndicator.SetLocalScaleX( Mathf.Clamp01( (1f / length) * time ) );

			yield return null;
		}
        
		// ラジオバーをMAXにセットする
		this.playIndicator.SetLocalScaleX(1f);

		//ラジオの再生が終わった時の処理
		if( onPlayEnded != null )
			this.onPlayEnded( this );
	}

}
