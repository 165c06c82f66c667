/*
 * Character cell: it shows a character's profile text and small portrait from master data. When
 * built from user data, it also shows a trust-max icon and a badge-driven new icon. Tapping the
 * select button hands this view to the callback stored by Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharaDataView : BaseDataView
{
	[SerializeField]
	private GameImageView charaImageView;

	[SerializeField]
	protected ButtonComponent BtnSelect;

	[SerializeField]
	private GameObject objNewIcon;

	[SerializeField]
	protected GameObject objTrustMaxIcon;

	[SerializeField]
	protected Text txtProfileText;

	private Action<BaseDataView> callBackOnTap;

	public UserCharaData userCharaData { get; private set; }

	public MstCharaData mstCharaData { get; private set; }

	public override void Awake()
	{
		// The button is wired before base.Awake runs. Taps reach the callback only after an Init
		// call has stored one.
		if (BtnSelect != null)
		{
			BtnSelect.BtnInit(delegate
			{
				OnSelectButton();
			});
		}
		base.Awake();
	}

	public void Init(UserCharaData userCharaData, Action<BaseDataView> callBackOnTap = null)
	{
		this.userCharaData = userCharaData;
		// User-only icons are set first. The user's master record then goes through the master
		// overload, so both paths share one display routine and one callback store.
		SetUserCharaData();
		Init(this.userCharaData.mstCharaData, callBackOnTap);
	}

	public void Init(MstCharaData mstCharaData, Action<BaseDataView> callBackOnTap = null)
	{
		this.callBackOnTap = callBackOnTap;
		this.mstCharaData = mstCharaData;
		SetMaterCharaData();
	}

	private void SetUserCharaData()
	{
		// Without user data the icons keep whatever state they already had.
		if (userCharaData != null)
		{
			if (objTrustMaxIcon != null)
			{
				UtilComponent.SetActive(objTrustMaxIcon, userCharaData.isTrustMaxRank());
			}
			if (objNewIcon != null)
			{
				// The new icon follows the badge manager's flag for this chara id, not a field on
				// the user data.
				bool active = AppMgrs.badge.IsBadgeChara(userCharaData.charaId);
				UtilComponent.SetActive(objNewIcon, active);
			}
		}
	}

	private void SetMaterCharaData()
	{
		// A null master record leaves the text and image unchanged.
		if (mstCharaData != null)
		{
			UtilComponent.SetLabel(txtProfileText, mstCharaData.profileText);
			if (charaImageView != null)
			{
				// The image name comes from putting the chara id into the CHARA_S name format.
				string imageName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.CHARA_S], mstCharaData.charaId);
				charaImageView.LoadImageName(imageName);
			}
		}
	}

	private void OnSelectButton()
	{
		if (callBackOnTap != null)
		{
			callBackOnTap(this);
		}
	}
}
