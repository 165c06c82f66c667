/*
 * Shows a card's level and its three attribute values before and after a level-up. The option
 * carries the earlier level and the red, blue and yellow values. ViewActionInstantiate takes the
 * new level and values from the card itself, writes all eight labels and plays a sound. It also
 * wires the close button, which only hides the modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardLevelupResultModalDisplayOption : ModalDisplayOption {
	public int before;
	public int red;
	public int blue;
	public int yellow;

	public UserCardData userCardData;

	public CardLevelupResultModalDisplayOption(string prefabPath, int before, int red, int blue, int yellow, UserCardData userCardData) : base(prefabPath) {
		this.userCardData = userCardData;
		this.before = before;
		this.red = red;
		this.blue = blue;
		this.yellow = yellow;
	}
}

public class CardLevelupResultModalController : ModalController {
	#region EditorAssignable fields
	[SerializeField] Text beforeLv;
	[SerializeField] Text afterLv;

	[SerializeField] Text beforeRed;
	[SerializeField] Text beforeBlue;
	[SerializeField] Text beforeYellow;

	[SerializeField] Text afterRed;
	[SerializeField] Text afterBlue;
	[SerializeField] Text afterYellow;

	[SerializeField] ButtonComponent closeBtn;
	#endregion

	#region Cache
	int before;
	int after;

	int red;
	int blue;
	int yellow;

	int afterRedVal;
	int afterBlueVal;
	int afterYellowVal;

	UserCardData userCardData;
	#endregion

	#region RuntimeCallbacks
	protected override void ViewActionInstantiate() {
		// The close button plays the cancel sound effect on click.
		closeBtn.BtnInit( new BtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, OnCloseButton), ButtonComponent.Trigger.OnClick );

		CardLevelupResultModalDisplayOption displayOption = GetOption<CardLevelupResultModalDisplayOption>();
		userCardData = displayOption.userCardData;
		before = displayOption.before;
		// The after level and values come from userCardData when the modal opens, so the card must
		// already hold its raised state for the two columns to differ.
		after = displayOption.userCardData.level;

		red = displayOption.red;
		blue = displayOption.blue;
		yellow = displayOption.yellow;

		// Red, blue and yellow are read as the SWEET, BITTER and FRESH attributes.
		afterRedVal = userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET);
		afterBlueVal = userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER);
		afterYellowVal = userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH);

		UtilComponent.SetLabel(afterLv, after.ToString());
		UtilComponent.SetLabel(beforeLv, before.ToString());

		UtilComponent.SetLabel(beforeRed, red.ToString());
		UtilComponent.SetLabel(beforeBlue, blue.ToString());
		UtilComponent.SetLabel(beforeYellow, yellow.ToString());

		UtilComponent.SetLabel(afterRed, afterRedVal.ToString());
		UtilComponent.SetLabel(afterBlue, afterBlueVal.ToString());
		UtilComponent.SetLabel(afterYellow, afterYellowVal.ToString());

		AppMgrs.audio.PlaySe("se_userrankup", null, Cache.CACHE_TYPE.PANEL);

		base.ViewActionInstantiate();
	}
	#endregion

	#region InternalMethods
	private void OnCloseButton() {
		//レベルアップ正常終了
		HideModal();
	}

	#endregion
}
