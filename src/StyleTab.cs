/*
 * Opens a card detail modal and offers a move to the card growth panel. The display option has
 * four constructors: a master card, a user card, a user card id only, or another user's card with
 * explicit level and sweet, bitter and fresh values. The controller reads the option in
 * ViewActionInstantiate and picks a one- or two-button layout. It then feeds the card view from
 * whichever source was set.
 */
using UnityEngine;
using UnityEngine.UI;


public class CardDetailModalDisplayOption : ModalDisplayOption {

    public CardDetailModalDisplayOption(string prefabPath, MstCardData mstCardData, bool isMoveGrow = true) : base(prefabPath)
    {
        this.mstCardData = mstCardData;
        this.isUserCardDetail = false;
		this.isOtherUserCardDetail = false;
		this.isMoveCardGrow = isMoveGrow;
    }

    public CardDetailModalDisplayOption(string prefabPath, UserCardData userCardData, bool isLeader = false, bool isMoveGrow = true) : base(prefabPath)
    {
        this.userCardData = userCardData;
		this.mstCardData = userCardData.mstCardData;
        this.isLeader = isLeader;
        this.isUserCardDetail = true;
		this.isOtherUserCardDetail = false;
		this.isMoveCardGrow = isMoveGrow;
    }

    /// <summary>
    /// This constructor sets neither userCardData nor mstCardData, so Init reaches its last branch
    /// and returns before initialising the card view.
    /// </summary>
    public CardDetailModalDisplayOption(string prefabPath, int userCardUniqueId, bool isLeader = false, bool isMoveGrow = true) : base(prefabPath)
    {
        this.userCardUniqueId = userCardUniqueId;
        this.isLeader = isLeader;
        this.isUserCardDetail = true;
		this.isMoveCardGrow = isMoveGrow;
    }

    public CardDetailModalDisplayOption(string prefabPath, MstCardData mstCardData, int cardLevel, int sweetValue, int bitterValue, int freshValue, bool isLeader = false, bool isMoveGrow = true) : base(prefabPath)
    {
        this.mstCardData = mstCardData;
        this.isLeader = isLeader;
        this.isUserCardDetail = false;
		this.cardLevel = cardLevel;
		this.sweetValue = sweetValue;
		this.bitterValue = bitterValue;
		this.freshValue = freshValue;
		this.isOtherUserCardDetail = true;
		this.isMoveCardGrow = isMoveGrow;
	}

    public bool isUserCardDetail { get; private set; }
    public int userCardUniqueId { get; private set; }
    public UserCardData userCardData { get; private set; }
    public MstCardData mstCardData { get; private set; }
    public bool isOtherUserCardDetail { get; private set; }
    public int cardLevel { get; private set; }
    public int sweetValue { get; private set; }
    public int bitterValue { get; private set; }
    public int freshValue { get; private set; }
	public bool isMoveCardGrow { get; private set; }
	public bool isLeader { get; private set; }
}

public class CardDetailModalController : ModalController {
    [SerializeField]
    private CardDataView cardDataView;

	[SerializeField]
	public ButtonComponent btnGrow;

	[SerializeField]
	public GameObject objOneBtn;

	[SerializeField]
	public GameObject objTwoBtn;

	private CardDetailModalDisplayOption dispOpt;

	protected override void ViewActionInstantiate() {
		dispOpt = GetOption<CardDetailModalDisplayOption> ();
		Init();

		base.ViewActionInstantiate();
	}
	    
	void Init()
    {
		// The two-button layout with the grow button appears only when growth is allowed and the
		// card is not another user's.
		bool isMoveGrow = dispOpt.isMoveCardGrow && !dispOpt.isOtherUserCardDetail;
		UtilComponent.SetActive(objOneBtn, !isMoveGrow);
		UtilComponent.SetActive(objTwoBtn, isMoveGrow);

		// btnGrow is optional; without it only the layout objects switch.
		if(btnGrow != null) btnGrow.BtnInit(OnMoveCardGrow, ButtonComponent.Trigger.OnClick);

        // Sources are tried in order: another user's explicit values, then the user card if
        // present, then the master card at level 1 with its starting red, blue and yellow values.
        if (dispOpt.isOtherUserCardDetail)
        {
            cardDataView.Init(
                dispOpt.mstCardData,
                dispOpt.cardLevel,
                dispOpt.sweetValue,
                dispOpt.bitterValue,
                dispOpt.freshValue,
                null);
        }
        else if (dispOpt.isUserCardDetail && dispOpt.userCardData != null)
        {
            cardDataView.Init(dispOpt.userCardData, null);
        }
        else
        {
            if (dispOpt.mstCardData == null)
                return;

            cardDataView.Init(dispOpt.mstCardData, 1, dispOpt.mstCardData.startAttributeValueRed, dispOpt.mstCardData.startAttributeValueBlue, dispOpt.mstCardData.startAttributeValueYellow, null);
        }
    }

	private void OnMoveCardGrow() {

		// The user card is taken from the view, not the option, so it is whatever cardDataView
		// holds after Init.
		CardDataView cdv = cardDataView;
		UserCardData userCardData = cdv.userCardData;

		// For another user's card nothing happens and the modal stays open.
		if (!dispOpt.isOtherUserCardDetail) {
			AppMgrs.scene.Next(new CardDetailPanelDisplayOption(userCardData));
			HideModal();
		} 
	}
}
