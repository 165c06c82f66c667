/*
 * Shows one owned card's details, with skill and flavor tabs, a button that opens a level-up modal
 * and a button that moves to the growth board panel. On instantiation the card is re-read from the
 * user cache by its unique id, so the view shows cached state rather than the object passed in the
 * option. A level-up runs as a chain. The modal calls CardLevelUpResult, which stores the level
 * and attribute values from before the level-up in fields and then posts the result request. The
 * success handler re-reads the card, refreshes the view and passes those stored values to the
 * result modal.
 */
using static DEFINE_APP;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Application/Scene/Panel/CardDetailPanelController")]
public class CardDetailPanelController : PanelController
{
	#region -----Variables-----

	[SerializeField]
	private ButtonComponent btnLevelUpModal;

	[SerializeField]
	private ButtonComponent btnGrowthBoardPanel;


	[SerializeField]
	private TabChangeComponent tabChange;

	[SerializeField]
	private TabButtonComponent btnSkillTab;

	[SerializeField]
	private TabButtonComponent btnFlavorTab;


	[SerializeField]
	private CardDetailDataView cardDetailDataView;

	[SerializeField]
	private GameObject objSkillContentOn;
	
	[SerializeField]
	private GameObject objFlavorContentOn;


	private CardDetailPanelDisplayOption cardDetailPanelDisplayOption = null;


	private UserCardData userCardData = null;

	
	/// <summary>
	/// Sweet, bitter and fresh attribute values, captured just before the level-up request and read
	/// back when the result modal is built.
	/// </summary>
	private int red;
	private int blue;
	private int yellow;
	/// <summary>
	/// Level before the level-up, as passed in by the level-up modal callback.
	/// </summary>
	private int beforeLv;
	#endregion//Variables


	#region -----UnityEvent/Override-----

	public override void Start()
	{
		this.btnLevelUpModal.BtnInit( OnLevelUpModalButton );

		this.btnGrowthBoardPanel.BtnInit( OnGrowthPanelButton );
		
		this.btnSkillTab.BtnInit( OnSkillTabButton );
		this.btnFlavorTab.BtnInit( OntFlavorTabButton );

		base.Start();
	}

	public override bool isProcess
	{
		// The panel reports busy while either the base panel or the card detail view is still
		// processing.
		get { return base.isProcess || this.cardDetailDataView.isProcess; }
	}

	protected override void ViewActionInstantiate()
	{
		this.cardDetailPanelDisplayOption = GetOption<CardDetailPanelDisplayOption>();

		// The option supplies only the unique id; the card itself comes from the user cache.
		userCardData = Cache.user.card[ this.cardDetailPanelDisplayOption.userCardData.cardUniqueId ];

        // The level-up button is disabled once the card is at max level.
        this.btnLevelUpModal.SetEnabled( !userCardData.isLevelMax );

        AppMgrs.badge.ReadUserBadgeData( this.userCardData );

        Init();

		base.ViewActionInstantiate();
	}

	#endregion//UnityEvent/Override


	#region -----Private-----

	private void Init()
	{
		this.cardDetailDataView.Init( userCardData, OnTapDataView );

		// Every Init resets to the skill tab, including the refresh after a level-up.
		SetActiveDescription( true );
	}

    private void OnTapDataView( BaseDataView baseDataView )
    {
        CardDetailDataView view = baseDataView as CardDetailDataView;

        // Hides the scene header while the data view is expanded and shows it again when the view
        // collapses.
        AppMgrs.scene.headerCtrl.SetHeaderActive( !view.isExpand );
    }

	private void CardLevelUpResultAccess( long cardUniqueId, int levelUpCost, int levelUpCount )
	{
		// Request parameters are the base card id, the gold cost and the number of levels gained.
		var notSendInfo = new Dictionary<object, object>()
		{
			{ "base_card_unique_id", cardUniqueId},
			{ "lvup_cost", levelUpCost},
			{ "lvup_count", levelUpCount},
		};

		ApiAccess access = new ApiAccess( "card/levelup/result/index", notSendInfo, CardLevelUpResultAccessSuccess );
		// Registers the user card, deck and room deck tables with this request.
		access.SetUserTableData( "user_card" );
		access.SetUserTableData( "user_deck" );
		access.SetUserTableData( "user_room_deck" );

		AppMgrs.access.AccessSet( access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}

	private void CardLevelUpResultAccessSuccess( ServerAccess access, AppData result )
	{
		// Re-reads the card from the cache after the response, so both the refreshed view and the
		// result modal use the leveled card.
		userCardData = Cache.user.card[userCardData.cardUniqueId];

		Init();

		// The result modal gets the before values captured in CardLevelUpResult together with the
		// updated card, so it can show before and after.
		var displayOption = new CardLevelupResultModalDisplayOption(
			"Prefabs/Modal/Card/CardLevelUpResultModal",
			beforeLv,
			red,
			blue,
			yellow,
			userCardData );
					
		AppMgrs.scene.ShowModal(displayOption);

		AppAnalysis.ViewPanel( "CARD_LEVEL_UPED" );
	}

	private void OnLevelUpModalButton()
	{
		var option = new CardLevelUpModalDisplayOption(
			"Prefabs/Modal/Card/CardLevelUpModal",
			userCardData,
			CardLevelUpResult
		);

		option.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
		{
			{ BTN_TYPE.CANCEL, new ModalBtnOption( "", SE_ID.CANCEL, ( ModalDisplayOption opt ) => { opt.HideModal(); }, true ) },
		};

		AppMgrs.scene.ShowModal( option );
	}

	private void CardLevelUpResult( UserCardData userCardData, int beforeLv, int levelUpGold, int levelUpLevelCount )
	{
		// The card passed by the modal supplies the attribute values, while the request uses this
		// panel's card id; these fields must be set before the request is sent.
		this.beforeLv = beforeLv;
		
		//更新前情報
		red = userCardData.GetAttributeValue(COMMON.ATTRIBUTE.SWEET);
		blue = userCardData.GetAttributeValue(COMMON.ATTRIBUTE.BITTER);
		yellow = userCardData.GetAttributeValue(COMMON.ATTRIBUTE.FRESH);
	
		CardLevelUpResultAccess( this.userCardData.cardUniqueId, levelUpGold, levelUpLevelCount );
	}

	private void CardLevelUp( int levelUpGold, int levelUpLevelCount )
	{
		CardLevelUpResultAccess( userCardData.cardUniqueId, levelUpGold, levelUpLevelCount );
	}

	private void OnGrowthPanelButton()
	{
		//行ってらっしゃい
		if ( IsProcess(true,true,true)) { return; }

		AppMgrs.scene.Next( new CocktailRoadTopPanelDisplayOption( userCardData ) );
	}
	private void OnSkillTabButton()
	{
		SetActiveDescription( true );
	}

	private void OntFlavorTabButton()
	{
		SetActiveDescription( false );
	}

	private void SetActiveDescription( bool isSkill )
	{
		// Tab index 0 is skill and 1 is flavor; the matching content object is shown and the other
		// is hidden.
		this.tabChange.ChangeTab(isSkill ? 0 : 1);

		UtilComponent.SetActive( this.objSkillContentOn, isSkill );
		UtilComponent.SetActive( this.objFlavorContentOn, !isSkill );
		
	}
	#endregion//Private
}
