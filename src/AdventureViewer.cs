/*
 * Runs an adventure scene sequence: each step shows the scene's actor and message, plays its voice
 * and executes its command, then either advances by itself or waits for a tap. Progress is driven
 * by the manager's sequenceState: NextSequence sets PROCESSING, CheckNestSequence moves on to the
 * next scene or to WAIT, and Update or TapSccreen start the next step. The manager must exist,
 * through InitAdvInfoMgr or the list-taking Init, before anything else runs. The callback given to
 * Init fires once, on the tap after the last scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP;
using UnityEngine;
using UnityEngine.UI;

public class AdventureViewer : AdvVariableLayer {


	/// <summary>
	/// Whether skip or auto was on when the current step began; Update switches to NEXT only when
	/// one of them is turned on during a step that started in manual mode.
	/// </summary>
	bool currentIsSkip;

	/// <summary>
	/// Inits the adv info mgr.
	/// </summary>
	/// <param name="sceneData">Scene data.</param>
	public void InitAdvInfoMgr(List<MstEpisodeSceneData> sceneData) {
		this.advInfoMgr = new AdvInfoManeger (sceneData);
	}

	public void Init(int sceneId, Action cb, EPISODE.TYPE episodeType, AdventurePanelDisplayOption displayOption = null)
	{
		// -1 is Unity's NeverSleep value, keeping the screen on during playback. The scene list
		// comes from the existing manager, so InitAdvInfoMgr has to run first.
		Screen.sleepTimeout = -1;
		Init(this.advInfoMgr.sceneData, cb, displayOption);
	}

	public void Init(List<MstEpisodeSceneData> sceneData, Action cb, AdventurePanelDisplayOption displayOption = null)
	{
		if (this.advInfoMgr == null) {
			this.advInfoMgr = new AdvInfoManeger (sceneData);
		}
		advCommand.Init(this.advInfoMgr, this.adventureUi, advMenuButton);
		adventureUi.UpdateInfomanager(this.advInfoMgr, advMenuButton);
		
		bool isSkipEnd = displayOption != null ? displayOption.isEnableSkipEnd : true;
		
		advMenuButton.Init(isSkipEnd);
		
		callback = cb;

		btnScreen.BtnInit(TapSccreen);
	}

	void Update()
	{
		if (this.advInfoMgr == null) return;

		switch (this.advInfoMgr.sequenceState)
		{
		case ADVENTURE_DEFINE.STATE.WAIT:
			if (!currentIsSkip && (advMenuButton.isSkip || advMenuButton.isAuto))
			{
				this.advInfoMgr.sequenceState = ADVENTURE_DEFINE.STATE.NEXT;
			}
			break;
		case ADVENTURE_DEFINE.STATE.NEXT:
			StartCoroutine( this.NextSequence());
			break;
		default:
			break;
		}
	}

	void SceneEnd()
	{
		if (isEnd) return;
		
		isEnd = true;

		advMenuButton.DisabledButton();
		
		if (this.callback != null)
		{
			this.callback();
		}
	}

	public void TapSccreen()
	{
		// Outside skip mode, a tap while text is still typing only completes the text and goes no
		// further.
		if (!advMenuButton.isSkip && MessageChecker()) return;
		
		if (isCommandDoing) 
		{
			return;
		}

		// 次に進める状態になっていなかったらreturn
		if (this.advInfoMgr.sequenceState != ADVENTURE_DEFINE.STATE.WAIT) {
			return;
		}

		if (advMenuButton.isFull)
		{
			advMenuButton.OnStopFull();
			return;
		}
		
		// In manual mode CheckNestSequence has already advanced the scene before setting WAIT, so
		// a tap plays the next scene without another UpdateSceneInfo.
		if (this.advInfoMgr.isEndSequence)
		{
			// ADVシーケンス終了処理
			this.SceneEnd();
		}
		else
		{
			StartCoroutine(NextSequence());
		}
	}
	
	private void AutoNext()
	{
		if (this.advInfoMgr.isEndSequence)
		{
			// At the end the scene is not advanced; the sequence sits in WAIT until a tap calls
			// SceneEnd.
			this.advInfoMgr.sequenceState = ADVENTURE_DEFINE.STATE.WAIT;
		}
		else
		{
			this.advInfoMgr.UpdateSceneInfo();
			StartCoroutine(NextSequence());
		}
	}

	bool isCommandDoing { get { return advCommand.isDoing; }}

	public void StartSkipMode()
	{
		StartCoroutine(NextSequence());
	}

	public IEnumerator NextSequence()
	{
		// Set before the first yield, so Update does not start this coroutine again on the next
		// frame.
		this.advInfoMgr.sequenceState = ADVENTURE_DEFINE.STATE.PROCESSING;
		this.currentIsSkip = advMenuButton.isSkip || advMenuButton.isAuto;
		
		// 前のボイス止める
		AppMgrs.audio.StopVoice();

		// 次のシーンの状態を何れかの演出するオブジェクトに渡す
		var sceneData = this.advInfoMgr.currentMstScene;

		adventureUi.SetActorChara(sceneData);
		this.uiSettingErrorCount = 0;
	 	while (this.isWaitUi)
		{
			yield return null;
		}
		// すぐ稼働したくないActor演出以外は即時稼働
		if (sceneData.commandName != "continued"){
			adventureUi.SetMessage(sceneData);
		}

		this.tmpCurrentSceneData = sceneData;
		StartCoroutine (PlayVoiceWait (sceneData));

		advCommand.CommandExecution();

		yield return StartCoroutine(CheckNestSequence());
	}

	int uiSettingErrorCount;
	bool isWaitUi
	{
		get
		{
			// Each read counts one frame; after 60 reads it clears the actor and message flags and
			// reports done, so a stuck flag stalls the sequence for at most 60 frames.
			this.uiSettingErrorCount++;
			if (this.uiSettingErrorCount > 60)
			{
				// 約1秒待ち、全膨のフラグ管理が正常でない場合は強制的に解除する
				adventureUi.isActorSetting = false;
				adventureUi.isMessageSetting = false;
				return false;
			}
			return adventureUi.isUiSetting;
		}
	}

	IEnumerator CheckNestSequence()
	{
		if (this.advInfoMgr.currentMstScene.isWateParallel)
		{
			this.MessageChecker(); 
			this.AutoNext();
			yield break;
		}
		// 現状演出が終わっているか
		this.timeMeasurement.Reset("effectTime");
		this.uiSettingErrorCount = 0;
		// isWaitUi is read, and its counter raised, only on frames where no command is running.
		while (this.isCommandDoing || this.isWaitUi)
		{
			yield return null;
		}
		
		
		
		// 演出の終了状態でやることを変更する
		// AdvInfoManegerにあるisWateEffectで判定
		if (this.advInfoMgr.currentMstScene.isWateEffect)
		{
			// Messageが書き込み中のままだとまずいので
			while (this.advInfoMgr.isTypeWrite || AppMgrs.audio.sourceVoice.isPlaying)
			{
				yield return null;
			}
			AutoNext();
			yield break;
		}
		else if (this.advMenuButton.isAuto)
		{
			// autoの場合もMessageが書きあがっている必要あり
			while (this.advInfoMgr.isTypeWrite || AppMgrs.audio.sourceVoice.isPlaying)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			AutoNext();
		}
		else if (this.advMenuButton.isSkip)
		{
			yield return new WaitForSeconds(0.2f);
			AutoNext();
		}
		else
		{
			this.advInfoMgr.UpdateSceneInfo();
			this.advInfoMgr.sequenceState = ADVENTURE_DEFINE.STATE.WAIT;
		}
	}

	bool MessageChecker()
	{
		if (!this.advInfoMgr.isMessage) return false;
		if (!this.advInfoMgr.isTypeWrite) return false;
		
		this.advInfoMgr.latestMessage.TextFulOpen();
		return true;
	}

	void PlayVoice()
	{
	}

	IEnumerator PlayVoiceWait(MstEpisodeSceneData sceneData) {

		// skip中は、OP等の部分演出で入るActorを表示
		if (advMenuButton.isSkip) {
			adventureUi.ActorFaceAinmCheck (sceneData, false);
			yield break;
		}
		
		if(Cache.kvsOption.isAdventurePlayVoice)
			AppMgrs.audio.PlayVoice(sceneData.voiceName, null, Cache.CACHE_TYPE.PANEL);
		
		adventureUi.ActorFaceAinmCheck(sceneData, false);
		
		while (tmpCurrentSceneData.id == sceneData.id && (AppMgrs.audio.sourceVoice.isPlaying || advInfoMgr.isTypeWrite)) {
			yield return null;
		}
		adventureUi.ActorFaceAinmCheck(tmpCurrentSceneData, false);
	}
}
