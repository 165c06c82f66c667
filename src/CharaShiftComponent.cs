/*
 * One shift slot: it shows the slot number, the assigned character's name and a 3D avatar of the
 * character's current costume. The costume button opens a modal, and when a character is chosen
 * there, the slot switches to that character and rebuilds the avatar. Avatar creation always waits
 * for RoomResourcesPreload to report the costume as ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaShiftComponent : PrefabBehaviour
{
	[SerializeField]
	private Text txtShiftNumber;

	[SerializeField]
	private Text txtCharaName;

	[SerializeField]
	private Transform trParentAvatar;

	[SerializeField]
	private ButtonComponent costumeSelectButton;

	private AvatarModelRoot avatarModelRoot;

	private UserCharaData userCharaData;

	private int index;

	private bool isModal;

	public override void Awake()
	{
		base.Awake();
		costumeSelectButton.BtnInit(delegate
		{
			OnCostumeSelectButton();
		});
	}

	public void Init(int index, UserCharaData userCharaData)
	{
		this.userCharaData = userCharaData;
		this.index = index;
		isModal = false;
		// Index is zero-based, so slot 0 shows "店員1".
		UtilComponent.SetLabel(txtShiftNumber, string.Format("店員{0}", index + 1));
		// An empty slot disables the costume button and returns early, leaving the name label and
		// any previous avatar untouched.
		if (this.userCharaData == null)
		{
			costumeSelectButton.SetEnabled(enabled: false);
			return;
		}
		costumeSelectButton.SetEnabled(enabled: true);
		UtilComponent.SetLabel(txtCharaName, Cache.mst.chara[this.userCharaData.charaId].charaName);
		if (this.userCharaData != null)
		{
			RoomResourcesPreload.instance.SetAvatar(this.userCharaData.costumeId, delegate
			{
				CreateAvatar();
			});
		}
	}

	private void OnCostumeSelectButton()
	{
		if (!(userCharaData == null))
		{
			AppMgrs.scene.ShowModal(new CharaCostumeSelectModalDisplayOption(userCharaData, index, delegate(int charaId)
			{
				// The modal reports a chara id, and the slot takes that character's user record
				// from the cache before reloading the avatar.
				userCharaData = Cache.user.chara[charaId];
				isModal = true;
				RoomResourcesPreload.instance.SetAvatar(userCharaData.costumeId, delegate
				{
					CreateAvatar();
				});
			}));
		}
	}

	private void CreateAvatar()
	{
		// Any previous avatar is destroyed first, so the slot holds at most one model.
		if (avatarModelRoot != null)
		{
			UtilComponent.DestroyObj(avatarModelRoot.gameObject);
		}
		avatarModelRoot = Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", trParentAvatar);
		avatarModelRoot.Show();
		avatarModelRoot.Prepare(userCharaData.costumeId, new AvatarModelRoot.Option(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT));
		UtilComponent.SetLayer(avatarModelRoot.gameObject, DEFINE_APP.LAYERS.UI);
		avatarModelRoot.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Main2D.ToString());
		// Draw order separates slots: index 2 gives 1 + 2*40 = 81. After a modal change it drops
		// to 1.
		int num = (!isModal) ? (1 + index * 40) : 1;
		avatarModelRoot.SetDrawOrder(num);
		AvatarAnimationUnit avatarAnimationUnit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
		// The neutral animation loops so the idle avatar keeps moving.
		avatarAnimationUnit.isLoop = true;
		avatarModelRoot.SetAnimation(avatarAnimationUnit);
	}
}
