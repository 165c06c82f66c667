/*
 * One costume entry in the select list: it shows a thumbnail and an id label, and it reports the
 * costume id when pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

public class AvatarSelectUnit : ContentsBehaviour {
	// ################################################################# InspectorField

	[SerializeField] private GameImageView costumeImageView;

	[SerializeField] private Text txtCostumeId;

	[SerializeField] private ButtonComponent btnSelect;





	public void Prepare ( MstCharaCostumeData mstCostume, Action<int> onSelect )
	{
		this.btnSelect.BtnInit( () =>
		{
			// The closure keeps mstCostume, so each unit reports its own charaCostumeId.
			onSelect( mstCostume.charaCostumeId );
		} );

		// The thumbnail name is built from the room avatar thumbnail format with charaId and
		// costumeNo.
		this.costumeImageView.LoadImageFormat(
			FILE.FORMAT_IMAGE_NAMES[FILE.IMAGE_TYPE.ROOM_AVATAR_THUMBNAIL],
			mstCostume.charaId,
			mstCostume.costumeNo
		);
		UtilComponent.SetLabel( this.txtCostumeId, mstCostume.charaCostumeId );
	}
}
