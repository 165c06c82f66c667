/*
 * Shows the result of releasing a panel. Init copies the panel data from the given view, picks the
 * panel sprite by effect type and fills the effect text and its description, where effect types 5,
 * 6 and 7 replace a placeholder with an episode, room item or costume name looked up for the
 * user's card. SetButtonStatus wires both close buttons and, for those three types, a second
 * button that opens the matching screen. CloseView runs the callback before destroying this
 * object, so the callback must be non-null.
 */
using System;
using UnityEngine;

public class CocktailRoadPanelReleaseResultView : CocktailRoadPanelDataViewBase
{

	[SerializeField]
	private SpriteAtlasUV imgPanel;

	[SerializeField]
	private UnityEngine.UI.Text txtPanelEffectDescription;

	[SerializeField]
	private UnityEngine.GameObject objPatternOneBtn;

	[SerializeField]
	private UnityEngine.GameObject objPatternTwoBtns;

	[SerializeField]
	private ButtonComponent btnClose1;

	[SerializeField]
	private ButtonComponent btnClose2;

	[SerializeField]
	private ButtonComponent btnOther;

	[SerializeField]
	private UnityEngine.UI.Text txtTitleBtnOther;

	private CocktailRoadPanelDataView panelDataView;

	private UserCardData userCardData;

	private Action callback;

	public void Init(CocktailRoadPanelDataView panelDataView, UserCardData userCardData, Action callback)
	{
		this.panelDataView = panelDataView;
		this.userCardData = userCardData;
		this.callback = callback;
		this.panelData = this.panelDataView.panelData;
		int value = panelDataView.panelData.panelEffectData.panelEffectType;
		// The sprite name is "panel_" followed by the effect type, e.g. type 6 gives "panel_6".
		string spriteName = string.Format("{0}{1}", "panel_", value);
		imgPanel.spriteName = spriteName;
		SetPanelEffectTextDescription();
		SetPanelEffectText();
	}

	private void SetPanelEffectTextDescription()
	{
		string search = "${story_chara_episode:story_name}";
		string search2 = "${room_item:name}";
		string search3 = "${chara_costume:costume_name}";
		string panelEffectDescription = panelDataView.panelData.panelEffectData.panelEffectDescription;
		int num = 0;
		string newValue = string.Empty;
		// Effect types other than 5, 6 and 7 keep this unmodified description.
		string text = panelDataView.panelData.panelEffectData.panelEffectDescription;
		switch (panelDataView.panelData.panelEffectData.panelEffectType)
		{
		case 6:
		{
			num = panelDataView.panelData.panelEffectData.panelEffectValue;
			// The effect value selects which of the card's room items to name.
			int cardRoomItemId = Cache.mst.card[userCardData.cardId].GetCardRoomItemId(num);
			newValue = Cache.mst.room.item[(long)cardRoomItemId].itemName;
			// Replace only matches the exact placeholder token; if it is absent, the text is
			// unchanged.
			text = panelEffectDescription.Replace(search2, newValue);
			break;
		}
		case 5:
		{
			num = panelDataView.panelData.panelEffectData.panelEffectValue;
			int cardEpisodeId = Cache.mst.card[userCardData.cardId].GetCardEpisodeId(num);
			newValue = Cache.mst.storyCharaEpisode[cardEpisodeId].storyName;
			text = panelEffectDescription.Replace(search, newValue);
			break;
		}
		case 7:
		{
			num = panelDataView.panelData.panelEffectData.panelEffectValue;
			int costumeId = Cache.mst.card[userCardData.cardId].GetCostumeId(num);
			newValue = Cache.mst.charaCostume[costumeId].costumeName;
			text = panelEffectDescription.Replace(search3, newValue);
			break;
		}
		}
		txtPanelEffectDescription.text = text;
	}

	private void SetButtonStatus()
	{
		// Both close buttons just close, and the one-button layout is the default unless a case
		// below switches to two.
		btnClose1.BtnInit(new Action(CloseView), ButtonComponent.Trigger.OnClick);
		btnClose2.BtnInit(new Action(CloseView), ButtonComponent.Trigger.OnClick);
		objPatternOneBtn.SetActive(true);
		objPatternTwoBtns.SetActive(false);
		switch (panelDataView.panelData.panelEffectData.panelEffectType)
		{
		case 5:
			txtTitleBtnOther.text = "ストーリーを読む";
			// Each extra button navigates first and then closes, so the callback runs and the view
			// is destroyed after the scene change is requested.
			btnOther.BtnInit(delegate
			{
				AppMgrs.scene.Next(new StoryCharaEpisodeListPanelDisplayOption(userCardData.charaId, DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.CARD, null));
				CloseView();
			}, ButtonComponent.Trigger.OnClick);
			objPatternOneBtn.SetActive(false);
			objPatternTwoBtns.SetActive(true);
			break;
		case 6:
			txtTitleBtnOther.text = "アイテムを確認";
			btnOther.BtnInit(delegate
			{
				AppMgrs.scene.Next(new RoomPageDisplayOption(false, true, false), true);
				CloseView();
			}, ButtonComponent.Trigger.OnClick);
			objPatternOneBtn.SetActive(false);
			objPatternTwoBtns.SetActive(true);
			break;
		case 7:
			txtTitleBtnOther.text = "衣装を確認";
			btnOther.BtnInit(delegate
			{
				CharaCostumePanelDisplayOption option = new CharaCostumePanelDisplayOption(Cache.user.chara[userCardData.charaId], null);
				AppMgrs.scene.Next(option);
				CloseView();
			}, ButtonComponent.Trigger.OnClick);
			objPatternOneBtn.SetActive(false);
			objPatternTwoBtns.SetActive(true);
			break;
		}
	}

	public void CloseView()
	{
		// The callback runs before Destroy, which Unity carries out at the end of the frame.
		callback();
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
