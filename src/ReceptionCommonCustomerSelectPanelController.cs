/*
 * Lets the player pick a common customer by difficulty tab and confirm them for play.
 * ViewActionPrep asks the server for the customer list. AccessSuccess sorts the entries into easy,
 * normal and hard lists and queues their thumbnails, and only then hands control back to the base
 * preparation step. ViewActionInstantiate builds one view per customer and opens the easy tab. The
 * buttons and views share two fields: selectedDifficulty decides which list is visible, and
 * selectedCustomerDataView drives the info labels and what OnConfirm passes on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionCommonCustomerSelectPanelController : PanelController
{
    [Header("画面内上部難易度ボタン")]
    [SerializeField] private ButtonComponent easyButton = null;
    [SerializeField] private ButtonComponent normalButton = null;
    [SerializeField] private ButtonComponent hardButton = null;

    [SerializeField] private SpriteAtlasUV sprEasyButton = null;
    [SerializeField] private SpriteAtlasUV sprNormalButton = null;
    [SerializeField] private SpriteAtlasUV sprHardButton = null;

    [SerializeField] private Text txtButtonEasy = null;
    [SerializeField] private Text txtButtonNormal = null;
    [SerializeField] private Text txtButtonHard = null;

    [SerializeField] private SpriteAtlasUV sprTitleBg = null;


    [Header("画面内中央部難易度別お客さんの親オブジェクト")]
    [SerializeField] private Transform trParentEasy = null;
    [SerializeField] private Transform trParentNormal = null;
    [SerializeField] private Transform trParentHard = null;

    [Header("画面内下部お客さんの情報")]
    [SerializeField] private SpriteAtlasUV sprCustomerAttributeIcon = null;
    [SerializeField] private Text txtCustomerName = null;
    [SerializeField] private Text txtStamina = null;
    [SerializeField] private Text txtRecommendValue = null;

    [SerializeField] private ButtonComponent confirmButton = null;


    
    /// <summary>
    /// The highlighted customer. It stays null until the first tab switch, which selects the first
    /// view of that tab.
    /// </summary>
    private ReceptionCustomerDataView selectedCustomerDataView = null;
    /// <summary>
    /// ViewActionInstantiate resets this to NORMAL before calling OnEasyButton. That keeps the
    /// already-selected guard in OnEasyButton from returning early.
    /// </summary>
    private DEFINE_APP.RECEPTION.DIFFICULTY selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;

    /// <summary>
    /// Parsed server entries for each difficulty, filled in AccessSuccess. Index i of each list
    /// matches index i of the view list under the same key in customerDataViewDict.
    /// </summary>
    private Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>> customerDict = null;
    private Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>> customerDataViewDict = null;

    /// <summary>
    /// Binds each button to its handler once. The difficulty and confirm handlers read
    /// customerDataViewDict or the selection, so they depend on ViewActionInstantiate having run
    /// before any click.
    /// </summary>
    public override void Awake()
    {
		base.Awake();
        this.easyButton.BtnInit(this.OnEasyButton, ButtonComponent.Trigger.OnClick);
        this.normalButton.BtnInit(this.OnNormalButton, ButtonComponent.Trigger.OnClick);
        this.hardButton.BtnInit(this.OnHardButton, ButtonComponent.Trigger.OnClick);
        this.confirmButton.BtnInit(this.OnConfirm, ButtonComponent.Trigger.OnClick);
    }

	protected override void ViewActionPrep()
	{
        // The base ViewActionPrep is not called here. AccessSuccess calls it after the response is
        // parsed, so preparation waits for the server data.
        ApiAccess apiAccess = new ApiAccess("battle/list/index", new Dictionary<object, object>(), this.AccessSuccess);
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    private void AccessSuccess(ServerAccess serverAccess, AppData data)
    {
        // A fresh dictionary is built on every response, so a repeated load never appends to older
        // lists.
        this.customerDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>>();
        this.customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerData>());
        this.customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerData>());
        this.customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerData>());

        // Expects action.customer_list to hold easy, normal and hard arrays. Each element becomes
        // one ReceptionCustomerData tagged as a COMMON customer.
        AppData customerListData = data["action"]["customer_list"];
        AppData easyCustomerListData = customerListData["easy"];
        AppData normalCustomerListData = customerListData["normal"];
        AppData hardCustomerListData = customerListData["hard"];

        foreach (AppData value in easyCustomerListData)
        {
            ReceptionCustomerData selectedData = new ReceptionCustomerData(value, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(selectedData);
        }

        foreach (AppData value in normalCustomerListData)
        {
            ReceptionCustomerData selectedData = new ReceptionCustomerData(value, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(selectedData);
        }

        foreach (AppData value in hardCustomerListData)
        {
            ReceptionCustomerData selectedData = new ReceptionCustomerData(value, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(selectedData);
        }

        foreach (KeyValuePair<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>> pair in this.customerDict)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                // The thumbnail name is built from the customer id and the attribute id through
                // the thumbnail name format, then registered with preDownLoad.
                string imageName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_THUMBNAIL], pair.Value[i].mstCustomer.customerId, pair.Value[i].attributeId);
                this.preDownLoad.AddImage(imageName);
            }
        }

        // Kept after the loops so that every thumbnail is registered before the base preparation
        // step runs.
        base.ViewActionPrep();
    }

    protected override void ViewActionInstantiate()
    {
        // Removes views left from any earlier instantiation, so each parent holds only the views
        // created below.
        UtilComponent.DestroyChildren(this.trParentEasy);
        UtilComponent.DestroyChildren(this.trParentNormal);
        UtilComponent.DestroyChildren(this.trParentHard);

        //生成
        this.customerDataViewDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>>();
        this.customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerDataView>());
        this.customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerDataView>());
        this.customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerDataView>());

        for (int i = 0; i < this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Count; i++)
        {
            // Each view goes under its difficulty's parent and gets OnSelectCustomer as its click
            // callback. Views are added in customerDict order, so indexes stay aligned.
            ReceptionCustomerDataView prefab = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", this.trParentEasy);
            prefab.Init(this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i], this.OnSelectCustomer);
            prefab.Show();
            this.customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(prefab);
        }

        for (int i = 0; i < this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Count; i++)
        {
            ReceptionCustomerDataView prefab = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", this.trParentNormal);
            prefab.Init(this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i], this.OnSelectCustomer);
            prefab.Show();
            this.customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(prefab);
        }
        
        for (int i = 0; i < this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Count; i++)
        {
            ReceptionCustomerDataView prefab = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", this.trParentHard);
            prefab.Init(this.customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i], this.OnSelectCustomer);
            prefab.Show();
            this.customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(prefab);
        }

        // Setting NORMAL first lets OnEasyButton pass its guard. The easy tab is then really
        // activated, its first customer is selected and the title background is set.
        this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
        this.OnEasyButton();
        base.ViewActionInstantiate();
    }

	private void InitBonus()
    {

    }

    private void SetBonusSprite(int bonusType)
    {
    }
    
    /// <summary>
    /// Ignores a tap on the tab that is already shown. Otherwise it switches the lists and buttons
    /// and then updates the title background. The normal and hard handlers follow the same steps.
    /// </summary>
    private void OnEasyButton()
    {
        if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY) == true)
        {
            return;
        }
        this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.EASY;
        this.SwitchDifficulty();
        this.SetTitleBgImage();
    }

    private void OnNormalButton()
    {
        if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL) == true)
        {
            return;
        }
        this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
        this.SwitchDifficulty();
        this.SetTitleBgImage();
    }

    private void OnHardButton()
    {
        if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD) == true)
        {
            return;
        }
        this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.HARD;
        this.SwitchDifficulty();
        this.SetTitleBgImage();
    }

    /// <summary>
    /// Hides every tab, shows the selected one, then auto-selects that tab's first customer. The
    /// lookup at index 0 needs the selected difficulty to have at least one customer. An empty list
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private void SwitchDifficulty()
    {
        this.UnActivateParents();
        this.ActivateParentSelectedDifficulty();
        this.OnSelectCustomer(this.customerDataViewDict[this.selectedDifficulty][0]);
        this.SetText();
    }

    private void UnActivateParents()
    {
        // Grays all three buttons and hides all three parents. ActivateParentSelectedDifficulty
        // then only has to restore the selected one.
        string grayName = "button_difficulty_gray";

        UtilComponent.SetActive(this.trParentEasy, false);
        UtilComponent.SetActive(this.trParentNormal, false);
        UtilComponent.SetActive(this.trParentHard, false);
        UtilComponent.SetSpriteAtlasUV(this.sprEasyButton, grayName);
        UtilComponent.SetSpriteAtlasUV(this.sprNormalButton, grayName);
        UtilComponent.SetSpriteAtlasUV(this.sprHardButton, grayName);
    }

    private void ActivateParentSelectedDifficulty()
    {
        string[] difficulty = new string[] { "easy", "normal", "hard" };

       // Subtracting one maps the enum onto the array, which requires EASY, NORMAL and HARD to be
       // 1, 2 and 3. For example, NORMAL (2) gives index 1 and the name button_difficulty_normal.
       string buttonName = string.Format("button_difficulty_{0}", difficulty[(int)this.selectedDifficulty - 1]);

        if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY) == true)
        {
            UtilComponent.SetActive(this.trParentEasy, true);
            UtilComponent.SetSpriteAtlasUV(this.sprEasyButton, buttonName);
        }
        else if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL) == true)
        {
            UtilComponent.SetActive(this.trParentNormal, true);
            UtilComponent.SetSpriteAtlasUV(this.sprNormalButton, buttonName);
        }
        else if (this.selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD) == true)
        {
            UtilComponent.SetActive(this.trParentHard, true);
            UtilComponent.SetSpriteAtlasUV(this.sprHardButton, buttonName);
        }
    }

    /// <summary>
    /// Clears the selected state only on the views of the current difficulty. Views of the other
    /// tabs sit under hidden parents.
    /// </summary>
    private void UnSelectedCustomer()
    {
        for (int i = 0; i < this.customerDataViewDict[this.selectedDifficulty].Count; i++)
        {
            this.customerDataViewDict[this.selectedDifficulty][i].SetStatusUnSelected();
        }
    }

    /// <summary>
    /// Called by a view's click callback and by SwitchDifficulty. It unselects the current tab's
    /// views first, so only the passed view is left marked as selected, then refreshes the info
    /// labels.
    /// </summary>
    private void OnSelectCustomer(ReceptionCustomerDataView dataView)
    {
        this.UnSelectedCustomer();
        this.selectedCustomerDataView = dataView;
        this.selectedCustomerDataView.SetStatusSelected();
        this.SetText();
        for (int i = 0; i < this.customerDataViewDict[this.selectedDifficulty].Count; i++)
        {
            if(this.customerDataViewDict[this.selectedDifficulty][i].Equals(dataView) == true)
            {
                this.customerDataViewDict[this.selectedDifficulty][i] = dataView;
            }
        }
    }

    /// <summary>
    /// Fills the name, attribute icon, stamina cost and recommended value from the selected view's
    /// customer. With no selection, only the stamina and recommended value labels are blanked.
    /// </summary>
    private void SetText()
    {
        if(this.selectedCustomerDataView == null)
        {
            UtilComponent.SetLabel(this.txtStamina, string.Empty);
            UtilComponent.SetLabel(this.txtRecommendValue, string.Empty);
            return;
        }
        
        UtilComponent.SetLabel(this.txtCustomerName, this.selectedCustomerDataView.customer.mstCustomer.name);
        // Casts the attribute id to int and puts it into the common attribute icon format to pick
        // the sprite name.
        string spriteName = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ATTRIBUTE_ICON, (int)this.selectedCustomerDataView.customer.attributeId);
        UtilComponent.SetSpriteAtlasUV(this.sprCustomerAttributeIcon, spriteName);

        UtilComponent.SetLabel(this.txtStamina, this.selectedCustomerDataView.customer.needStamina, false);
        // The format #,0 adds group separators and shows no decimals. For example, 1234567 appears
        // as 1,234,567 in a culture that uses commas.
        UtilComponent.SetLabel(this.txtRecommendValue, string.Format("{0:#,0}", this.selectedCustomerDataView.customer.recommendValue));
    }

    /// <summary>
    /// Does nothing when nothing is selected. If the cached user stamina is below the customer's
    /// cost, it opens the recovery-type modal instead; for example, stamina 4 against a cost of 5
    /// opens the modal. Otherwise it passes the customer to the display option's callback, if one
    /// was set.
    /// </summary>
    private void OnConfirm()
    {        
        if (this.selectedCustomerDataView == null)
        {
            return;
        }

        if (Cache.user.param.stamina < this.selectedCustomerDataView.customer.needStamina)
        {
            SelectRecoveryTypeModalDisplayOption modalOption = new SelectRecoveryTypeModalDisplayOption(true);
            AppMgrs.scene.ShowModal(modalOption);
            return;
        }

        ReceptionCommonCustomerSelectPanelDisplayOption option = this.GetOption<ReceptionCommonCustomerSelectPanelDisplayOption>();
        if (option.callbackSelectedCustomer != null)
        {
            option.callbackSelectedCustomer(this.selectedCustomerDataView.customer);
        }
    }

    private void SetTitleBgImage()
    {
        // Builds the name from the lowercased enum name, so HARD gives base_difficulty_hard. The
        // name is assigned to spriteName directly.
        string spriteNameBase = "base_difficulty_";
        spriteNameBase = string.Format("{0}{1}", spriteNameBase, this.selectedDifficulty.ToString().ToLower());
        this.sprTitleBg.spriteName = spriteNameBase;
    }

    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        // Handles tutorial mask steps by target. The first two steps freeze the layout around a
        // control, copy it onto the mask with TutorialCopyButton, and wire the copy to advance the
        // tutorial.
        switch (tutorialAction.command)
        {
            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "select_reception_difficulty":
                        //目標難易度ボタンの処理を止める
                        this.SetDisableLayout(this.easyButton.gameObject);
                        //目標難易度ボタンのマスク上にコンポーネント追加
                        ButtonComponent tutorialEasyButton = AppMgrs.tutorial.TutorialCopyButton(this.easyButton.transform);
                        // The copy's click only calls NextAction. OnEasyButton is not bound to it.
                        tutorialEasyButton.BtnInit(()=> { AppMgrs.tutorial.NextAction(); }, ButtonComponent.Trigger.OnClick);
                        AppMgrs.tutorial.AddMaskObject(tutorialEasyButton.transform, true);
                        break;
                    // Masks selectedCustomerDataView. After instantiation this is the first easy
                    // customer, because the easy tab is opened and its first view is selected.
                    case "select_reception_customer":
                        //他のマスクを元に戻す
                        AppMgrs.tutorial.ReturnMaskAll();
                        //難易度ボタンをアクティブに
                        UtilComponent.SetActive(this.easyButton, true);
                        //カスタマーの親のレイアウトグループを無効化
                        this.SetDisableLayout(this.trParentEasy.gameObject);
                        //お客様データビューのマスク上にコンポーネント追加
                        ButtonComponent tutorialCustomer = AppMgrs.tutorial.TutorialCopyButton(this.selectedCustomerDataView.transform);
                        tutorialCustomer.BtnInit(() => { AppMgrs.tutorial.NextAction(); }, ButtonComponent.Trigger.OnClick);
                        AppMgrs.tutorial.AddMaskObject(tutorialCustomer.transform, true);
                        break;
                    // Masks the actual confirm button, not a copy, so no extra tutorial callback
                    // is bound in this step.
                    case "select_reception_done":
                        //他のマスクを元に戻す
                        AppMgrs.tutorial.ReturnMaskAll();
                        //お客様データビューをアクティブに
                        UtilComponent.SetActive(this.selectedCustomerDataView, true);

                        //お客様決定ボタンのマスクを何もしないで消す
                        AppMgrs.tutorial.AddMaskObject(this.confirmButton.transform, true);
                        break;
                }
                break;
        }
    }
    
    /// <summary>
    /// GetComponentInParent checks the target itself and then its ancestors. The nearest
    /// LayoutGroup and ContentSizeFitter are disabled, so they stop repositioning or resizing the
    /// children from then on.
    /// </summary>
    private void SetDisableLayout(GameObject target)
    {
		LayoutGroup layout = target.GetComponentInParent<LayoutGroup>();
		if (layout != null) 
		{
			layout.enabled = false;
		}

		ContentSizeFitter contentSizeFitter = target.GetComponentInParent<ContentSizeFitter>();
		if (contentSizeFitter != null) 
		{
			contentSizeFitter.enabled = false;
		}
    }
}
