/*
 * Holds the position and state of one scenario run. It keeps the scene list and a cursor,
 * sequenceNo, with currentMstScene mirroring the entry at that cursor, plus the sequence state and
 * option state. It also keeps the latest message and the character views keyed by position.
 * AdvCommand reads the current scene and rewrites actorCharaDic. UpdateSceneInfo and
 * SetCurrentMstScene move the cursor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アドベンチャー情報
/// </summary>
public class AdvInfoManeger {
	/// <summary>反映順番番号（seqNo）</summary>
	public int sequenceNo;

	/// <summary>反映順番番号（seqNo）</summary>
	public int sequenceEndingNo;

	/// <summary>現在のシナリオデータ</summary>
	public List<MstEpisodeSceneData> sceneData;

	/// <summary>画像シナリオデータ</summary>
	public MstEpisodeSceneData currentMstScene;

	/// <summary>毎フレームの状態把握</summary>
	private ADVENTURE_DEFINE.STATE _sequenceState;

	/// <summary>選択ステータス</summary>
	public ADVENTURE_DEFINE.OPTION_STATE optionState;
	
	/// <summary>最終メッセージデータ</summary>
	public AdvMessageDataView latestMessage;
	
	/// <summary>キャラクターの状態管理</summary>
	public IDictionary<int, AdvActorCharaDataView> actorCharaDic;

	/// <summary>最終キャラクター</summary>
	public AdvActorCharaDataView latestActorChara;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="sceneDataDic">シナリオデータ.</param>
	public AdvInfoManeger(List<MstEpisodeSceneData> sceneDataDic){
		// InfoInit reads sceneData[0], so an empty list throws here.
		this.sceneData = sceneDataDic;
		InfoInit();
	}

	/// <summary>
	/// 現在の制御状態
	/// </summary>
	public ADVENTURE_DEFINE.STATE sequenceState {
		set {
			AppDebug.LogError(this._sequenceState + "=>" + value , "ADV");
			this._sequenceState = value;
		}
		get {
			return this._sequenceState;
		}
	}

	/// <summary>
	/// シナリオ終了判定
	/// </summary>
	public bool isEndSequence {
		get {
			return this.sequenceNo >= sceneData.Count;
		}
	}

	/// <summary>
	/// メッセージ処理中フラグ
	/// </summary>
	public bool isMessage {
		get {
			return latestMessage != null;
		}
	}

	/// <summary>
	/// テキスト表示中フラグ
	/// </summary>
	public bool isTypeWrite {
		get {
			if (!isMessage)
				return false;

			// Typing is in progress while a message exists and its typewriter animation has not
			// ended.
			if (!latestMessage.uguiTypeAnimNomal.IsEnd ())
				return true;

			return false;
		}
	}


	/// <summary>
	/// ステート初回初期化
	/// </summary>
	private void InfoInit () {
		sequenceNo = 0;
		currentMstScene = sceneData[sequenceNo];
		sequenceState = ADVENTURE_DEFINE.STATE.NEXT;
		optionState = ADVENTURE_DEFINE.OPTION_STATE.NONE;
		actorCharaDic = new Dictionary<int, AdvActorCharaDataView>();
	}
	/// <summary>
	/// タイムライン番号を進める
	/// </summary>
	public void UpdateSceneInfo () {
		// Example with 3 scenes: from index 2 the cursor moves to 3, isEndSequence becomes true,
		// and currentMstScene stays at index 2. Once at the end, further calls change nothing.
		if(isEndSequence) 
			return;

		sequenceNo++;
		// 回ってきた画像シナリオ情報更新
		if(isEndSequence) 
			return;
		
		currentMstScene = sceneData[sequenceNo];
	}
	/// <summary>
	/// 現在のSceneデータを更新する
	/// </summary>
	/// <param name="sequenceNo">Sequence number.</param>
	public void SetCurrentMstScene(int sequenceNo) {
		// Stores the number minus one so that UpdateSceneInfo's increment lands on it. For
		// example, 5 is stored as 4 and then advanced back to 5. The state is reset to NEXT even
		// when the target lies past the end.
		this.sequenceNo = sequenceNo - 1;
		UpdateSceneInfo ();
		sequenceState = ADVENTURE_DEFINE.STATE.NEXT;
	}

	/// <summary>
	/// キャラクタの情報を返す
	/// </summary>
	/// <returns>The actor chara.</returns>
	public AdvActorCharaDataView GetActorChara(int positionType) {
		if (!actorCharaDic.ContainsKey (positionType))
			return null;

		return actorCharaDic [positionType];
	}
}
