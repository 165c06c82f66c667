/*
 * Runs one scenario command at a time. CommandExecution reads the command name from the current
 * scene in AdvInfoManeger, hides every character balloon, then switches to a handler. Handlers
 * that animate call ProcessIncrement before they start and pass ProcessDecrement as the completion
 * callback, so the inherited isProcess, and through it isDoing, stays true until the effect ends.
 * Init must run first: until then advInfoMgr is null and CommandExecution returns at once.
 * Character handlers find views in advInfoMgr.actorCharaDic by the scene's fromPos and toPos keys,
 * and MoveCharaPos and HideChara rewrite those keys.
 */
using DG.Tweening;
using UnityEngine;
using Lanbeno;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// アドベンチャーコマンド
/// </summary>
public class AdvCommand : ContentsBehaviour {

	/// <summary>背景変更中か</summary>
	public bool isChengeBg;

	/// <summary>待機中か</summary>
	public bool isWaiting;

	/// <summary>エンディング中か</summary>
	public bool isEnding;

	/// <summary>処理中か</summary>
	private bool _isDoing;
	/// <summary>
	/// Busy if a background change, a wait or an inherited process is active, or if the explicit
	/// flag is set. The setter writes only the explicit flag, so assigning false does not clear the
	/// other three conditions.
	/// </summary>
	public bool isDoing {
		get {
			if (this.isChengeBg)
				return true;
			
			if (this.isWaiting)
				return true;
			
			if (this.isProcess)
				return true;
			
			return _isDoing;
		}
		set {
			_isDoing = value;
		}
	}

	/// <summary>アドベンチャー情報管理</summary>
	private AdvInfoManeger _advInfoMgr;
	public AdvInfoManeger advInfoMgr {
		get {
			return _advInfoMgr;
		}
		private set {
			_advInfoMgr = value;
		}
	}

	/// <summary>アドベンチャー情報管理</summary>
	private AdvUiComponent _adventureUi;
	public AdvUiComponent adventureUi {
		get {
			return _adventureUi;
		}
		private set {
			_adventureUi = value;
		}
	}

	/// <summary>アドベンチャーメニューボタン</summary>
	private AdvMenuButtonComponent _advMenuBtn;
	public AdvMenuButtonComponent advMenuBtn {
		get {
			return _advMenuBtn;
		}
		private set {
			_advMenuBtn = value;
		}
	}

	/// <summary>再生中のMstスクリプト</summary>
	private MstEpisodeSceneData _currentMstScene;
	public MstEpisodeSceneData currentMstScene {
		get {
			return _currentMstScene;
		}
		private set {
			_currentMstScene = value;
		}
	}

	/// <summary>
	/// A separate source for SE_LONG commands, apart from AppMgrs.audio's own SE playback.
	/// PlaySELong resets its volume from the saved options each time it runs.
	/// </summary>
	[SerializeField]
	private AppCriAtomSourse sourceSeLong;

	/// <summary>フルスクリーン</summary>
	[SerializeField]
	private GameObject normalMainLayer;
	private bool _isFull;
	/// <summary>
	/// Setting true deactivates normalMainLayer and setting false reactivates it, so the flag and
	/// the layer's active state change together.
	/// </summary>
	private bool isFull {
		get {
			return _isFull;
		}
		set {
			UtilComponent.SetActive(normalMainLayer, !value);
			_isFull = value;
		}
	}

	/// <summary>パラメータ初期化</summary>
	public void Init (AdvInfoManeger advInfoMgr, AdvUiComponent adventureUi, AdvMenuButtonComponent advMenuBtn) {
		this.advInfoMgr = advInfoMgr;
		this.adventureUi = adventureUi;
		this.advMenuBtn = advMenuBtn;

		// Clears full-screen mode so the main layer is visible when a scene begins.
		isFull = false;
	}
	/// <summary>
	/// ノーマルコマンドアクション
	/// </summary>
	/// <param name="commandName">Command name.</param>
	public void CommandExecution (string commandName = null){ 

		if (advInfoMgr == null) {
			return;
		}

		// Only this path copies the scene into the cached currentMstScene property.
		// ScreenImageStart, ScreenImageEnd, UpdateCharaPosDic and MultpleDisplayChara read that
		// cache, so a call made with an explicit commandName leaves them seeing the previously
		// cached scene.
		if (string.IsNullOrEmpty (commandName)) {
			currentMstScene = advInfoMgr.currentMstScene;
			commandName = advInfoMgr.currentMstScene.commandName;
		}

		// Every command hides the balloons first, even one whose name turns out empty. Null
		// dictionary entries are skipped, and HideBallon receives 0.1f.
		foreach (var item in advInfoMgr.actorCharaDic) {
			if (item.Value == null) {
				continue;
			}

			item.Value.HideBallon (0.1f);
		}

		// A scene without a command name stops here, after the balloons are hidden.
		if (string.IsNullOrEmpty (commandName)) {
			return;
		}

		AppDebug.LogError(advInfoMgr.currentMstScene.id + "[commandName]" + commandName, "ADV");
		switch (commandName) {
		//複数会話窓（止め絵）
		case ADVENTURE_DEFINE.COMMAND.MULTIPLE_DISPLAY:
			MultpleDisplayChara ();
			break;
		//キャラ移動
		case ADVENTURE_DEFINE.COMMAND.MOVE:
			MoveCharaPos ();
			break;
		//キャラ非表示
		case ADVENTURE_DEFINE.COMMAND.HIDE:
			HideChara ();
			break;
		//キャラ影 開始
		case ADVENTURE_DEFINE.COMMAND.SHADOW_START:
			SetShadow (true);
			break;

		//キャラ影 終了
		case ADVENTURE_DEFINE.COMMAND.SHADOW_END:
			SetShadow (false);
			break;

		//キャラ拡大 開始
		case ADVENTURE_DEFINE.COMMAND.ACTOR_SCALE_START:
			ActorScale (true);
			break;
		//キャラ拡大 終了
		case ADVENTURE_DEFINE.COMMAND.ACTOR_SCALE_END:
			ActorScale (false);
			break;

		//カラーフィルタ開始
		case ADVENTURE_DEFINE.COMMAND.COLOR_FILTER_START:
			SetColorFilter (true);
			break;
		//カラーフィルタ終了
		case ADVENTURE_DEFINE.COMMAND.COLOR_FILTER_END:
			SetColorFilter (false);
			break;

		//吹き出し
		case ADVENTURE_DEFINE.COMMAND.BALLOON:
			BalloonAction ();
			break;

		//レイヤー
		case ADVENTURE_DEFINE.COMMAND.LAYER:
			SetLayer ();
			break;

		//BGM
		case ADVENTURE_DEFINE.COMMAND.BGM:
			ChecngeBGM ();
			break;

		//SE
		case ADVENTURE_DEFINE.COMMAND.SE:
			PlaySE ();
			break;

		//SE_LONG
		case ADVENTURE_DEFINE.COMMAND.SE_LONG:
			PlaySELong ();
			break;

		//画面揺れ
		case ADVENTURE_DEFINE.COMMAND.SCREEN_SHAKE:
			ScreenShake ();
			break;

		//フルスクリーン
		case ADVENTURE_DEFINE.COMMAND.FULL:
			FullScreen ();
			break;
		//最前面画像 開始（戦闘・魔法）
		case ADVENTURE_DEFINE.COMMAND.SCREEN_IMAGE_START:
			ScreenImageStart ();
			break;
		//最前面画像　終了（戦闘・魔法）
		case ADVENTURE_DEFINE.COMMAND.SCREEN_IMAGE_END:
			ScreenImageEnd ();
			break;

		//背景の変更
		case ADVENTURE_DEFINE.COMMAND.BACKGROUND:
			ChengeBackground ();
			break;

		//フェード 開始
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_START:
		// The plain fade commands and the back fade commands share one handler, so both drive the
		// background overlay.
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_BACK_START:
			SetFadeBackColor (true);
			break;
		//フェード 終了
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_END:
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_BACK_END:
			SetFadeBackColor (false);
			break;
		//アクター フェード 開始
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_ACTOR_START:
			SetFadeActorColor (true);
			break;
		//アクター フェード 終了
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_ACTOR_END:
			SetFadeActorColor (false);
			break;

		//アクターセピアフェード 開始
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_ACTOR_SEPIA_START:
			SetFadeActorColorSepia (true);
			break;
		//アクターセピアフェード 終了
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_ACTOR_SEPIA_END:
			SetFadeActorColorSepia (false);
			break;

		//最前面フェード 開始
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_FRONT_START:
			SetFadeFrontColor (true);
			break;

		//最前面フェード 終了
		case ADVENTURE_DEFINE.COMMAND.FADE_COLOR_FRONT_END:
			SetFadeFrontColor (false);
			break;
			
		//ウェイト表示
		case ADVENTURE_DEFINE.COMMAND.WAIT:
			WaitAction();
			break;

		//ユーザーネーム入力
		case ADVENTURE_DEFINE.COMMAND.INPUT_USER_NAME:
			InputUserName ();
			break;

		//【使用不可】次話へ
		case ADVENTURE_DEFINE.COMMAND.CONTINUED:
			AnimContinued ();
			break;

		//【使用不可】チュート完了
		case ADVENTURE_DEFINE.COMMAND.FIN:
			AnimFin ();
			break;

		//ERROR ガード
		default:
			//科が反映方法が不明の場合は、抜ける
			isDoing = false;
			break;
		}
	}
		
	#region [Command:BGM]

	private void ChecngeBGM () {
		string bgmName = advInfoMgr.currentMstScene.GetParamString ("bgmName", null);

		// The mode defaults to 1. In mode 2 the BGM fades out over 1s, the new track starts, and
		// it fades in over 1s before ProcessDecrement, so the sequence is held for about 2s. Mode
		// 4 holds it for the 1.5s fade-out.
		switch ( advInfoMgr.currentMstScene.GetParamInt ("mode", 1) ) {
		case (int)ADVENTURE_DEFINE.BGM_MODE.CHENGE_DEFAULT:
			// Only the immediate change resets the BGM base volume from the saved option before
			// playing.
			AppMgrs.audio.sourceBgm.volumeBase = Cache.kvsOption.bgmVolume;
			AppMgrs.audio.StopBgm ();
			AppMgrs.audio.PlayBgm (bgmName, null, Cache.CACHE_TYPE.SCENE);
			break;
		case (int)ADVENTURE_DEFINE.BGM_MODE.CHENGE_FADE:
			ProcessIncrement ();
			AppMgrs.audio.sourceBgm.FadeOut (1f, () => {
				AppMgrs.audio.StopBgm ();
				AppMgrs.audio.PlayBgm (bgmName, null, Cache.CACHE_TYPE.SCENE);
				AppMgrs.audio.sourceBgm.FadeIn (1f, () => {
					ProcessDecrement ();
				});
			});
			break;
		case (int)ADVENTURE_DEFINE.BGM_MODE.STOP_DEFAULT:
			AppMgrs.audio.StopBgm ();
			break;
		case (int)ADVENTURE_DEFINE.BGM_MODE.STOP_FADE:
			ProcessIncrement ();
			AppMgrs.audio.sourceBgm.FadeOut (1.5f, () => {
				AppMgrs.audio.StopBgm ();
				ProcessDecrement ();
			});
			break;
		}
	}

	#endregion

	#region [Command:SE]

	private void PlaySE () {
		string seName = advInfoMgr.currentMstScene.GetParamString ("seName", null);

		// With no SE name the method returns before ProcessIncrement, so nothing waits. Otherwise
		// ProcessDecrement goes to PlaySe as its callback and the sequence waits until PlaySe
		// invokes it.
		if (string.IsNullOrEmpty (seName))
			return;

		ProcessIncrement ();
		AppMgrs.audio.PlaySe (seName, ProcessDecrement, Cache.CACHE_TYPE.PANEL);
	}

	private void PlaySELong () {
		// The volume is applied before the name check, so it is updated even when nothing plays.
		// This method never calls ProcessIncrement, so the sequence does not wait for the long SE.
		sourceSeLong.volumeBase = Cache.kvsOption.seVolume;

		string seName = advInfoMgr.currentMstScene.GetParamString ("seName", null);

		if (string.IsNullOrEmpty (seName))
			return;

		sourceSeLong.Play (seName, null, Cache.CACHE_TYPE.PANEL, false);
	}

	#endregion

	#region [Command:Background]

	private void ChengeBackground () {
		// An empty imageName skips the change. Otherwise the decrement runs in the load callback
		// whatever bool it receives.
		if (string.IsNullOrEmpty (advInfoMgr.currentMstScene.imageName))
			return;

		var currentMstScene = advInfoMgr.currentMstScene;
		ProcessIncrement ();
		adventureUi.bgImageView.LoadImageName (currentMstScene.imageName, new Action<bool> ( (bool bl) => {
			ProcessDecrement ();
		}));
	}

	#endregion

	#region [Command:FadeColor]

	/// <summary>
	/// フェード処理（セピア）
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetFadeActorColorSepia(bool isActive = true) {
		// The sepia fade uses the actor overlay with "#d29442" as the fallback colour and 0.5 as
		// the fallback alpha.
		FadeColor(adventureUi.fullGraphicOverActor, isActive, "#d29442", 0.5f);
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetFadeBackColor(bool isActive) {
		FadeColor(adventureUi.fullGraphicOverBackground, isActive);
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetFadeActorColor(bool isActive) {
		FadeColor(adventureUi.fullGraphicOverActor, isActive);
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetFadeFrontColor(bool isActive) {
		FadeColor(adventureUi.fullGraphicOverAll, isActive);
	}

	/// <summary>
	/// フェード処理
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	/// <param name="colorCode">Color code.</param>
	/// <param name="defAlpha">Def alpha.</param>
	/// <param name="cb">Cb.</param>
	private void FadeColor (Graphic graphic, bool isActive, string colorCode = "#232323", float defAlpha = 1, Action cb = null) {
		var startAlpha = 0f;
		// The duration comes from GetSpeed with 2f as the fallback. On start, the colour is read
		// with colorCode as the fallback, its alpha is forced to 0, the target alpha is read with
		// defAlpha as the fallback, and the graphic is activated, so the tween runs from 0 up to
		// that target.
		float time = advInfoMgr.currentMstScene.GetSpeed(2f);
		
		if (isActive) {
			Color color = advInfoMgr.currentMstScene.GetParamColor (colorCode);
			color.a = startAlpha;
			graphic.color = color;

			startAlpha = advInfoMgr.currentMstScene.GetParamAlpha (defAlpha);
			UtilComponent.SetActive (graphic.gameObject, true);
		}

		// On end, startAlpha stays 0 and the colour is not reset, so the fade-out runs from the
		// graphic's current alpha down to 0. The graphic is deactivated only after that tween
		// completes.
		var toAlpha = isActive ? startAlpha : 0;
		ProcessIncrement ();
		AppDebug.LogError(graphic.color.a + "==>" + toAlpha, "ADV");
		var tween = graphic.DoAlpha(toAlpha, time)
				.OnComplete(() => {
					if (!isActive) {
						UtilComponent.SetActive (graphic.gameObject, false);
					}
					ProcessDecrement();
					if(cb != null)
						cb();
				});
	}
	#endregion
	#region [Command:Wait]
	
	/// <summary>
	/// This is write-only and ignored when there is no latest message.
	/// </summary>
	private bool isInputWaitIcon {
		set{
			if(advInfoMgr.latestMessage != null)
				advInfoMgr.latestMessage.isInputWait = value;
		}
	}
	/// <summary>
	/// ウェイト処理
	/// </summary>
	private void WaitAction() {
		// In skip mode the wait is dropped entirely, with no processing hold.
		if (advMenuBtn.isSkip) {
			return;
		}

		ProcessIncrement ();

		// The input-wait icon stays hidden for the duration and is restored just before
		// ProcessDecrement. A missing "time" parameter gives 0, which still goes through the
		// coroutine before the callback runs.
		isInputWaitIcon = false;
		float time = advInfoMgr.currentMstScene.GetParamFloat("time", 0f);
		
		StartCoroutine(WaitCoroutine(time, ()=>{
			isInputWaitIcon = true;
			ProcessDecrement();
		}));
	}
	/// <summary>
	/// Waits the coroutine.
	/// </summary>
	/// <returns>The coroutine.</returns>
	/// <param name="time">Time.</param>
	/// <param name="callback">Callback.</param>
    private IEnumerator WaitCoroutine(float time, Action callback = null) {
        yield return new WaitForSeconds(time);
        if (callback != null)
            callback();
    }

	#endregion

	#region [Command:Screen Shake]
	/// <summary>
	/// Screens the shake.
	/// </summary>
	private void ScreenShake () {
		// Nothing is added to the processing hold, so the sequence does not wait for this 0.4s
		// local shake of bgObject, which is 10 units on x and y.
		iTween.ShakePosition (_adventureUi.bgObject, iTween.Hash ("x", 10f, "y", 10f, "time", 0.4f, "isLocal", true));
	}
	#endregion

	#region [Command:Full Screne]

	/// <summary>
	/// フルスクリーン
	/// </summary>
	private void FullScreen() {
		// A nonzero "mode" enters full screen. A missing mode gives 0, which leaves full screen.
		this.isFull = advInfoMgr.currentMstScene.GetParamInt ("mode", 0) != 0;
	}
	/// <summary>
	/// フルスクリーン解除
	/// </summary>
	public void ReturnFullScreen () {
		this.isFull = false;
	}
	#endregion

	#region [Command:PanelImage]
	/// <summary>
	/// フルスクリーン表示
	/// </summary>
	private void ScreenImageStart() {
		// This passes the scene cached in CommandExecution, not advInfoMgr.currentMstScene. The UI
		// calls ProcessDecrement when it finishes.
		ProcessIncrement ();
		adventureUi.ScreenImageStart (currentMstScene, ProcessDecrement);
	}

	/// <summary>
	/// フルスクリーン非表示
	/// </summary>
	private void ScreenImageEnd() {
		ProcessIncrement ();
		adventureUi.ScreenImageEnd (currentMstScene, ProcessDecrement);
	}
	#endregion

	#region [Common CharaMethod]

	/// <summary>
	/// キャラクターの取得
	/// </summary>
	/// <returns>The target actor chara data view from position.</returns>
	private AdvActorCharaDataView GetCreateTargetActorCharaDataView(MstEpisodeSceneData mstScene = null) {
		
		// Falls back to the scene currently in advInfoMgr. If no view exists at fromPos,
		// adventureUi.SetActorChara is asked to build one, and the lookup is repeated. The result
		// can still be null if that call does not register a view at fromPos. Only SetShadow and
		// SetColorFilter create views this way.
		if (mstScene == null) {
			mstScene = advInfoMgr.currentMstScene;
		}
		AdvActorCharaDataView actorData = GetTargetActorCharaDataView (mstScene.fromPos);

		if (actorData == null) {
			adventureUi.SetActorChara (mstScene);
		}

		return GetTargetActorCharaDataView (mstScene.fromPos);
	}

	/// <summary>
	/// キャラクターの取得
	/// </summary>
	/// <returns>The target actor chara data view from position.</returns>
	private AdvActorCharaDataView GetTargetActorCharaDataViewFromPos() {
		return GetTargetActorCharaDataView (advInfoMgr.currentMstScene.fromPos);
	}

	/// <summary>
	/// キャラクターデータからキャラ取得
	/// </summary>
	/// <returns>The target actor chara data view.</returns>
	/// <param name="positionType">Position type.</param>
	private AdvActorCharaDataView GetTargetActorCharaDataView(int positionType) {
		
		// A missing key gives null. A present key can still hold a null value, which
		// CommandExecution's balloon loop skips.
		if (advInfoMgr.actorCharaDic.ContainsKey (positionType)) {
			return advInfoMgr.actorCharaDic [positionType];
		}

		return null;
	}

	/// <summary>
	/// キャラクターの位置変更
	/// </summary>
	/// <param name="fromPos">From position.</param>
	/// <param name="toPos">To position.</param>
	private void UpdateCharaPosDic(int fromPos, int toPos) {
		// Example: moving from 1 to 3 while another view sits at 3. positionType becomes 3, key 1
		// is removed, the occupant at 3 is destroyed and its key removed, then the view is added
		// at 3. Removing before adding keeps Add from throwing on a duplicate key. When fromPos
		// equals toPos the view is removed and re-added, and it is not destroyed.
		AdvActorCharaDataView actorData = GetTargetActorCharaDataView (fromPos);
		if (actorData == null)
			return;

		actorData.positionType = toPos;
		advInfoMgr.actorCharaDic.Remove (fromPos);
		//移動先に存在していた場合削除する
		if (advInfoMgr.actorCharaDic.ContainsKey (toPos)) {
			UtilComponent.DestroyObj (advInfoMgr.actorCharaDic [toPos].gameObject);
			advInfoMgr.actorCharaDic.Remove (toPos);
		}
		
		//位置のデータを変更
		advInfoMgr.actorCharaDic.Add (toPos, actorData);
		// Runs the face-animation check for the cached scene with false once the dictionary has
		// been rewritten.
		adventureUi.ActorFaceAinmCheck (currentMstScene, false);
	}

	#endregion

	#region [Command:Character]

	/// <summary>
	/// キャラアクション（全体)
	/// </summary>
	private void MultpleDisplayChara() {
		//並行処理を利用しているので、全体を処理中にする
		isDoing = true;
		
		List<int> inputTypes = new List<int>();
		
		if (inputTypes.Count == 0) {
			isDoing = false;
			return;
		}

		adventureUi.ActorFaceAinmCheck (currentMstScene, true);

		
		// Positions missing from actorCharaDic are skipped. Each present one plays its mouth
		// animation and scales up.
		foreach (var item in inputTypes) {
			if (!advInfoMgr.actorCharaDic.ContainsKey(item))
				continue;
			
			advInfoMgr.actorCharaDic[item].mouthAnimation.Play();
			advInfoMgr.actorCharaDic[item].ScaleAnimation(true);
		}
		
		isDoing = false;
	}

	/// <summary>
	/// キャラの非表示
	/// </summary>
	private void HideChara() {
		
		// The dictionary entry is removed before the hide animation starts, so lookups at this
		// position find nothing while the view is still fading. The view object itself is not
		// destroyed here.
		AdvActorCharaDataView actorData = GetTargetActorCharaDataViewFromPos ();
		if(actorData == null)
			return;

		ProcessIncrement ();

		advInfoMgr.actorCharaDic.Remove (advInfoMgr.currentMstScene.fromPos);

		actorData.CommandHide (advInfoMgr.currentMstScene, ProcessDecrement);
	}

	/// <summary>
	/// キャラの移動（表示・入れ替え）
	/// </summary>
	private void MoveCharaPos() {
		AdvActorCharaDataView actorData = GetTargetActorCharaDataViewFromPos ();
		if(actorData == null)
			return;

		// The dictionary is rewritten before the move animation starts, so any view already at
		// toPos is destroyed immediately.
		UpdateCharaPosDic (advInfoMgr.currentMstScene.fromPos, advInfoMgr.currentMstScene.toPos);

		ProcessIncrement ();

		actorData.CommandMove (advInfoMgr.currentMstScene, ProcessDecrement);
	}

	/// <summary>
	/// キャラクターの影の表示
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	private void SetShadow(bool isActive) {
		// Unlike most character commands, this one builds a view when none exists at fromPos.
		var actorData = GetCreateTargetActorCharaDataView ();

		if (actorData == null) {
			AppDebug.LogError ("[Waring] nothing from_pos:" + advInfoMgr.currentMstScene.id, "Develop");
			return;
		}

		ProcessIncrement ();

		actorData.CommandShadow (advInfoMgr.currentMstScene, isActive, ProcessDecrement);
	}
	
	/// <summary>
	/// 吹き出しアクション
	/// </summary>
	private void BalloonAction() {
		var actorData = GetTargetActorCharaDataViewFromPos ();

		if (actorData == null) {
			AppDebug.LogError ("[Waring] nothing from_pos:" + advInfoMgr.currentMstScene.id, "Develop");
			return;
		}

		ProcessIncrement ();

		actorData.CommandPlayBalloon (advInfoMgr.currentMstScene, ProcessDecrement);
	}

	/// <summary>
	/// キャラ拡大アクション
	/// </summary>
	private void ActorScale (bool isActive) {
		var actorData = GetTargetActorCharaDataViewFromPos ();
		if(actorData == null) {
			AppDebug.LogError ("[Waring] nothing from_pos:" + advInfoMgr.currentMstScene.id, "Develop");
			return;
		}
		ProcessIncrement ();
		actorData.CommandScale (advInfoMgr.currentMstScene, isActive, ProcessDecrement);
	}

	/// <summary>
	/// カラーフィルタ変更
	/// </summary>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	private void SetColorFilter(bool isStart) {
		var actorData = GetCreateTargetActorCharaDataView ();

		if (actorData == null) {
			AppDebug.LogError ("[Waring] nothing from_pos:" + advInfoMgr.currentMstScene.id, "Develop");
			return;
		}

		ProcessIncrement ();

		actorData.CommandFilter (advInfoMgr.currentMstScene, isStart, ProcessDecrement);
	}

	/// <summary>
	/// レイヤーの変更
	/// </summary>
	private void SetLayer() {
		AdvActorCharaDataView actorData = GetTargetActorCharaDataViewFromPos ();
		if (actorData == null) {
			AppDebug.LogError ("[Waring] nothing from_pos:" + advInfoMgr.currentMstScene.id, "Develop");
			return;
		}

		// The layer is a relative offset from the current sibling index. For example, index 2 with
		// layer 1 becomes 3, a negative value moves the view backward, and the fallback 0 leaves
		// it in place.
		int layer = advInfoMgr.currentMstScene.GetParamInt("layer", 0);
		isDoing = true;
		Transform tr = actorData.transform;
		tr.SetSiblingIndex (tr.GetSiblingIndex () + layer);
		isDoing = false;
	}
	#endregion

	#region [Command:Tutorial]

	/// <summary>
	/// チュートリアル用ユーザーネーム入力
	/// </summary>
	private void InputUserName() {
		// Outside the tutorial the command is ignored. Inside it, the sequence holds until the
		// name-change modal's callback runs.
		if (!AppMgrs.tutorial.isTutorial)
			return;
		ProcessIncrement ();

		AppMgrs.scene.ShowModal (new ProfileUserNameChangeModalDisplayOption ("Prefabs/Modal/Profile/TutorialProfileUserNameChangeModal", () => {
			ProcessDecrement ();
		}));
	}

	#endregion

	#region [Command:Continued & Fin]

	private void AnimContinued () {
		// No processing hold is taken, so the sequence does not wait for this end effect.
		adventureUi.AnimEndEffect (ADVENTURE_DEFINE.MESSAGE.END_TO_BE_CONTINUED);
	}

	private void AnimFin () {
		adventureUi.AnimEndEffect (ADVENTURE_DEFINE.MESSAGE.END_STORY_FIN);
	}

	#endregion
}
