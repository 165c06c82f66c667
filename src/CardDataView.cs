/*
 * Drives a card UI widget, either from master card data alone or from a user's owned card together
 * with its master data. The Init overloads chain together: the user-card overload resets the
 * limit-over images, hands the master data to the master overload, then fills in user values, and
 * the level-and-attributes overload reuses the master path before writing its own numbers. When a
 * CardDataViewContext is set, LateUpdate polls its shared display index each frame and shows one
 * of arrayDisplayObj in turn. Taps and long taps are wired once in Awake and forwarded to whatever
 * callbacks the latest Init stored.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Display index shared among card views; each view shows arrayDisplayObj[idxDisplay % length], so
/// one AddIndex call switches every view that holds this context.
/// </summary>
public class CardDataViewContext
{
	private int _idxDisplay;

	public int idxDisplay
	{
		get
		{
			return _idxDisplay;
		}
		private set
		{
			_idxDisplay = value;
		}
	}

	public void AddIndex()
	{
		idxDisplay++;
	}

	public void SetIndex(int index)
	{
		idxDisplay = index;
	}
}
public class CardDataView : BaseDataView
{
	/// <summary>
	/// The numeric values, starting at 201, are cast straight to DEFINE_APP.FILE.IMAGE_TYPE in
	/// DisplayMasterData, so they must stay equal to the matching members of that enum.
	/// </summary>
	private enum CARD_SIZE
	{
		CARD_ICON = 201,
		CARD_DECK,
		CARD_S,
		CARD_L
	}

	private enum RARITY_DISPLAY
	{
		NONE,
		TEXT,
		SPRITE
	}

	[SerializeField]
	protected GameImageView cardImageView;

	[SerializeField]
	protected ButtonComponent selectBtn;

	[SerializeField]
	protected LongTapContents longTapContents;

	[SerializeField]
	protected Text txtName;

	[SerializeField]
	protected Text txtCardLevel;

	[SerializeField]
	protected GameObject objCardLevelMax;

	[SerializeField]
	protected Text txtCardLevelLimit;

	[SerializeField]
	protected Text txtTotalValue;

	[SerializeField]
	[FormerlySerializedAs("txtSweet")]
	protected Text txtSweetValue;

	[SerializeField]
	[FormerlySerializedAs("txtBitter")]
	protected Text txtBitterValue;

	[SerializeField]
	[FormerlySerializedAs("txtFresh")]
	protected Text txtFreshValue;

	[SerializeField]
	protected Text txtBoardOpenRate;

	[SerializeField]
	protected Text txtLeaderSkillName;

	[SerializeField]
	protected Text txtLeaderSkillDescription;

	[SerializeField]
	protected Text txtTrainingSkillName;

	[SerializeField]
	protected Text txtTrainingSkillDescription;

	[SerializeField]
	protected Text txtTrainingSkillLevel;

	[SerializeField]
	protected Text txtOverLimitCount;

	[SerializeField]
	protected Text txtExperience;

	[SerializeField]
	private Text txtCardFlavor;

	[SerializeField]
	[FormerlySerializedAs("objCardSetting")]
	private GameObject[] arrayDisplayObj;

	[SerializeField]
	protected GameObject objLeaderIcon;

	[SerializeField]
	private RARITY_DISPLAY rarityDisplay;

	[SerializeField]
	protected Text txtCardRarity;

	[SerializeField]
	private Transform rarityParent;

	[SerializeField]
	private SpriteAtlasUV spriteAtlasUVRarity;

	[SerializeField]
	protected Image[] arrayLimitOverImage;

	[SerializeField]
	protected GameObject objCardBack;

	protected CardDataViewContext context;

	protected const string FORMAT_RARITY_ICON_SPRITE_NAME = "icon_{0}";

	[SerializeField]
	private CARD_SIZE cardSize = CARD_SIZE.CARD_ICON;

	[SerializeField]
	protected string FORMAT_CARD_LEVEL = "{0}";

	[SerializeField]
	protected string FORMAT_CARD_LEVEL_MAX = "{0}";

	[SerializeField]
	protected string FORMAT_PANEL_OPEN_RATE = "{0}%";

	[SerializeField]
	protected string FORMAT_CARD_LEVEL_LIMIT = "{0}";

	[SerializeField]
	protected string FORMAT_TRAINING_SKILL_LEVEL = "{0}";

	[SerializeField]
	protected string FORMAT_EXPERIENCE = "{0}";

	protected System.Action<BaseDataView> callbackOnTap;

	protected System.Action<BaseDataView> callbackOnLongTap;

	public UserCardData userCardData
	{
		get;
		protected set;
	}

	public MstCardData mstCardData
	{
		get;
		protected set;
	}

	/// <summary>
	/// Index of the display object last switched on; -1 means none yet, so the first ChangeView
	/// call always counts as a change.
	/// </summary>
	private int currentIndex = -1;

	/// <summary>
	/// The button handlers are bound once here; they read callbackOnTap and callbackOnLongTap when
	/// fired, so later Init calls can replace the callbacks without rebinding.
	/// </summary>
	public override void Awake()
	{
		if (selectBtn != null)
		{
			selectBtn.BtnInit(OnSelectButton);
		}
		if (longTapContents != null)
		{
			longTapContents.Init(OnLongTapButton);
		}
		base.Awake();
	}

	/// <summary>
	/// Shows a card at a given level and attribute values without user data; a null master returns
	/// before anything changes.
	/// </summary>
	public virtual void Init(MstCardData mstCardData, int cardLevel, int sweetValue, int bitterValue, int freshValue, System.Action<BaseDataView> callbackOnTap = null, System.Action<BaseDataView> callbackOnLongTap = null)
	{
		if (mstCardData == null)
		{
			return;
		}
		Init(mstCardData, callbackOnTap, callbackOnLongTap);
		// Both level and master max level are passed, so a FORMAT_CARD_LEVEL of "{0}/{1}" would
		// show e.g. "12/50" while the default "{0}" shows only "12".
		object[] obj = new object[2]
		{
			cardLevel.ToString(),
			this.mstCardData.maxLevel.ToString()
		};
		UtilComponent.SetLabel(txtCardLevel, string.Format(FORMAT_CARD_LEVEL, obj));
		UtilComponent.SetActive(objCardLevelMax, isActive: false);
		// The "#,0" format adds group separators and no decimals, e.g. 12345 becomes "12,345".
		UtilComponent.SetLabel(txtSweetValue, $"{sweetValue:#,0}");
		UtilComponent.SetLabel(txtBitterValue, $"{bitterValue:#,0}");
		UtilComponent.SetLabel(txtFreshValue, $"{freshValue:#,0}");
	}

	/// <summary>
	/// Clears data, callbacks and context only; labels and images keep their last content until the
	/// next Init.
	/// </summary>
	public virtual void Reset()
	{
		mstCardData = null;
		userCardData = null;
		callbackOnTap = null;
		callbackOnLongTap = null;
		context = null;
		currentIndex = -1;
	}

	/// <summary>
	/// userCardData is assigned before the master overload runs so DisplayMasterData sees it, skips
	/// the leader skill and flavor text, and takes the user's illustType. With a null user card the
	/// master data is left as it was and DisplayUserData only shows the card back.
	/// </summary>
	public virtual void Init(UserCardData userCardData, System.Action<BaseDataView> callbackOnTap = null, System.Action<BaseDataView> callbackOnLongTap = null)
	{
		this.userCardData = userCardData;
		MstCardData mstCardData = null;
		if (this.userCardData != null)
		{
			mstCardData = this.userCardData.mstCardData;
		}
		// Dims every limit-over image first; DisplayUserData then relights only as many as the
		// card's overlimit count.
		if (arrayLimitOverImage.Length > 0)
		{
			Image[] array = arrayLimitOverImage;
			foreach (Image image in array)
			{
				image.color = DEFINE_APP.COLOR.NoneColor;
			}
		}
		Init(mstCardData, callbackOnTap, callbackOnLongTap);
		DisplayUserData();
	}

	public virtual void Init(MstCardData mstCardData, System.Action<BaseDataView> callbackOnTap = null, System.Action<BaseDataView> callbackOnLongTap = null)
	{
		this.callbackOnTap = callbackOnTap;
		this.callbackOnLongTap = callbackOnLongTap;
		if (mstCardData != null)
		{
			this.mstCardData = mstCardData;
			DisplayMasterData();
			// The forced call shows the current display object straight away instead of waiting
			// for the next LateUpdate.
			if (arrayDisplayObj.Length > 0)
			{
				ChangeView(isForce: true);
			}
		}
	}

	public virtual void SetCurrentDisplayObj(int index)
	{
		if (arrayDisplayObj.Length > 0)
		{
		}
	}

	public virtual void SetContext(CardDataViewContext context)
	{
		this.context = context;
	}

	private int CalcCurrentIndex()
	{
		return context.idxDisplay % arrayDisplayObj.Length;
	}

	/// <summary>
	/// Example: idxDisplay 5 with three objects gives 5 % 3 = 2; with currentIndex -1 all objects
	/// are hidden, object 2 is shown and currentIndex becomes 2. Later calls do nothing until
	/// AddIndex makes it 6, giving 0. The modulo needs a non-empty arrayDisplayObj, which both
	/// callers check first.
	/// </summary>
	public void ChangeView(bool isForce)
	{
		if (context != null)
		{
			int num = context.idxDisplay % arrayDisplayObj.Length;
			if (isForce || num != currentIndex)
			{
				UtilComponent.SetActive(arrayDisplayObj, isActive: false);
				if (0 <= currentIndex && currentIndex < arrayDisplayObj.Length)
				{
					UtilComponent.SetActive(arrayDisplayObj[currentIndex], isActive: false);
				}
				if (0 <= num && num < arrayDisplayObj.Length)
				{
					UtilComponent.SetActive(arrayDisplayObj[num], isActive: true);
				}
				currentIndex = num;
			}
		}
	}

	public virtual void LateUpdate()
	{
		// Runs after the frame's Update calls, so an index advanced anywhere during the frame is
		// shown in that same frame.
		if (context != null && arrayDisplayObj.Length != 0)
		{
			ChangeView(isForce: false);
		}
	}

	protected virtual void DisplayUserData()
	{
		// The card back is shown only when there is no user card.
		UtilComponent.SetActive(objCardBack, userCardData == null);
		if (userCardData == null)
		{
			return;
		}
		// Max-level state is when the user level equals the master maxLevel; it swaps the level
		// texts for objCardLevelMax and shows "-" as experience.
		bool flag = userCardData.level.Equals(userCardData.mstCardData.maxLevel);
		object[] obj = new object[2]
		{
			userCardData.level.ToString(),
			userCardData.maxLevel.ToString()
		};
		if (flag && objCardLevelMax != null)
		{
			UtilComponent.SetActive(txtCardLevel, isActive: false);
			UtilComponent.SetActive(txtCardLevelLimit, isActive: false);
			UtilComponent.SetActive(objCardLevelMax, isActive: true);
		}
		else
		{
			UtilComponent.SetLabel(txtCardLevel, string.Format(FORMAT_CARD_LEVEL, obj));
			UtilComponent.SetLabel(txtCardLevelLimit, string.Format(FORMAT_CARD_LEVEL_LIMIT, obj));
			if (txtCardLevel != null)
			{
				UtilComponent.SetActive(txtCardLevel.gameObject, isActive: true);
			}
			if (txtCardLevelLimit != null)
			{
				UtilComponent.SetActive(txtCardLevelLimit.gameObject, isActive: true);
			}
			UtilComponent.SetActive(objCardLevelMax, isActive: false);
		}
		UtilComponent.SetLabel(txtCardLevelLimit, string.Format(FORMAT_CARD_LEVEL_MAX, userCardData.maxLevel.ToString()));
		UtilComponent.SetLabel(txtTotalValue, $"{userCardData.totalValue:#,0}");
		UtilComponent.SetLabel(txtSweetValue, $"{userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.SWEET):#,0}");
		UtilComponent.SetLabel(txtBitterValue, $"{userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.BITTER):#,0}");
		UtilComponent.SetLabel(txtFreshValue, $"{userCardData.GetAttributeValue(DEFINE_APP.COMMON.ATTRIBUTE.FRESH):#,0}");
		UtilComponent.SetLabel(txtBoardOpenRate, $"{userCardData.releasedPanelCount}/{userCardData.totalGrowPanelsCount}");
		UtilComponent.SetLabel(txtOverLimitCount, userCardData.overlimitCount);
		UtilComponent.SetLabel(txtTrainingSkillLevel, string.Format(FORMAT_TRAINING_SKILL_LEVEL, userCardData.actionSkillLv.ToString()));
		string arg = userCardData.leftExp.ToString();
		if (flag)
		{
			arg = "-";
		}
		UtilComponent.SetLabel(txtExperience, string.Format(FORMAT_EXPERIENCE, arg));
		if (arrayLimitOverImage.Length > 0)
		{
			int overlimitCount = userCardData.overlimitCount;
			// Lights the first overlimitCount images white, e.g. a count of 2 lights images 0 and
			// 1 and leaves the rest dimmed.
			for (int k = 0; k < overlimitCount; k++)
			{
				arrayLimitOverImage[k].color = DEFINE_APP.COLOR.white;
			}
		}
		// "-" stands in for cards without a leader skill, so stale text from an earlier card is
		// overwritten.
		string skillName = "-";
		string skillDescription = "-";
		if (userCardData.leaderCardSkill != null)
		{
			skillName = userCardData.leaderCardSkill.skillName;
			skillDescription = userCardData.leaderCardSkill.skillDescription;
		}
		UtilComponent.SetLabel(txtLeaderSkillName, skillName);
		UtilComponent.SetLabel(txtLeaderSkillDescription, skillDescription);
		UtilComponent.SetLabel(txtCardFlavor, userCardData.comment);
	}

	protected virtual void DisplayMasterData()
	{
		UtilComponent.SetActive(objCardBack, mstCardData == null);
		if (mstCardData == null)
		{
			return;
		}
		UtilComponent.SetLabel(txtName, mstCardData.name);
		// Leader skill and flavor come from the master only when no user card is set; otherwise
		// DisplayUserData writes them.
		if (userCardData == null)
		{
			if (mstCardData.leaderCardSkill != null)
			{
				UtilComponent.SetLabel(txtLeaderSkillName, mstCardData.leaderCardSkill.skillName);
				UtilComponent.SetLabel(txtLeaderSkillDescription, mstCardData.leaderCardSkill.skillDescription);
			}
			UtilComponent.SetLabel(txtCardFlavor, mstCardData.comment);
		}
		UtilComponent.SetLabel(txtTrainingSkillName, mstCardData.uniqueCardSkill.skillName);
		UtilComponent.SetLabel(txtTrainingSkillDescription, mstCardData.uniqueCardSkill.skillDescription);
		DEFINE_APP.FILE.IMAGE_TYPE type = (DEFINE_APP.FILE.IMAGE_TYPE)cardSize;
		// Without a user card, illustration type 1 is used for both the card image and the rarity
		// sprite.
		int illustType = (userCardData != null) ? userCardData.illustType : 1;
		if (cardImageView != null)
		{
			cardImageView.LoadCardImage(type, mstCardData, illustType);
		}
		SetRarityStar(mstCardData.rarityId, illustType);
	}

	/// <summary>
	/// Removes any stars left from an earlier Init so repeated calls do not pile up stars. The
	/// sprite name is built from the RARITY_STAR format with rarity and illustType.
	/// </summary>
	private void SetRarityStar(int rarity, int illustType = 1)
	{
		if (rarityParent != null)
		{
			UtilComponent.DestroyChildren(rarityParent.gameObject);
		}
		string text = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.RARITY_STAR, rarity, illustType);
		if (spriteAtlasUVRarity != null)
		{
			UtilComponent.SetSpriteAtlasUV(spriteAtlasUVRarity, text);
		}
		switch (rarityDisplay)
		{
		// TEXT mode shows the rarity number as a label plus a single star.
		case RARITY_DISPLAY.TEXT:
		{
			UtilComponent.SetLabel(txtCardRarity, mstCardData.rarityId);
			GameObject star = Object.Instantiate(Resources.Load("Prefabs/Parts/Card/RarityStar")) as GameObject;
			SpriteAtlasUV starSprite = star.GetComponent<SpriteAtlasUV>();
			UtilComponent.SetSpriteAtlasUV(starSprite, text);
			// SetParent keeps world position by default, so local scale and position are reset
			// afterwards to place the star at the parent's origin at unit size.
			star.transform.SetParent(rarityParent);
			star.transform.localScale = Vector3.one;
			star.transform.localPosition = Vector3.zero;
			break;
		}
		// SPRITE mode makes one star per rarity step, e.g. rarityId 3 makes three stars, all under
		// rarityParent; nothing is built when rarityParent is missing.
		case RARITY_DISPLAY.SPRITE:
		{
			if (!(rarityParent != null))
			{
				break;
			}
			for (int i = 0; i < mstCardData.rarityId; i++)
			{
				GameObject star = Object.Instantiate(Resources.Load("Prefabs/Parts/Card/RarityStar")) as GameObject;
				SpriteAtlasUV starSprite = star.GetComponent<SpriteAtlasUV>();
				UtilComponent.SetSpriteAtlasUV(starSprite, text);
				star.transform.SetParent(rarityParent);
				star.transform.localScale = Vector3.one;
				star.transform.localPosition = Vector3.zero;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Passes this view to the callback so one handler can serve many cards and read userCardData
	/// or mstCardData from the view that was tapped.
	/// </summary>
	protected void OnSelectButton()
	{
		if (callbackOnTap != null)
		{
			callbackOnTap(this);
		}
	}

	protected void OnLongTapButton()
	{
		if (callbackOnLongTap != null)
		{
			callbackOnLongTap(this);
		}
	}

	/// <summary>
	/// Shows or hides the leader icon only; no card data changes.
	/// </summary>
	public virtual void SetLeader(bool isActive = true)
	{
		UtilComponent.SetActive(objLeaderIcon, isActive);
	}
}
