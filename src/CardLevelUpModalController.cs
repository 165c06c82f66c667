/*
 * Lets the player choose how many levels to raise a card before confirming. The display option
 * carries the card, a result callback, a running gold cost and a level count. The controller reads
 * the option in ViewActionInstantiate. Each up or down press changes the option, then SetDisplay
 * and SetDynamicData redraw from it. Confirming passes the card, its starting level, the gold and
 * the level count to the callback and closes the modal. Start reads userCardData, which only
 * ViewActionInstantiate sets, so that must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardLevelUpModalDisplayOption : ModalDisplayOption {
	public CardLevelUpModalDisplayOption(string prefabPath, UserCardData userCardData, System.Action<UserCardData, int, int, int> callbackCardLvUpResult, int levelUpGold = 0, int levelUpLevelCount = 0) : base(prefabPath) {
		this.userCardData           = userCardData;
		this.callbackCardLvUpResult = callbackCardLvUpResult;

		this.levelUpGold            = levelUpGold;
		this.levelUpLevelCount      = levelUpLevelCount;
	}

	public UserCardData userCardData { get; private set; }
	public System.Action<int, int> callbackCardLvUp { get; private set; }
	public System.Action<UserCardData, int, int, int> callbackCardLvUpResult { get; private set; }

	public int levelUpGold { get; private set; }

	/// <summary>
	/// アップさせるレベルの数
	/// </summary>
	/// <value>The level up level count.</value>
	public int levelUpLevelCount { get; private set; }

	/// <summary>
	/// Gold is replaced by the value passed while the count is added to, so callers pass the full
	/// cost for the new target and a step of +1 or -1; e.g. count 2 with SetLevelUps(g, -1) leaves
	/// count 1 and gold g.
	/// </summary>
	public void SetLevelUps(int levelUpGold, int levelUpCount) {
		this.levelUpGold            = levelUpGold;
		this.levelUpLevelCount      += levelUpCount;
	}
}

public class CardLevelUpModalController : ModalController {
	[SerializeField] ButtonComponent btnLevelUpEntry;
	[SerializeField] ButtonComponent btnLevelDown;
	[SerializeField] ButtonComponent btnLevelUp;

	[SerializeField] LongPressContents pressLevelDown;
	[SerializeField] LongPressContents pressLevelUp;

	[SerializeField] GameImageView gameImageView;
	[SerializeField] Text txtCurrentLv;
	[SerializeField] Text txtPostLv;

	[SerializeField] Text txtConsumeGold;
	[SerializeField] Text txtPossessGold;
	[SerializeField] GameObject objLackMoneyNotation;
	[SerializeField] GameObject objLevelUpEntryBtnShadow;

	private CardLevelUpModalDisplayOption displayOption;
	private UserCardData userCardData;
	int beforeLv;//レベルがアップする前のレベル

    string FORMAT_CURRENT_CARD_LEVEL = "LV.{0}/{1}";
    string FORMAT_POST_CARD_LEVEL    = "LV.{0}";

	#region Components
	/// <summary>
	/// Target level after the planned raise, e.g. card level 5 with a count of 3 gives 8.
	/// </summary>
	private int lvAfterLevelUp {
		get {
			return userCardData.level + displayOption.levelUpLevelCount;
		}
	}

	private bool isEnoughMoney {
		get {
			return Cache.user.param.money >= displayOption.levelUpGold;
		}
	}
	#endregion Components

	public override void Start() {
		btnLevelUp.BtnInit(OnLevelUpButton);
		btnLevelDown.BtnInit(OnLevelDownButton);
		pressLevelUp.Init(OnLevelUpButton);
		pressLevelDown.Init(OnLevelDownButton);

		btnLevelUpEntry.BtnInit(ShowLevelUpResultModal);

		// Captured here so the callback receives the level the card had when the modal opened.
		beforeLv = userCardData.level;

		base.Start ();
	}

	protected override void ViewActionInstantiate() {
		displayOption = GetOption<CardLevelUpModalDisplayOption>();
		userCardData  = displayOption.userCardData;

		//userCardImage
		gameImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_L, userCardData.mstCardData.cardId, userCardData.illustType);

		SetDisplay();
		SetStaticData();
		SetDynamicData();
		
		base.ViewActionInstantiate();
	}

	void SetStaticData() {
		UtilComponent.SetLabel(txtCurrentLv, string.Format(FORMAT_CURRENT_CARD_LEVEL, userCardData.level, userCardData.maxLevel));
		UtilComponent.SetLabel(txtPossessGold, Cache.user.param.money);
	}

	void SetDynamicData() {
		UtilComponent.SetLabel(txtPostLv, string.Format(FORMAT_POST_CARD_LEVEL, lvAfterLevelUp));
		UtilComponent.SetLabel(txtConsumeGold, displayOption.levelUpGold);
	}


	private void SetDisplay() {
		UtilComponent.SetActive(objLackMoneyNotation, !isEnoughMoney);

		Color goldColor = isEnoughMoney ? DEFINE_APP.COLOR.textBlack : DEFINE_APP.COLOR.emphasisRed;
		UtilComponent.SetLabelColor(txtConsumeGold, goldColor);

		// Lowering is allowed only while at least one level is planned.
		bool isEnabledBtnLevelDown = userCardData.level < this.lvAfterLevelUp;
		pressLevelDown.enabled = isEnabledBtnLevelDown;
		btnLevelDown.SetEnabled(isEnabledBtnLevelDown);

		// Raising needs room below maxLevel and enough gold for the current cost.
		bool isEnabledBtnLevelUp = (this.lvAfterLevelUp < userCardData.maxLevel) && isEnoughMoney;
		pressLevelUp.enabled = isEnabledBtnLevelUp;
		btnLevelUp.SetEnabled(isEnabledBtnLevelUp);
		
		btnLevelUpEntry.SetEnabled(isEnoughMoney && this.lvAfterLevelUp > userCardData.level);
	}

	private void OnLevelDownButton() {
		// The guard repeats the SetDisplay rules, so a call made while the button should be
		// disabled changes nothing.
		if (userCardData.level >= lvAfterLevelUp || lvAfterLevelUp <= 1) return; //アップ後のレベルが現在のレベル以下の場合はレベルダウンしない

		int newLevel = lvAfterLevelUp - 1;
		// Cost is recomputed for the new target rather than adjusted; e.g. level 5 planned to 7,
		// one step down gives newLevel 6, gold NeedExp(6) and count 1.
		int levelUpGold = userCardData.NeedExp(newLevel);
		displayOption.SetLevelUps(levelUpGold, -1);

		// SetDisplay must follow SetLevelUps because its enable states and the gold colour read
		// the updated option.
		SetDisplay();
		SetDynamicData();
	}

	private void OnLevelUpButton() {
		if (lvAfterLevelUp >= userCardData.maxLevel || !isEnoughMoney) return;//最大レベルに達しているか、所持金が足りない場合はアップしない

		int newLevel = lvAfterLevelUp + 1;
		int levelUpGold = userCardData.NeedExp(newLevel);
		displayOption.SetLevelUps(levelUpGold, 1);

		SetDisplay();
		SetDynamicData();
	}

	/// <summary>
	/// LVアップの結果モーダルを出す
	/// </summary>
	private void ShowLevelUpResultModal() {
		displayOption.callbackCardLvUpResult(userCardData, beforeLv, displayOption.levelUpGold, displayOption.levelUpLevelCount);
		HideModal();
	}
}
