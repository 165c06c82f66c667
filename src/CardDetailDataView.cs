/*
 * Shows a card in detail and moves its art between a normal slot and a larger, rotated slot with a
 * 0.2-second iTween. It also lets the player switch between the card's two illustration types
 * through a server call. Taps on the card or the expand button go through StartAnimation, which
 * sets isExpanding, fires the tap callback and starts the tweens. FinishTween is called back by
 * iTween, sets the final transform and clears the flag. The illustration buttons send the flipped
 * type to the server and, on success, re-run Init with the refreshed cached card so the buttons
 * match the new type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardDetailDataView : CardDataView
{
	[SerializeField]
	private ButtonComponent btnCardExpand;

	[SerializeField]
	private GameObject objCardExpand;

	[SerializeField]
	private ButtonComponent btnCardIllustTypeDefault;

	[SerializeField]
	private ButtonComponent btnCardIllustTypeEvolved;

	[SerializeField]
	private ButtonComponent btnCard;

	[SerializeField]
	private GameObject objShadow;

	/// <summary>
	/// True from StartAnimation until FinishTween; OnCard ignores taps while it is set, and
	/// isProcess reports it.
	/// </summary>
	private bool isExpanding;

	[SerializeField]
	private Transform transNormal;

	[SerializeField]
	private Transform transExpand;

	private Vector3 expandCardScale;

	private Quaternion expandCardRotation;

	private Dictionary<DEFINE_APP.CARD.ILLUST_TYPE, string> changeIllustTypeNameDic = new Dictionary<DEFINE_APP.CARD.ILLUST_TYPE, string>
	{
		{
			DEFINE_APP.CARD.ILLUST_TYPE.DEFAULT,
			"覚醒後を使用"
		},
		{
			DEFINE_APP.CARD.ILLUST_TYPE.EVOLVED,
			"覚醒前を使用"
		}
	};

	/// <summary>
	/// Frame counter for an automatic toggle: the first StartAnimation moves it from 0 to 1, Update
	/// counts it up to 5, then calls OnCard once and parks it at -1.
	/// </summary>
	private int initUpdateCount;

	public bool isExpand
	{
		get;
		private set;
	}

	public override bool isProcess => base.isProcess || isExpanding;

	public override void Awake()
	{
		if (btnCard != null)
		{
			btnCard.BtnInit(OnCard);
		}
		if (btnCardIllustTypeDefault != null)
		{
			btnCardIllustTypeDefault.BtnInit(OnCardEvolvedChange);
		}
		if (btnCardIllustTypeEvolved != null)
		{
			btnCardIllustTypeEvolved.BtnInit(OnCardEvolvedChange);
		}
		if (btnCardExpand != null)
		{
			btnCardExpand.BtnInit(OnCardExpand);
		}
		if (transExpand != null)
		{
			// The enlarged card is turned -90 degrees on LandscapeRight and +90 degrees for every
			// other orientation. Its scale grows with screen height against a 720 base, so a
			// 1080-high screen gives 1.5 times the slot scale.
			float num = (Input.deviceOrientation != DeviceOrientation.LandscapeRight) ? 1f : (-1f);
			expandCardRotation = Quaternion.Euler(0f, 0f, 90f * num);
			expandCardScale = transExpand.localScale * (AppMgrs.screen.manualSize.y / 720f);
			isExpanding = false;
			// The base Awake runs only when an expand slot is assigned.
			base.Awake();
		}
	}

	public override void Init(UserCardData userCardData, System.Action<BaseDataView> callbackOnTap = null, System.Action<BaseDataView> callbackOnLongTap = null)
	{
		base.Init(userCardData, callbackOnTap, callbackOnLongTap);
		SetIllustTypeButtonEnabled(userCardData);
	}

	private void SetIllustTypeButtonEnabled(UserCardData userCardData)
	{
		if (!(btnCardIllustTypeDefault != null) || !(btnCardIllustTypeEvolved != null))
		{
			return;
		}
		bool isEvolved = userCardData.isEvolved;
		// Both illustration buttons are usable only once the card is evolved; which one is visible
		// follows the stored illustType, with type 2 showing the evolved button.
		btnCardIllustTypeDefault.SetEnabled(isEvolved);
		btnCardIllustTypeEvolved.SetEnabled(isEvolved);
		bool is_active = userCardData.illustType == 2;
		UtilComponent.SetActive(btnCardIllustTypeDefault, !is_active);
		UtilComponent.SetActive(btnCardIllustTypeEvolved, is_active);
	}

	protected override void DisplayUserData()
	{
		base.DisplayUserData();
	}

	private void OnCardExpand()
	{
		if (!isExpand)
		{
			StartAnimation(isExpand: true, transExpand.position, expandCardRotation, expandCardScale);
		}
	}

	private void OnCard()
	{
		if (!isExpanding)
		{
			if (!isExpand)
			{
				OnCardExpand();
			}
			else
			{
				StartAnimation(isExpand: false, transNormal.position, transNormal.rotation, transNormal.localScale);
			}
		}
	}

	private void StartAnimation(bool isExpand, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		if (!(objCardExpand == null))
		{
			iTween.Stop(objCardExpand);
			isExpanding = true;
			// This runs before isExpand is updated, so the shadow stays clear while expanding and
			// turns black only in FinishTween; when collapsing, the shadow object is deactivated
			// right after.
			SetShadowImage();
			this.isExpand = isExpand;
			UtilComponent.SetActive(objShadow, this.isExpand);
			if (callbackOnTap != null)
			{
				callbackOnTap(this);
			}
			StartTween(position, rotation, scale);
			// Advances only from -1 or 0, so a toggle that Update triggered itself moves -1 to 0,
			// and the next tap starts a new count.
			if (initUpdateCount == -1 || initUpdateCount == 0)
			{
				initUpdateCount++;
			}
		}
	}

	private void Update()
	{
		// Checked before the increment, so OnCard fires on the Update after the counter reaches 5.
		// If the tween is still running then, OnCard does nothing and the counter stays at -1.
		if (initUpdateCount == 5)
		{
			initUpdateCount = -1;
			OnCard();
		}
		if (initUpdateCount < 5 && 1 <= initUpdateCount)
		{
			initUpdateCount++;
		}
	}

	private void StartTween(Vector3 position, Quaternion rotation, Vector3 scale)
	{
		// Only the move tween carries the completion callback, and iTween calls FinishTween by
		// name on this GameObject, so renaming that method stops the animation from finishing.
		// Rotation is tweened on z alone.
		iTween.MoveTo(objCardExpand, iTween.Hash("position", position, "time", 0.2f, "easetype", "linear", "oncomplete", "FinishTween", "oncompletetarget", base.gameObject));
		iTween.RotateTo(objCardExpand, iTween.Hash("z", rotation.eulerAngles.z, "time", 0.2f, "easetype", "linear"));
		iTween.ScaleTo(objCardExpand, iTween.Hash("scale", scale, "time", 0.2f, "easetype", "linear"));
	}

	private void FinishTween()
	{
		// Sets the final local transform straight from the target slot, using the cached rotation
		// and scale when expanded.
		if (isExpand)
		{
			objCardExpand.transform.localRotation = expandCardRotation;
			objCardExpand.transform.localScale = expandCardScale;
			objCardExpand.transform.localPosition = transExpand.localPosition;
		}
		else
		{
			objCardExpand.transform.localRotation = transNormal.localRotation;
			objCardExpand.transform.localScale = transNormal.localScale;
			objCardExpand.transform.localPosition = transNormal.localPosition;
		}
		iTween.Stop(objCardExpand);
		isExpanding = false;
		SetShadowImage();
	}

	private void SetShadowImage()
	{
		Color shadowColor = isExpand ? DEFINE_APP.COLOR.black : DEFINE_APP.COLOR.clear;
		UtilComponent.SetImageColor(objShadow.GetComponent<Image>(), shadowColor);
	}

	public override void OnDestroy()
	{
		if (objCardExpand != null)
		{
			iTween.Stop(objCardExpand);
		}
		base.OnDestroy();
	}

	private void OnCardEvolvedChange()
	{
		// Flips 1 and 2; any other stored type is sent as 1.
		int illustType = 1;
		switch (userCardData.illustType)
		{
		case 1:
			illustType = 2;
			break;
		case 2:
			illustType = 1;
			break;
		}
		CardIllustChangeResultAccess(userCardData.cardUniqueId, illustType);
	}

	private void CardIllustChangeResultAccess(long cardUniqueId, int illustType)
	{
		ApiAccess apiAccess = new ApiAccess("card/illust/change/index", new Dictionary<object, object>
		{
			{
				"card_unique_id",
				cardUniqueId
			},
			{
				"illust_type",
				illustType
			}
		}, CardIllustChangeResultAccessSuccess);
		apiAccess.SetUserTableData("user_card");
		AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	private void CardIllustChangeResultAccessSuccess(ServerAccess access, AppData result)
	{
		// Re-reads the card from the user cache by unique id and re-runs Init so the illustration
		// buttons reflect the changed type.
		userCardData = Cache.user.card[userCardData.cardUniqueId];
		Init(userCardData, callbackOnTap, callbackOnLongTap);
	}
}
