/*
 * Top panel of the card menu. It wires four buttons to scene transitions, loads a shared character
 * panel the first time the view is instantiated, refreshes two new-item badges on each
 * instantiation, and handles one tutorial masking request for the deck button.
 */
using UnityEngine;
using DG.Tweening;

public class CardTopPanelController : PanelController {

    [SerializeField]
    private ButtonComponent btnDeckList;

    [SerializeField]
	private ButtonComponent btnCharaList;

    [SerializeField]
	private ButtonComponent btnCardList;

	[SerializeField]
	private ButtonComponent btnCardGallery;

	//  装飾品
	private CharaPanelComponent charaPanel;

	[SerializeField]
	private Transform pearentButtons;

	[SerializeField]
	private GameObject objCharaNewBadge;

	[SerializeField]
	private GameObject objCardNewBadge;

	public override void Start()
	{
		// The click handlers are registered before base.Start runs.
		this.btnDeckList.BtnInit(this.OnDeckListButton, ButtonComponent.Trigger.OnClick);
        
		this.btnCharaList.BtnInit(this.OnCharaListButton , ButtonComponent.Trigger.OnClick );
        
		this.btnCardList.BtnInit( this.OnCardListButton , ButtonComponent.Trigger.OnClick );
		
		this.btnCardGallery.BtnInit(this.OnCardGalleryButton, ButtonComponent.Trigger.OnClick);

		base.Start();
	}

	protected override void ViewActionInstantiate()
	{
		// The panel is loaded only once. InitGrandPa receives this panel's display option.
		if( charaPanel == null )
		{
			charaPanel = PrefabBehaviour.Load<CharaPanelComponent>( "Prefabs/Parts/Common/GrandpaPanelComponent", transform );
			charaPanel.InitGrandPa(this.panelDispOpt);

			// The button parent is moved to the last sibling so that it draws over the character
			// panel just added under the same transform.
			pearentButtons.transform.SetAsLastSibling();
		}

        // Each badge is checked on every instantiation, and is skipped when its object is not
        // assigned in the inspector.
        if (this.objCardNewBadge != null)
        {
			bool isNew = AppMgrs.badge.IsBadgeCard( -1 );
	        UtilComponent.SetActive(this.objCardNewBadge, isNew);

        }
        if (this.objCharaNewBadge != null)
        {
			bool isNew = AppMgrs.badge.IsBadgeChara( -1 );
	        UtilComponent.SetActive(this.objCharaNewBadge, isNew);
        }
        base.ViewActionInstantiate ();
    }

	
	protected override void ViewActionWillAppear()
	{
	    base.ViewActionWillAppear ();
	}

	protected override void ViewActionWillDisappear()
    {
		base.ViewActionWillDisappear ();
	}

	private void OnDeckListButton()
    {
		// The deck list opens with the ROOM_DECK type and 1.
		AppMgrs.scene.Next( new DeckListPanelDisplayOption( DEFINE_APP.CARD.DECK_TYPE.ROOM_DECK , 1 ) );
	}

    private void OnCharaListButton()
    {
        AppMgrs.scene.Next ( new CharaListPanelDisplayOption() );
	}

	private void OnCardListButton()
	{
		AppMgrs.scene.Next( new CardListPanelDisplayOption( CardListPanelDisplayOption.ENTRY_TYPE.TOP ) );


    }

	private void OnCardGalleryButton()
	{
		AppMgrs.scene.Next( new CardGalleryPanelDisplayOption() );
	}
    /// <summary>
    /// Only the "mask" command with target "deck_menu" does anything here, and it masks the deck
    /// list button. Every command is still passed on to the base class afterwards.
    /// </summary>
    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch (tutorialAction.command)
        {
            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "deck_menu":
                        {
                            AppMgrs.tutorial.AddMaskObject(btnDeckList.gameObject.transform, true);
                            break;
                        }
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        base.CallTutorialAction(tutorialAction);
    }
}
