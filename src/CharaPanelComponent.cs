/*
 * Shows a character panel whose layers (standing image, shadow, name plate, phrase, message) are
 * set by a CharaPanelViewInfo that one of the Init* methods creates. Init loads images and the
 * name for the layers that info enables and hides the message bubble. ChangeMessage fills the
 * bubble from voice master data. ShowIn and ShowOut flip isShowed and drive the tween group,
 * animating only the layers the current info has and the previous or next info lacks, so layers
 * shared by consecutive panels stay still. An Init* method must run first, because ChangeMessage,
 * ShowIn and ShowOut all read info.
 */
using System;
using UnityEngine;
using Lanbeno;
using System.Collections.Generic;

public class CharaPanelComponent : PrefabBehaviour
{

	[SerializeField]
	private DoTweenGroup doTweenGroup;

	[SerializeField]
	private GameImageView imgCharaStand;

	[SerializeField]
	private GameImageView imgStandShadow;

	[SerializeField]
	private GameImageView imgCharaNamePlate;

	[Header("tween")]
	[SerializeField]
	private DoTweenElementAlpha tweenCharaStand;

	[SerializeField]
	private DoTweenElementScreenPosition tweenCharaNamePlate;

	[SerializeField]
	private DoTweenElementAlpha tweenCharaPhase;

	[SerializeField]
	private DoTweenElementScreenPosition tweenMessage;

	[Header("Message")]
	[SerializeField]
	private GameObject objCharaMessage;

	[SerializeField]
	private UnityEngine.UI.Text txtCharaName;

	[SerializeField]
	private UnityEngine.UI.Text txtCharaMessage;

	[SerializeField]
	private UguiTypewriterAnimation animMessage;

	public CharaPanelViewInfo info
	{
		get;
		private set;
	}

	private int charaId
	{
		get
		{
			return info.charaId;
		}
	}

	public bool isShowed;

	public void InitGrandPa(PanelDisplayOption pdo, bool isMessage = false, bool isShadow = true)
	{
		// GRANDPA enables only the stand and shadow layers, so the message layer stays off even
		// though the typewriter is given the subtitle.
		info = new CharaPanelViewInfo(501, CharaPanelViewInfo.TYPE.GRANDPA);
		if (animMessage != null)
		{
			animMessage.Initialize(pdo.panelSubTitle, true);
		}
		base.gameObject.transform.SetLocalScale(0.75f, 0.75f, 1f);
		base.gameObject.transform.SetLocalPosition(-100f, -125f, 1f);
		Init();
	}

	public void InitChara(int charaId)
	{
		// The default type CHARA_NAME_PLATE enables the stand and name plate layers.
		info = new CharaPanelViewInfo(charaId);
		Init();
	}

	public void InitCharaPhrase(int charaId)
	{
		info = new CharaPanelViewInfo(charaId, CharaPanelViewInfo.TYPE.CHARA_PHRASE);
		Init();
	}

	public void InitCharaAvattor(int charaId)
	{
		info = new CharaPanelViewInfo(charaId, CharaPanelViewInfo.TYPE.CHARA_AVATTOR);
		Init();
	}

	public void InitCharaMessage(int charaId)
	{
		info = new CharaPanelViewInfo(charaId, CharaPanelViewInfo.TYPE.CHARA_MESSAGE);
		Init();
	}

	private void Init()
	{
		// Each block needs both the layer flag and the serialized reference, so a missing
		// reference skips that layer.
		if (info.isCharaStand && imgCharaStand != null)
		{
			UtilComponent.SetActive(imgCharaStand, info.isCharaStand);
			imgCharaStand.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_STAND, info.charaId, null);
		}
		if (info.isShadow && info.isCharaStand && imgStandShadow != null)
		{
			UtilComponent.SetActive(imgStandShadow, info.isCharaStand);
			// The shadow loads the same CHARA_STAND image as the stand, and it is shown only when
			// the stand layer is also on.
			imgStandShadow.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_STAND, info.charaId, null);
		}
		if (info.isCharaNamePlate && imgCharaNamePlate != null)
		{
			UtilComponent.SetActive(imgCharaNamePlate, info.isCharaNamePlate);
			imgCharaNamePlate.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_NAME, info.charaId, null);
		}
		if (info.isMessage && txtCharaName != null)
		{
			UtilComponent.SetLabel(txtCharaName, Cache.mst.chara[info.charaId].charaName);
		}
		// The bubble always starts hidden here, and only ChangeMessage can show it.
		UtilComponent.SetActive(objCharaMessage, false);
	}

	public void ChangeMessage(int charaId, long charaVoiceId)
	{
		// The bubble is shown only when the voice entry exists at both dictionary levels and info
		// has the message layer; otherwise it is hidden, even if it was visible before.
		bool active = false;
		if (Cache.mst.charaVoice.ContainsKey(charaId) && Cache.mst.charaVoice[charaId].ContainsKey(charaVoiceId))
		{
			if (animMessage != null)
			{
				animMessage.Initialize(Cache.mst.charaVoice[charaId][charaVoiceId].voiceWords, true);
			}
			active = info.isMessage;
		}
		UtilComponent.SetActive(objCharaMessage, active);
	}

	/// <summary>
	/// Queues a tween for each layer in info that pInfo lacks, e.g. current CHARA_PHRASE (stand,
	/// name, phrase) after CHARA_NAME_PLATE (stand, name) queues only tweenCharaPhase; a null pInfo
	/// becomes TYPE.NULL, so every layer of info is queued.
	/// </summary>
	private void InitAnimation(CharaPanelViewInfo pInfo = null)
	{
		if (pInfo == null)
		{
			pInfo = new CharaPanelViewInfo(info.charaId, CharaPanelViewInfo.TYPE.NULL);
		}
		List<DoTweenElement> list = new List<DoTweenElement>();
		if (info.isCharaStand && !pInfo.isCharaStand)
		{
			list.Add(tweenCharaStand);
		}
		if (info.isCharaNamePlate && !pInfo.isCharaNamePlate)
		{
			list.Add(tweenCharaNamePlate);
		}
		if (info.isCharaPhrase && !pInfo.isCharaPhrase)
		{
			list.Add(tweenCharaPhase);
		}
		if (info.isMessage && !pInfo.isMessage)
		{
			list.Add(tweenMessage);
		}
		doTweenGroup.appearElementList = list;
	}

	public void ShowIn(CharaPanelViewInfo prepInfo)
	{
		ShowIn(null, prepInfo);
	}

	public void ShowIn(Action cb = null, CharaPanelViewInfo prepInfo = null)
	{
		// Calling again while shown does nothing, and cb is then never run.
		if (!isShowed)
		{
			if (prepInfo == null)
			{
				prepInfo = new CharaPanelViewInfo(info.charaId, CharaPanelViewInfo.TYPE.NULL);
			}
			InitAnimation(prepInfo);
			isShowed = true;
			// cb goes to the tween group, which runs it once every tween has finished.
			doTweenGroup.SetActive(true, cb, 0f);
			if (info.isCharaStand && imgCharaStand != null && !prepInfo.isCharaStand)
			{
				// The stand is reset to alpha 0 and fades to 1 over 0.5 s; the shadow fades only
				// to 0.2, and only when the stand fades too.
				UtilComponent.SetGraphicAlpha(imgCharaStand.targetTexture, 0f);
				imgCharaStand.targetTexture.DoAlpha(1f, 0.5f);
				if (info.isShadow && !prepInfo.isShadow)
				{
					UtilComponent.SetGraphicAlpha(imgStandShadow.targetTexture, 0f);
					imgStandShadow.targetTexture.DoAlpha(0.2f, 0.5f);
				}
			}
		}
	}

	public void ShowOut(CharaPanelViewInfo nextInfo)
	{
		ShowOut(null, nextInfo);
	}

	public void ShowOut(Action cb = null, CharaPanelViewInfo nextInfo = null)
	{
		// Mirrors ShowIn, but when already hidden it does nothing and cb is not run.
		if (isShowed)
		{
			if (nextInfo == null)
			{
				nextInfo = new CharaPanelViewInfo(info.charaId, CharaPanelViewInfo.TYPE.NULL);
			}
			InitAnimation(nextInfo);
			isShowed = false;
			doTweenGroup.SetActive(false, cb, 0f);
			if (info.isCharaStand && imgCharaStand != null && !nextInfo.isCharaStand)
			{
				// Fades from the current alpha to 0 without first resetting it.
				imgCharaStand.targetTexture.DoAlpha(0f, 0.5f);
				if (info.isShadow && !nextInfo.isShadow)
				{
					imgStandShadow.targetTexture.DoAlpha(0f, 0.5f);
				}
			}
		}
	}
}
