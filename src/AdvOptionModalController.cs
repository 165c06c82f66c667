/*
 * Option modal for BGM volume, voice volume and text speed. The BGM slider changes the live BGM
 * volume as it moves, while the voice volume is applied only when the slider is released, which
 * also plays a sample voice. Decide writes all three values to Cache.kvsOption and applies them.
 * Cancel and the back callback restore the audio from the cache. A typewriter sample replays
 * continuously so the chosen speed can be previewed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// アドベンチャーオプションモーダル
/// </summary>
public class AdvOptionModalController : ModalController {
    
	/// <summary>SliderBGM</summary>
	[SerializeField]
	private Slider sliderBgmVolume;

	/// <summary>SliderVOICE</summary>
	[SerializeField]
	private Slider sliderVoiceVolume;

	/// <summary>ButtonDecision</summary>
	[SerializeField]
	private ButtonComponent btnDecision;

	/// <summary>ButtonCancel</summary>
	[SerializeField]
	private ButtonComponent btnCancel;

	/// <summary>ButtonInitialization</summary>
	[SerializeField]
	private ButtonComponent btnInitialization;

	/// <summary>IconBGM</summary>
	[SerializeField]
	private Image iconBGM;

	/// <summary>IconMuteBGM</summary>
	[SerializeField]
	private Image iconMuteBGM;

	/// <summary>IconVOICE</summary>
	[SerializeField]
	private Image iconVOICE;

	/// <summary>IconMuteVOICE</summary>
	[SerializeField]
	private Image iconMuteVOICE;

	/// <summary>テキスト表示演出</summary>
	[SerializeField]
	private StoryTypewriterAnimation typeTextSample;
	[SerializeField]
	private UguiTypewriterAnimation uguiTypeTextSample;
	[SerializeField]
	private Text sumpleText;

	/// <summary>ボイスサンプルのCueNameプロパティ</summary>
	[SerializeField]
	private string voiceCheckName;

	/// <summary>スイッチング</summary>
	public List<SpriteSwitchingComponent> spswTextSwitchList = new List<SpriteSwitchingComponent> ();

	/// <summary>メッセージスピード</summary>
	private int _messageSpeed = 3;
	/// <summary>
	/// Every assignment goes through TextSwitchChenge, so the highlighted button and the preview
	/// speed follow the value.
	/// </summary>
	private int messageSpeed {
		get {
			return _messageSpeed;
		}
		set {
			_messageSpeed = value;
			TextSwitchChenge (_messageSpeed);
		}
	}

	/// <summary>デリゲートの初期化</summary>
	public override void Awake () {
		base.Awake();
		btnDecision.BtnInit (OnDecisionButton, ButtonComponent.Trigger.OnClick);
		btnCancel.BtnInit (OnCancelButton, ButtonComponent.Trigger.OnClick);
		SetOnBackCallback (OnCancelButton);
		btnInitialization.BtnInit (OnInitializationButton, ButtonComponent.Trigger.OnClick);
	}

	private void Update () {
		// Restarts the sample text whenever it finishes, so the preview loops.
		if (uguiTypeTextSample.IsEnd ()) {
			uguiTypeTextSample.Initialize (sumpleText.text, true);
			AppDebug.Log ("<color=blue>" + Time.frameCount + ": END</color>", "Develop");
		}
	}

	#region <Update Cycle>

	/// <summary>
	/// Raises the view action instantiate event.
	/// </summary>
	protected override void ViewActionInstantiate() {
		sliderBgmVolume.value = Cache.kvsOption.bgmVolume;
		sliderVoiceVolume.value = Cache.kvsOption.voiceVolume;
		messageSpeed = Cache.kvsOption.textSpeedVolume;
		base.ViewActionInstantiate();
	}

	protected override void ViewActionWillAppear () {
		base.ViewActionWillAppear();
		uguiTypeTextSample.Initialize (sumpleText.text, true);
	}

	#endregion
	#region <Button Delegate>

	/// <summary>
	/// Selects the switch.
	/// </summary>
	/// <param name="buttonId">Button identifier.</param>
	public void SelectSwitch (int buttonId) {
		messageSpeed = buttonId;
		TextSwitchChenge (buttonId);
	}

	/// <summary>
	/// スイッチング態様の変更
	/// </summary>
	/// <param name="num">Number.</param>
	private void TextSwitchChenge (int num) {
		foreach (var item in this.spswTextSwitchList) {
			item.SetViewSpriteImage (false);
		}
		
		// Speeds are 1-based: 1 highlights the first entry. A value of 0, or one above the list
		// count, throws here.
		spswTextSwitchList [num - 1].SetViewSpriteImage (true);

		uguiTypeTextSample.TypewriterSpeed = DEFINE_APP.OPTION.GetTextSpeed (num);
	}
		
	private void OnDecisionButton () {
		Cache.kvsOption.bgmVolume = sliderBgmVolume.value;
		Cache.kvsOption.voiceVolume = sliderVoiceVolume.value;
		Cache.kvsOption.textSpeedVolume = messageSpeed;

		AppMgrs.audio.sourceBgm.volumeBase = sliderBgmVolume.value;
		AppMgrs.audio.sourceVoice.volumeBase = sliderVoiceVolume.value;
		HideModal ();
	}

	private void OnCancelButton () {
		// Reverts the live BGM change made by the slider callback. Speed is reset through the
		// property, so the highlight and preview revert too.
		AppMgrs.audio.sourceBgm.volumeBase = Cache.kvsOption.bgmVolume;
		AppMgrs.audio.sourceVoice.volumeBase = Cache.kvsOption.voiceVolume;
		messageSpeed = Cache.kvsOption.textSpeedVolume;
		HideModal ();
	}

	private void OnInitializationButton () {
		// The defaults are shown but not saved until Decide is pressed. The SE gives feedback.
		sliderBgmVolume.value = 0.5f;
		sliderVoiceVolume.value = 1f;
		messageSpeed = 3;
		OnReleaseSliderSe ();
	}

	/// <summary>
	/// テキストスピードのプレビュー
	/// </summary>
	public void PreViewTextSpeed () {
		CallbackWaitForSeconds (() => {
			typeTextSample.Initialize ();
		}, 0.2f);
	}

	/// <summary>
	/// テキストスピードの情報
	/// </summary>
	/// <returns>The text speed.</returns>
	/// <param name="index">Index.</param>
	public static float GetTextSpeed (int index) {
		// Keys 1 to 5, and a higher index gives a smaller value. For example, index 3 returns
		// 0.08f. Any other key throws KeyNotFoundException.
		IDictionary <int, float> textSpeedData = new Dictionary<int, float>() {
			{1, 0.14f},	{2, 0.11f},	{3, 0.08f},	{4, 0.05f},	{5, 0.02f},
		};
		
		return textSpeedData [index];
	}

	#endregion
	#region <Slider Delegate>

	/// <summary>
	/// 押したタイミングの処理
	/// </summary>
	public void OnPointerDown () {
	}

	/// <summary>
	/// 離したタイミングでの処理
	/// </summary>
	public void OnPointerUp () {
		OnReleaseSliderVoice ();
	}

	/// <summary>
	/// SliderBGMの変動処理
	/// </summary>
	public void OnValueChangedSliderBGM () {
		AppMgrs.audio.sourceBgm.volumeBase = sliderBgmVolume.value;
		
		// Only an exact 0 switches to the mute icon.
		if (sliderBgmVolume.value == 0f) {
			UtilComponent.SetActive(iconBGM, false);
			UtilComponent.SetActive(iconMuteBGM, true);
		} else {
			UtilComponent.SetActive(iconBGM, true);
			UtilComponent.SetActive(iconMuteBGM, false);
		}
	}

	/// <summary>
	/// SliderVOICEの変動処理
	/// </summary>
	public void OnValueChangedSliderVOICE () {
		
		if (sliderVoiceVolume.value == 0f) {
			UtilComponent.SetActive(iconVOICE, false);
			UtilComponent.SetActive(iconMuteVOICE, true);
		} else {
			UtilComponent.SetActive(iconVOICE, true);
			UtilComponent.SetActive(iconMuteVOICE, false);
		}
	}

	/// <summary>
	/// ボイス再生のテスト
	/// </summary>
	public void OnReleaseSliderVoice () {
		AppMgrs.audio.sourceVoice.volumeBase = sliderVoiceVolume.value;

		// The sample voice plays whenever the name is not null, including an empty string.
		if (voiceCheckName != null) {
			AppMgrs.audio.PlayVoice (voiceCheckName, null, Cache.CACHE_TYPE.PANEL);
		}
	}

	/// <summary>
	/// Releases the slider se.
	/// </summary>
	public void OnReleaseSliderSe () {
		// StopSe is passed as the completion callback of the confirmation SE.
		AppMgrs.audio.PlaySe (DEFINE_APP.SE_ID.DONE, AppMgrs.audio.StopSe, Cache.CACHE_TYPE.PANEL);
	}

	#endregion
}
