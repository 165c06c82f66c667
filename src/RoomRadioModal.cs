/*
 * Runs the room radio modal, which holds a character's list of radio entries with play control, an
 * avatar, a frequency cursor and a colour layer. On open it picks the character id saved locally
 * or, if none is saved, the first avatar of the main room. SetChara then rebuilds everything for
 * that character: it stops playback, saves the id, clears the list, loads the avatar, moves the
 * cursor, queues voice downloads and creates one data view per master entry. playingDataView holds
 * the one entry playing, and OnSelect and OnPlayEnded keep the play and stop switch objects in
 * step with it. Colour and character changes come back from child modals as callbacks, and closing
 * stops playback before calling the option's onClose.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 部屋ラジオモーダル.
/// </summary>
public class RoomRadioModal : ModalController {
	[SerializeField] private Image imgColorLayer = default;			// ラジオの色.
	[SerializeField] private Transform radioContents = default;		// ラジオコンテンツ.
	[SerializeField] private Transform avatarParent = default;		// アバター親.
	[SerializeField] private GameObject objCharaNewBadge = default;	// キャラ表示.
	[Header("### Button")]
	[SerializeField] private ButtonComponent btnClose = default;	// 閉じるボタン.
	[SerializeField] private ButtonComponent btnChangeColor = default;	// 色変えボタン.
	[SerializeField] private ButtonComponent btnCharaSelect = default;	// キャラ選択ボタン.
	[Header("### Frequency")]
	[SerializeField] private RectTransform frequencyBg = default;		// 周波数背景.
	[SerializeField] private RectTransform frequencyCursor = default;	// 周波数カーソル.
	[Header("### Switch")]
	[SerializeField] private GameObject objRadioPlaySwitch = default;	// ラジオON.
	[SerializeField] private GameObject objRadioStopSwitch = default;	// ラジオOFF.

	private RoomRadioModalDisplayOption displayOption = null;		// 表示オプション.
	/// <summary>
	/// This is null whenever nothing is playing, and at most one entry plays at a time.
	/// </summary>
	private RoomRadioDataView playingDataView = null;				// 再生中のデータビュー.

	private AvatarModelRoot avatar = null;							// アバター.
	private UserCharaData userCharaData = null;						// キャラデータ.
	/// <summary>
	/// Built on first use by SetRandomAvatarEmotion.
	/// </summary>
	private DEFINE_APP.AVATAR.EMOTION[] avatarEmotions = null;		// 表情.

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void ViewActionInstantiate() {
		// 表示オプション生成.
		this.displayOption = this.GetOption<RoomRadioModalDisplayOption>();

		// 閉じるボタン.
		this.btnClose.BtnInit(() => {
			this.OnClose();
		}, ButtonComponent.Trigger.OnClick);

		// 戻るの処理.
		this.SetOnBackCallback(() => { this.OnClose(); });

		// 色変えボタン.
		this.btnChangeColor.BtnInit(() => {
			AppMgrs.scene.ShowModal(new RoomRadioChangeColorModalDisplayOption(this.OnChangeRadioColor));
		}, ButtonComponent.Trigger.OnClick);

		// キャラ選択ボタン.
		this.btnCharaSelect.BtnInit(() => {
			AppMgrs.scene.ShowModal(new RoomRadioCharaSelectModalDisplayOption(this.OnCharaSelect));
		}, ButtonComponent.Trigger.OnClick);

		// カラー設定.
		UtilComponent.SetImageColor(this.imgColorLayer, Cache.user.room.status.radioColor);

		// プレイ変数をリセット.
		this.playingDataView = null;

		// アバター変数リセット.
		this.avatar = null;
		// Cleared so that an unowned character leaves SetChara with nothing to do.
		this.userCharaData = null;

		// ラジオスイッチ.
		UtilComponent.SetActive(this.objRadioPlaySwitch, false);
		// The stop switch shows first because nothing is playing on open.
		UtilComponent.SetActive(this.objRadioStopSwitch, true);

		// 部屋内アバターのうちの先頭キャラクターに設定.
		int charaId = Cache.kvsLocal.radioCharaId;
		// A negative saved id means none has been chosen yet. The fallback reads element 0, so it
		// needs at least one avatar in the main room.
		if (charaId < 0) {
			charaId = Cache.user.room.GetMainRoomAvatarData()[0].charaId;
		}
		// If the character isn't owned, userCharaData stays null and the modal opens with an empty
		// list and no avatar.
		if (Cache.user.chara.ContainsKey(charaId)) {
			this.userCharaData = Cache.user.chara[charaId];
		}

		// ラジオ一覧設定.
		this.SetChara();

		base.ViewActionInstantiate();
	}

	/// <summary>
	/// キャラ設定.
	/// </summary>
	private void SetChara() {
		// キャラが存在しない場合.
		if (this.userCharaData == null) {
			return;
		}

		// ラジオを停止する.
		if (this.playingDataView != null) {
			// Playback is stopped before the list is cleared, because the playing view is one of
			// the children destroyed next.
			this.playingDataView.StopRadio();
			this.playingDataView = null;
		}

		// IDを保存する.
		Cache.kvsLocal.radioCharaId = this.userCharaData.charaId;
		// Saving the id here makes the next opening of the modal start on this character.
		UtilComponent.DestroyChildren(this.radioContents);

		// アバター生成.
		this.CreateAvatar();

		// 周波数設定.
		this.SetFrequency();

		// ラジオリスト取得.
		IList<MstCharaRadioData> mstRadioList = null;
		if (Cache.mst.charaRadio.ContainsKey(this.userCharaData.charaId)) {
			mstRadioList = Cache.mst.charaRadio[this.userCharaData.charaId];
		}
		// ラジオリストが存在しない場合.
		if (mstRadioList == null) {
			// With no master radio list, the avatar and cursor are already set but no entries are
			// created.
			return;
		}

		// 声ダウンロード.
		this.CharaVoiceDownload(mstRadioList);

		// ラジオリスト生成.
		for (int i = 0; i < mstRadioList.Count; i++) {
			RoomRadioDataView dataView = PrefabBehaviour.Load<RoomRadioDataView>("Prefabs/Parts/Room/Radio/RoomRadioDataView", this.radioContents, true);
			dataView.Show();
			// Each entry reports taps to OnSelect and finished playback to OnPlayEnded.
			dataView.Prepare(mstRadioList[i], this.OnSelect, this.OnPlayEnded);
		}

		// バッジ表示.
		UtilComponent.SetActive(this.objCharaNewBadge, AppMgrs.badge.IsBadgeRoomRadio());
	}

	/// <summary>
	/// 声ダウンロード.
	/// </summary>
	/// <param name="mstRadioList">Mstラジオリスト.</param>
	private void CharaVoiceDownload(IList<MstCharaRadioData> mstRadioList) {
		// ダウンロードリスト設定.
		List<string> downloadPathList = new List<string>();
		for (int i = 0; i < mstRadioList.Count; i++) {
			// Entries that share an audio path are downloaded once, and Contains keeps the path
			// list unique in first-seen order.
			if (!downloadPathList.Contains(mstRadioList[i].audio_path)) {
				downloadPathList.Add(mstRadioList[i].audio_path);
			}
		}

		// ダウンロード登録.
		if (downloadPathList.Count >= 1) {
			ResourceDownLoad resourceDownLoad = new ResourceDownLoad(null);
			resourceDownLoad.AddAcb(downloadPathList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);		// モーダル破棄時にキャンセルされるようBindTypeを指定,非同期で.
			AppMgrs.access.AccessKeeperSet(resourceDownLoad);
		}
	}

	/// <summary>
	/// アバター生成.
	/// </summary>
	private void CreateAvatar() {
		AvatarModelRoot.Option avatarOption = new AvatarModelRoot.Option(DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT);

		// アバターが存在した場合、破棄.
		if (this.avatar != null) {
			// The old avatar is destroyed right away, so this.avatar stays null until the preload
			// callback creates the new one.
			UtilComponent.DestroyObj(this.avatar.gameObject);
			this.avatar = null;
		}

		// プリロードから取得する.
		RoomResourcesPreload.instance.SetAvatar(this.userCharaData.costumeId, () => {
			// This runs when the costume preload finishes, and it reads userCharaData as it is at
			// that moment, not as it was when the call was made.
			this.avatar = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", this.avatarParent, true);
			this.avatar.Show(null);
			this.avatar.Prepare(this.userCharaData.costumeId, avatarOption);
			UtilComponent.SetLayer(this.avatar.gameObject, DEFINE_APP.LAYERS.UI);
			// ソート設定.
			this.avatar.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Modal.ToString());
			this.avatar.SetDrawOrder(41);
			// ニュートラルモーション.
			this.avatar.SetAnimation(new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL));
		});
	}

	/// <summary>
	/// 周波数設定.
	/// </summary>
	private void SetFrequency() {
		float posX = 0;
		// A character missing from the master table leaves posX at 0, so the cursor tweens to the
		// left edge.
		if (Cache.mst.chara.ContainsKey(this.userCharaData.charaId)) {
			// キャラIDに基づいたx座標を取得する.
			List<MstCharaData> charaMasterList = new List<MstCharaData>(Cache.mst.chara.Values);
			// Sorting by id gives each character a fixed slot. With a background 600 wide and 4
			// characters, the third id in order (index 2) lands at 600 / 4 * 2 = 300.
			charaMasterList.Sort((MstCharaData a, MstCharaData b) => { return a.charaId - b.charaId; });
			for (int i = 0; i < charaMasterList.Count; i++) {
				// 自身のキャラIDを見つける.
				if (charaMasterList[i].charaId == this.userCharaData.charaId) {
					// (背景座標の最大値 / キャラの数) * (自身のId) = 現在位置のx座標.
					posX = (this.frequencyBg.sizeDelta.x / charaMasterList.Count) * i;
					break;
				}
			}
		}
		// Tween処理.
		frequencyCursor.DOKill();
		frequencyCursor.DOAnchorPosX(posX, 0.4f).SetEase(Ease.InOutQuad);
	}

	/// <summary>
	/// ランダムアバターの表情変更.
	/// </summary>
	private void SetRandomAvatarEmotion() {
		// 表情リスト.
		if (this.avatarEmotions == null) {
			this.avatarEmotions = new DEFINE_APP.AVATAR.EMOTION[] {
				DEFINE_APP.AVATAR.EMOTION.SMILE, DEFINE_APP.AVATAR.EMOTION.WINK,
				DEFINE_APP.AVATAR.EMOTION.HAPPY, DEFINE_APP.AVATAR.EMOTION.ASHAMED, DEFINE_APP.AVATAR.EMOTION.SMUG,
			};
		}

		// ランダムで表情変更.
		int randomIndex = UnityEngine.Random.Range(0, this.avatarEmotions.Length);
		// this.avatar must be set here, and it is null until the preload callback has run.
		this.avatar.SetEmotion(this.avatarEmotions[randomIndex]);
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	private void OnClose() {
		// ラジオを停止する.
		if (this.playingDataView != null) {
			this.playingDataView.StopRadio();
			this.playingDataView = null;
		}

		// 閉じる処理のコールバック.
		if (this.displayOption.onClose != null) {
			this.displayOption.onClose();
		}

		this.HideModal();
	}

	/// <summary>
	/// 選択したとき.
	/// </summary>
	/// <param name="dataView">Option.</param>
	private void OnSelect(RoomRadioDataView dataView) {
		// 再生変数に設定がなかった場合、引数を設定.
		if (this.playingDataView == null) {
			// When nothing is playing, this entry starts and the switch shows ON.
			this.playingDataView = dataView;
			
			// ラジオを再生する.
			this.playingDataView.PlayRadio();
			
			UtilComponent.SetActive(this.objRadioPlaySwitch, true);
			UtilComponent.SetActive(this.objRadioStopSwitch, false);
			
			return;
		}
		
		// 同じIDだった場合.
		if (this.playingDataView.mstRadioData.chara_radio_id == dataView.mstRadioData.chara_radio_id) {
			// ラジオを停止する.
			this.playingDataView.StopRadio();
			
			// Tapping the playing entry again stops it and shows the switch OFF.
			UtilComponent.SetActive(this.objRadioPlaySwitch, false);
			UtilComponent.SetActive(this.objRadioStopSwitch, true);
			
			this.playingDataView = null;
		}
		// 違ったIDだった場合.
		else {
			// ラジオを停止する.
			this.playingDataView.StopRadio();
			// A different entry replaces the current one, and the switch stays ON because
			// something is still playing.
			this.playingDataView = dataView;
			
			// ラジオを再生する.
			this.playingDataView.PlayRadio();
		}
	}
	
	/// <summary>
	/// 再生終了時
	/// </summary>
	/// <param name="dataView">DataView.</param>
	private void OnPlayEnded(RoomRadioDataView dataView) {
		// 再生終了ラジオが再生中だった場合.
		if (this.playingDataView != null
		    && this.playingDataView.mstRadioData.chara_radio_id == dataView.mstRadioData.chara_radio_id) {
			// ラジオ停止.
			this.playingDataView.StopRadio();
			// This is reached only when the finished entry matches the current one by
			// chara_radio_id, so an end reported by any other entry changes nothing.
			this.playingDataView = null;
			
			// The avatar's emotion is reset to NORMAL next, which needs the avatar to be loaded.
			UtilComponent.SetActive(this.objRadioPlaySwitch, false);
			UtilComponent.SetActive(this.objRadioStopSwitch, true);

			// ニュートラル表情へ遷移する.
			this.avatar.SetEmotion(DEFINE_APP.AVATAR.EMOTION.NORMAL);
		}
	}

	/// <summary>
	/// 色変更(モーダルからのコールバック).
	/// </summary>
	/// <param name="color">Color.</param>
	private void OnChangeRadioColor(Color color) {
		// 色変更.
		UtilComponent.SetImageColor(this.imgColorLayer, color);

		// コールバック.
		if (this.displayOption.onChangeColor != null) {
			// The colour is applied here first, then the option's onChangeColor receives the same
			// value if one is set.
			this.displayOption.onChangeColor(color);
		}
	}

	/// <summary>
	/// キャラ選択時(モーダルからのコールバック).
	/// </summary>
	/// <param name="userCharaData">Option.</param>
	private void OnCharaSelect(UserCharaData userCharaData) {
		// 違うキャラクター選択.
		if (this.userCharaData == null || this.userCharaData.charaId != userCharaData.charaId) {
			// Only a different character triggers SetChara, so choosing the current one again
			// keeps the playback and the list as they are.
			this.userCharaData = userCharaData;
			this.SetChara();
		}
	}
}
