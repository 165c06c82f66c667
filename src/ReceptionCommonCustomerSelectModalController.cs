/*
 * Shows a modal that lists common customers grouped into easy, normal and hard, lets the player
 * pick one, and passes the pick to a callback from the display option. ViewActionPrep hides the
 * object and requests battle/list/index. AccessSuccess fills customerDict from the response,
 * queues a thumbnail per customer for pre-download, fires callbackReadyModal and then continues
 * the base preparation. ViewActionInstantiate builds one row view per customer under its
 * difficulty parent, then restores the last common customer from the reception context or opens
 * the easy tab. The tab buttons, row selection, labels, colors and tutorial masks all read and
 * write selectedDifficulty and selectedCustomerDataView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通常お迎え、相棒の選択モーダルのView制御
/// </summary>
public class ReceptionCommonCustomerSelectModalController : ModalController
{
    [Header("画面内上部難易度ボタン")]
    [SerializeField]
    private ButtonComponent easyButton;
    [SerializeField]
    private ButtonComponent normalButton;
    [SerializeField]
    private ButtonComponent hardButton;
    /// <summary>
    /// UnActivateParents grays sprEasyButton, sprNormalButton and sprHardButton, and
    /// ActivateParentSelectedDifficulty then recolors only the face of the chosen tab.
    /// </summary>
    [SerializeField]
    private SpriteAtlasUV sprEasyButton;
    [SerializeField]
    private SpriteAtlasUV sprNormalButton;
    [SerializeField]
    private SpriteAtlasUV sprHardButton;
    [SerializeField]
    private SpriteAtlasUV sprTitleBg;

    [Header("画面内中央部難易度別お客さんの親オブジェクト")]
    [SerializeField]
    private Transform trParentEasy;
    [SerializeField]
    private Transform trParentNormal;
    [SerializeField]
    private Transform trParentHard;

    [Header("画面内下部お客さんの情報")]
    [SerializeField]
    private SpriteAtlasUV sprCustomerAttributeIcon;
    [SerializeField]
    private Text txtCustomerName;
    [SerializeField]
    private Text txtStamina;
    [SerializeField]
    private Text txtRecommendValue;
    [SerializeField]
    private ButtonComponent confirmButton;

    [Header("選択された難易度によって表示を切り替えるもの")]
    [SerializeField]
    private SpriteAtlasUV sprDiff;
    [SerializeField]
    private Image imgAttributerBg;
    /// <summary>
    /// SetCornerColor paints every image in imgCorners with one color, read from colCorners in
    /// easy, normal, hard order, so colCorners needs at least three entries.
    /// </summary>
    [SerializeField]
    private Image[] imgCorners;
    [SerializeField]
    private Color[] colCorners;

    /// <summary>
    /// Starts as NORMAL, so the first OnEasyButton call on a fresh show gets past its equality
    /// guard and draws the easy tab.
    /// </summary>
    private DEFINE_APP.RECEPTION.DIFFICULTY selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
    private ReceptionCustomerDataView selectedCustomerDataView;

    private Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>> customerDict;       //APIから取得した情報
    /// <summary>
    /// Built with the same keys and the same order as customerDict, so entry i of a list here is
    /// the view made from entry i of the matching list there.
    /// </summary>
    private Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>> customerDataViewDict; //表示用にリスト化した情報

    #region Load
    public override void Awake()
    {
        base.Awake();

        // The handlers wired here read customerDataViewDict, which only exists once
        // ViewActionInstantiate has run.
        easyButton.BtnInit(OnEasyButton, ButtonComponent.Trigger.OnClick);
        normalButton.BtnInit(OnNormalButton, ButtonComponent.Trigger.OnClick);
        hardButton.BtnInit(OnHardButton, ButtonComponent.Trigger.OnClick);
        confirmButton.BtnInit(OnConfirm, ButtonComponent.Trigger.OnClick);
    }

    protected override void ViewActionPrep()
    {
        UtilComponent.SetActive(this.gameObject, false);

        // The request is sent with no parameters, and base.ViewActionPrep is only called from
        // AccessSuccess, so the modal's preparation waits for the response.
        ApiAccess api = new ApiAccess("battle/list/index", new Dictionary<object, object>(), AccessSuccess);
        AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    private void AccessSuccess(ServerAccess serverAccess, AppData appData)
    {
        //難易度ごとのお客さんデータ作成
        customerDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerData>>();
        customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerData>());
        customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerData>());
        customerDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerData>());

        // Expects action.customer_list in the response, with easy, normal and hard entries that
        // can each be enumerated as customer records.
        AppData customerListAppData = appData["action"]["customer_list"];

        AppData easyCustomerDataListAppData = customerListAppData["easy"];
        AppData normalCustomerDataListAppData = customerListAppData["normal"];
        AppData hardCustomerDataListAppData = customerListAppData["hard"];

        foreach (AppData customerData in easyCustomerDataListAppData)
        {
            // Every customer is tagged COMMON, which ViewActionInstantiate checks before it
            // restores a previous selection.
            var b = new ReceptionCustomerData(customerData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(b);
        }
        foreach (AppData customerData in normalCustomerDataListAppData)
        {
            var b = new ReceptionCustomerData(customerData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(b);
        }
        foreach (AppData customerData in hardCustomerDataListAppData)
        {
            var b = new ReceptionCustomerData(customerData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
            customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(b);
        }

        //ダウンロードリストに追加
        foreach (var cus in customerDict)
        {
            for (int i = 0; i < cus.Value.Count; i++)
            {
                // One thumbnail key per customer, formatted from the customer id and the attribute
                // id.
                string key = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_THUMBNAIL], cus.Value[i].mstCustomer.customerId, cus.Value[i].attributeId);
                preDownLoad.AddImage(key);
            }
        }

        var option = GetOption<ReceptionCommonCustomerSelectModalDisplayOption>();
        if (option.callbackReadyModal != null)
            option.callbackReadyModal();

        // Runs last, so the download list and the ready callback are in place before the base
        // preparation continues.
        base.ViewActionPrep();
    }
    #endregion
    #region New
    protected override void ViewActionInstantiate()
    {
        var option = GetOption<ReceptionCommonCustomerSelectModalDisplayOption>();

        //親（自身含む）にLayputGroupが付いていた場合に子のラベルの大きさが変わらずレイアウトが被るため
        UtilComponent.DestroyChildren(trParentEasy);
        UtilComponent.DestroyChildren(trParentNormal);
        UtilComponent.DestroyChildren(trParentHard);

        // The view lists are rebuilt on every instantiate, matching the children that were
        // destroyed just above.
        customerDataViewDict = new Dictionary<DEFINE_APP.RECEPTION.DIFFICULTY, List<ReceptionCustomerDataView>>();
        customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.EASY, new List<ReceptionCustomerDataView>());
        customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL, new List<ReceptionCustomerDataView>());
        customerDataViewDict.Add(DEFINE_APP.RECEPTION.DIFFICULTY.HARD, new List<ReceptionCustomerDataView>());

        for (int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Count; i++)
        {
            // Every row gets OnSelectCustomer as its tap handler, which is how a tap changes
            // selectedCustomerDataView.
            var customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", trParentEasy);
            customerDataView.Init(customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i], OnSelectCustomer);
            customerDataView.Show();

            customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Add(customerDataView);
        }
        for (int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Count; i++)
        {
            var customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", trParentNormal);
            customerDataView.Init(customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i], OnSelectCustomer);
            customerDataView.Show();
            customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Add(customerDataView);
        }
        for (int i = 0; i < customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Count; i++)
        {
            var customerDataView = PrefabBehaviour.Load<ReceptionCustomerDataView>("Prefabs/Parts/Reception/ReceptionCommonCustomerDataView", trParentHard);
            customerDataView.Init(customerDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i], OnSelectCustomer);
            customerDataView.Show();

            customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Add(customerDataView);
        }
        // 直近選択された相手がいる
        if (option.receptionContext.selectedCustomer != null && option.receptionContext.selectedCustomer.customerType == DEFINE_APP.RECEPTION.CUSTOMER.COMMON)
        {
            switch (option.receptionContext.selectedCustomer.difficultyId)
            {
                case DEFINE_APP.RECEPTION.DIFFICULTY.EASY:
                    // Setting a different difficulty first keeps OnEasyButton's equality guard
                    // from returning early, so SwitchDifficulty runs. The NORMAL and HARD cases do
                    // the same using EASY and NORMAL.
                    this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
                    this.OnEasyButton();
                    // SwitchDifficulty has already selected the first row. This loop replaces that
                    // choice with the row whose customerId matches, and if none matches, the first
                    // row stays selected.
                    for (int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY].Count; i++)
                    {
                        if (option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i].customer.customerId)
                        {
                            OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.EASY][i]);
                            break;
                        }
                    }
                    break;
                case DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL:
                    this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.EASY;
                    this.OnNormalButton();
                    for (int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL].Count; i++)
                    {
                        if (option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i].customer.customerId)
                        {
                            OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL][i]);
                            break;
                        }
                    }
                    break;
                case DEFINE_APP.RECEPTION.DIFFICULTY.HARD:
                    this.selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
                    this.OnHardButton();
                    for (int i = 0; i < customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD].Count; i++)
                    {
                        if (option.receptionContext.selectedCustomer.customerId == customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i].customer.customerId)
                        {
                            OnSelectCustomer(customerDataViewDict[DEFINE_APP.RECEPTION.DIFFICULTY.HARD][i]);
                            break;
                        }
                    }
                    break;
            }
        }
        // - 存在しない場合
        else
        {
            // With no previous common customer, the easy tab opens with its first row selected, or
            // with no selection if it is empty.
            OnEasyButton();
        }

        // The tutorial advances only after the rows and the selection exist, because the mask
        // steps in CallTutorialAction copy easyButton and the selected row.
        AppMgrs.tutorial.NextAction();
        base.ViewActionInstantiate();
    }

    private void InitBonus()
    {
    }

    private void SetBonusSprite(int bonusType)
    {
    }
    #endregion

    #region Tutorial
    public override bool isCallTutorialAction
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Only the mask command is handled, for three targets: the easy button, the selected customer
    /// row and the confirm button. Any other command or target is ignored.
    /// </summary>
    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch (tutorialAction.command)
        {
            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "select_reception_difficulty":
                        // Parent LayoutGroup and ContentSizeFitter components are turned off
                        // before the copy is made. Clicking the copy only advances the tutorial
                        // and does not run OnEasyButton.
                        this.SetDisableLayout(easyButton.gameObject);
                        ButtonComponent copyEasyButton = AppMgrs.tutorial.TutorialCopyButton(easyButton.transform);
                        copyEasyButton.BtnInit(() => AppMgrs.tutorial.NextAction(), ButtonComponent.Trigger.OnClick);
                        AppMgrs.tutorial.AddMaskObject(copyEasyButton.transform);
                        break;
                    case "select_reception_customer":
                        AppMgrs.tutorial.ReturnMaskAll();
                        UtilComponent.SetActive(easyButton, true);
                        this.SetDisableLayout(trParentEasy.gameObject);
                        // Needs selectedCustomerDataView to be set, which on the easy tab is its
                        // first row unless a previous customer was restored.
                        ButtonComponent copyCustomerListButton = AppMgrs.tutorial.TutorialCopyButton(this.selectedCustomerDataView.transform);
                        copyCustomerListButton.BtnInit(() => AppMgrs.tutorial.NextAction(), ButtonComponent.Trigger.OnClick);
                        AppMgrs.tutorial.AddMaskObject(copyCustomerListButton.transform);
                        break;
                    case "select_reception_done":
                        AppMgrs.tutorial.ReturnMaskAll();
                        UtilComponent.SetActive(this.selectedCustomerDataView, true);
                        // The real confirm button is masked, so tapping it runs OnConfirm, and
                        // OnConfirm clears all masks.
                        AppMgrs.tutorial.AddMaskObject(this.confirmButton.transform);
                        break;
                }
                break;
        }
    }
    #endregion

    #region OnClick
    private void OnEasyButton()
    {
        // Tapping the current tab does nothing, so the current row selection is kept.
        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY))
            return;

        selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.EASY;
        SwitchDifficulty();
    }
    private void OnNormalButton()
    {
        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL))
            return;

        selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL;
        SwitchDifficulty();
    }
    private void OnHardButton()
    {
        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD))
            return;

        selectedDifficulty = DEFINE_APP.RECEPTION.DIFFICULTY.HARD;
        SwitchDifficulty();
    }
    /// <summary>
    /// Collapses every tab, expands the chosen one, then selects its first row or clears the
    /// selection. After that it refreshes the labels, the corner color and the difficulty sprite.
    /// </summary>
    private void SwitchDifficulty()
    {
        UnActivateParents();
        ActivateParentSelectedDifficulty();

        // 強制選択
        if (customerDataViewDict[selectedDifficulty].Count > 0)
            OnSelectCustomer(customerDataViewDict[selectedDifficulty][0]);
        else
            selectedCustomerDataView = null;
        SetText();
        SetCornerColor();

        // The sprite name comes from the enum name, for example HARD gives difficulty_hard.
        sprDiff.spriteName = "difficulty_" + selectedDifficulty.ToString().ToLower();
        sprDiff.SetNativeSize();
    }
    private void SetCornerColor()
    {
        // colCorners[0] is the default, which EASY uses because only NORMAL and HARD have their
        // own cases.
        Color colcolor = this.colCorners[0];
        switch (this.selectedDifficulty)
        {
            case DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL:
                colcolor = this.colCorners[1];
                break;
            case DEFINE_APP.RECEPTION.DIFFICULTY.HARD:
                colcolor = this.colCorners[2];
                break;
        }
        for (int i = 0; i < this.imgCorners.Length; i++)
        {
            UtilComponent.SetImageColor(this.imgCorners[i], colcolor);
        }
    }

    /// <summary>
    /// 選択されていない（候補生成前）の難易度をグレー化して折り畳む
    /// </summary>
    private void UnActivateParents()
    {
        // ボタンの色を変更する
        string buttonImageName = "button_difficulty_gray";
        UtilComponent.SetActive(trParentEasy, false);
        UtilComponent.SetActive(trParentNormal, false);
        UtilComponent.SetActive(trParentHard, false);
        UtilComponent.SetSpriteAtlasUV(sprEasyButton, buttonImageName);
        UtilComponent.SetSpriteAtlasUV(sprNormalButton, buttonImageName);
        UtilComponent.SetSpriteAtlasUV(sprHardButton, buttonImageName);
    }
    /// <summary>
    /// 選択されている（候補生成前）難易度を展開して表示する
    /// </summary>
    private void ActivateParentSelectedDifficulty()
    {
        string[] easyString = { "easy", "normal", "hard" };

        // The lookup requires EASY, NORMAL and HARD to be 1, 2 and 3. For example, NORMAL gives
        // index 1 and the sprite name difficulty_button_normal.
        string imageName = string.Format("difficulty_button_{0}", easyString[(int)this.selectedDifficulty - 1]);

        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.EASY))
        {
            UtilComponent.SetActive(trParentEasy, true);
            UtilComponent.SetSpriteAtlasUV(sprEasyButton, imageName);
            return;
        }
        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.NORMAL))
        {
            UtilComponent.SetActive(trParentNormal, true);
            UtilComponent.SetSpriteAtlasUV(sprNormalButton, imageName);
            return;
        }
        if (selectedDifficulty.Equals(DEFINE_APP.RECEPTION.DIFFICULTY.HARD))
        {
            UtilComponent.SetActive(trParentHard, true);
            UtilComponent.SetSpriteAtlasUV(sprHardButton, imageName);
            return;
        }
    }

    private void UnSelectedCustomer()
    {
        // Only the rows of the current difficulty are reset.
        for (int i = 0; i < customerDataViewDict[selectedDifficulty].Count; i++)
        {
            customerDataViewDict[selectedDifficulty][i].SetStatusUnSelected();
        }
    }
    private void OnSelectCustomer(ReceptionCustomerDataView dataView)
    {
        // Clearing first leaves exactly one row in the current tab marked as selected.
        UnSelectedCustomer();

        selectedCustomerDataView = dataView;
        selectedCustomerDataView.SetStatusSelected();

        SetText();
        // attributeId - 1 indexes customerAttrColors, so attribute ids start at 1. For example,
        // attribute 2 uses the second color.
        UtilComponent.SetImageColor(this.imgAttributerBg, DEFINE_APP.COLOR.customerAttrColors[(int)this.selectedCustomerDataView.customer.attributeId - 1]);

        for (int i = 0; i < customerDataViewDict[selectedDifficulty].Count; i++)
        {
            if(customerDataViewDict[selectedDifficulty][i].Equals(dataView))
                customerDataViewDict[selectedDifficulty][i] = dataView;
        }
    }
    private void SetText()
    {
        // With no selection only stamina and recommended value are cleared, so the name and
        // attribute icon keep their last values.
        if (this.selectedCustomerDataView == null)
        {
            UtilComponent.SetLabel(txtStamina, string.Empty);
            UtilComponent.SetLabel(txtRecommendValue, string.Empty);
            return;
        }

        UtilComponent.SetLabel(txtCustomerName, selectedCustomerDataView.customer.mstCustomer.name);
        string iconName = string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ATTRIBUTE_ICON, (int)selectedCustomerDataView.customer.attributeId);
        UtilComponent.SetSpriteAtlasUV(sprCustomerAttributeIcon, iconName);
        UtilComponent.SetLabel(txtStamina, string.Format("スタミナ消費 : -{0}", selectedCustomerDataView.customer.needStamina));
        // The #,0 format groups thousands, so 12345 is shown as 12,345 with the culture's
        // separator.
        UtilComponent.SetLabel(txtRecommendValue, string.Format("{0:#,0}", selectedCustomerDataView.customer.recommendValue));
    }

    /// <summary>
    /// お客さん選択完了、対戦状況へ
    /// </summary>
    private void OnConfirm()
    {
        // 未選択、モーダルが表示されないはず
        if (this.selectedCustomerDataView == null)
        {
            return;
        }
        // チュートリアルはスタミナがたりているはずなので特別な条件が増える場合ここの条件を変えちゃう
        if (Cache.user.param.stamina < this.selectedCustomerDataView.customer.needStamina)
        {
            SelectRecoveryTypeModalDisplayOption moOption = new SelectRecoveryTypeModalDisplayOption(true);
            AppMgrs.scene.ShowModal(moOption);
            return;
        }

        // マスク削除
        AppMgrs.tutorial.ReturnMaskAll();

        // モーダル終了
        var option = GetOption<ReceptionCommonCustomerSelectModalDisplayOption>();
        // The callback receives the customer data, not the row view.
        if (option.callbackSelectedCustomer != null)
            option.callbackSelectedCustomer(this.selectedCustomerDataView.customer);
    }

    /// <summary>
    /// GetComponentInParent searches the target itself and then its ancestors, so only the nearest
    /// LayoutGroup and the nearest ContentSizeFitter are turned off.
    /// </summary>
    private void SetDisableLayout(GameObject target)
    {
        LayoutGroup parentLayout = target.GetComponentInParent<LayoutGroup>();
        if (parentLayout != null)
        {
            parentLayout.enabled = false;
        }
        ContentSizeFitter contentSizeFitter = target.GetComponentInParent<ContentSizeFitter>();
        if (contentSizeFitter != null)
        {
            contentSizeFitter.enabled = false;
        }
    }
    #endregion
}
