/*
 * Shows one line of story dialogue, either during play or as a log entry. Init fills the
 * typewriter text, replacing "◆◆" with the player's story name, and sets up the name plate and
 * voice icons; log entries also get a speaker icon. Update runs each frame: it forces full text
 * for logs, watches for a replayed voice to end, and starts the blinking input-wait marker once
 * typing completes.
 */
using UnityEngine;
using Lanbeno;
using UnityEngine.UI;
using DG.Tweening;
using static ADVENTURE_DEFINE;

public class AdvMessageDataView : BaseDataView
{
	[SerializeField]
	private GameObject objNamePlate;

	[SerializeField]
	private Text lblName;

	[SerializeField]
	private Graphic imageNamePlate;

	public UguiTypewriterAnimation uguiTypeAnimNomal;

	[SerializeField]
	private GameObject objIconVoiceGeneral;

	[SerializeField]
	private GameObject objIconVoiceFull;

	[SerializeField]
	private ButtonComponent btnVoice;

	[Header("ログ用")]
	[SerializeField]
	private GameObject[] objActhorNone;

	[SerializeField]
	private GameObject[] objActhor;

	[SerializeField]
	private GameObject objIconHeroine;

	[SerializeField]
	private GameImageView imageIconChara;

	[SerializeField]
	private GameObject objIconMob;

	public Image objInputWait;

	private bool isEndText;

	private VOICE_STATE voiceState;

	private Tween waitTween;

	private string cureName;

	private bool isVoice;

	private bool isLog;

	private bool _isInputWait = true;

	/// <summary>
	/// Acts only on a change. True starts a looping yoyo alpha tween (0.7 s each way) on the
	/// marker; false kills that tween and hides the marker.
	/// </summary>
	public bool isInputWait
	{
		get
		{
			return _isInputWait;
		}
		set
		{
			if (_isInputWait != value)
			{
				_isInputWait = value;
				if (value)
				{
					if (waitTween == null)
					{
						waitTween = objInputWait.DoAlpha(1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
					}
				}
				else if (waitTween != null && waitTween.IsPlaying())
				{
					waitTween.Kill();
					waitTween = null;
					UtilComponent.SetGraphicAlpha(objInputWait, 0f);
				}
			}
		}
	}

	/// <summary>
	/// An unknown voiceState returns before the end-of-text check. isEndText makes the input-wait
	/// switch fire once per Init.
	/// </summary>
	private void Update()
	{
		if (isLog)
		{
			TextFulOpen();
		}
		switch (voiceState)
		{
		case VOICE_STATE.STOP:
			break;
		case VOICE_STATE.PLAY:
			// The voice counts as ended when the source finishes or starts playing a different
			// cue.
			if (AppMgrs.audio.sourceVoice.isEnd || !AppMgrs.audio.sourceVoice.currentName.Equals(cureName))
			{
				voiceState = VOICE_STATE.END;
			}
			break;
		case VOICE_STATE.END:
			break;
		default:
			return;
		}
		if (uguiTypeAnimNomal.IsEnd() && !isEndText && !isLog)
		{
			isEndText = true;
			isInputWait = true;
		}
	}

	public void TextFulOpen()
	{
		uguiTypeAnimNomal.ShowAllText();
	}

	/// <summary>
	/// Clears the end and wait flags so Update can start the marker again. Typing is animated only
	/// when not skipping and not a log entry. The voice button appears only when the scene has a
	/// voice name.
	/// </summary>
	public void Init(MstEpisodeSceneData mScene, bool isSkip, bool isLog = false)
	{
		this.isLog = isLog;
		isEndText = false;
		isInputWait = false;
		cureName = mScene.voiceName;
		string text = mScene.message;
		if (!string.IsNullOrEmpty(text))
		{
			text = text.Replace("◆◆", UserDataPack.instance.param.storyName);
		}
		uguiTypeAnimNomal.TypewriterSpeed = DEFINE_APP.OPTION.GetTextSpeed(Cache.kvsOption.textSpeedVolume);
		uguiTypeAnimNomal.Initialize(text, !isSkip && !isLog);
		SetActorName(mScene);
		bool flag = !string.IsNullOrEmpty(cureName);
		btnVoice.SetActive(flag);
		objIconVoiceGeneral.SetActive(mScene.voiceType != DEFINE_APP.EPISODE.VOICE_TYPE.FULL);
		objIconVoiceFull.SetActive(mScene.voiceType == DEFINE_APP.EPISODE.VOICE_TYPE.FULL);
		btnVoice.BtnInit(OnVoicePlayBack);
		if (isLog)
		{
			UtilComponent.SetActive(objActhor, mScene.isPlate);
			UtilComponent.SetActive(objActhorNone, !mScene.isPlate);
			if (mScene.isPlate)
			{
				objIconHeroine.SetActive(mScene.plateType.Equals(DEFINE_APP.EPISODE.PLATE_TYPE.HEROINE));
				objIconMob.SetActive(mScene.plateType.Equals(DEFINE_APP.EPISODE.PLATE_TYPE.MOB));
				imageIconChara.SetActive(mScene.plateType.Equals(DEFINE_APP.EPISODE.PLATE_TYPE.CHARA));
				if (imageIconChara != null && mScene.plateType.Equals(DEFINE_APP.EPISODE.PLATE_TYPE.CHARA))
				{
					imageIconChara.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_ADV_ICON, (long)mScene.charaId, null);
				}
			}
		}
	}

	public void InitTextSpeed(float textSpeed)
	{
		uguiTypeAnimNomal.TypewriterSpeed = textSpeed;
	}

	public void Reset()
	{
		cureName = string.Empty;
		lblName.text = string.Empty;
		objNamePlate.SetActive(false);
		isEndText = false;
	}

	/// <summary>
	/// A hidden plate clears the name. The name "主人公" is replaced by the player's story name, and
	/// the plate colour is looked up by plate type.
	/// </summary>
	private void SetActorName(MstEpisodeSceneData mScene)
	{
		objNamePlate.SetActive(mScene.isPlate);
		if (!mScene.isPlate)
		{
			lblName.text = string.Empty;
			return;
		}
		if (mScene.charaActorName.Equals("主人公"))
		{
			UtilComponent.SetLabel(lblName, UserDataPack.instance.param.storyName);
		}
		else
		{
			UtilComponent.SetLabel(lblName, mScene.charaActorName);
		}
		imageNamePlate.color = DEFINE_APP.EPISODE.PLATE_COLOR[mScene.plateType];
	}

	/// <summary>
	/// Plays only when the voice option is on and a voice exists. The PLAY state lets Update detect
	/// when the voice ends.
	/// </summary>
	private void OnVoicePlayBack()
	{
		if (Cache.kvsOption.isAdventurePlayVoice && !string.IsNullOrEmpty(cureName))
		{
			AppMgrs.audio.PlayVoice(cureName, null, Cache.CACHE_TYPE.PANEL);
			voiceState = VOICE_STATE.PLAY;
		}
	}
}
