/*
 * Shows the list of supporters the player can pick for a reception. ViewActionPrep requests the
 * supporter list from the server, and preparation continues only once AccessSuccess has rebuilt
 * supportList and read the free-boost flag. ViewActionInstantiate then passes that flag to the
 * reception context and builds one data view per supporter. A pick is stored and the modal closed;
 * the selection callback from the display option runs in ViewActionWillDisappear, so closing
 * without a pick calls nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar-受付-サポート選択モーダル
/// </summary>
public class ReceptionSupportSelectModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReceptionSupportSelectModalDisplayOption"/> class.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="callbackSelectedSupport">Callback selected support.</param>
    public ReceptionSupportSelectModalDisplayOption(ReceptionContext context, System.Action<ReceptionSupportInfo> callbackSelectedSupport) : base ("Prefabs/Modal/Reception/ReceptionSupportSelectModal")
    {
        // Both values are fixed at construction; the controller reads them back through GetOption.
        this.context = context;
        this.callbackSelectedSupport = callbackSelectedSupport;
    }

    public ReceptionContext context { get; private set; }
    public System.Action<ReceptionSupportInfo> callbackSelectedSupport { get; private set; }
}

/// <summary>
/// Bar-受付-サポート選択モーダル
/// </summary>
public class ReceptionSupportSelectModalController : ModalController
{
    // スクロールビュー
    [SerializeField]
    private Transform trParent;

    // Bar-受付-サポート表示クラスリスト
    [SerializeField]
    private List<ReceptionSupportInfo> supportList = new List<ReceptionSupportInfo>();

    // 受付コンテキスト
    private ReceptionContext context;

    // 選択したサポート
    private ReceptionSupportInfo selectSupportInfo;

    // ブーストフラグ
    private bool isBoost;

    /// <summary>
    /// Raises the view prep event.
    /// </summary>
    protected override void ViewActionPrep()
    {
        // Sends no parameters, and AccessSuccess is the continuation of the preparation step.
        ApiAccess access = new ApiAccess("battle/supporter/index", new Dictionary<object, object>(), AccessSuccess);
        // Attaches the user_deck table name to the request.
        access.SetUserTableData("user_deck");
        AppMgrs.access.AccessSet(access);

        // チュートリアル時はキャンセルボタンを表示しない
        SetEnableButton(BTN_TYPE.CANCEL, !AppMgrs.tutorial.isTutorial);
    }

    /// <summary>
    /// Access success.
    /// </summary>
    /// <param name="serverAccess">Server access.</param>
    /// <param name="appData">Application data.</param>
    private void AccessSuccess(ServerAccess serverAccess, AppData appData)
    {
        supportList = null;
        // The list is rebuilt from scratch on each response, which drops any entries set in the
        // inspector.
        supportList = new List<ReceptionSupportInfo>();

        // リストに格納
        AppDataDump.DumpData(appData, "battle/supporter/index");
        AppData actionObj = appData["action"];
        // With no supporter_list key the list stays empty and no rows are built.
        if(actionObj.ContainsKey("supporter_list"))
        {
            AppData supporterObj = actionObj["supporter_list"];
            foreach(System.Collections.Generic.KeyValuePair<object, object> kvp in supporterObj)
            {
                // Each value is read as AppData; a value of another type reaches the constructor
                // as null.
                AppData data = kvp.Value as AppData;
                ReceptionSupportInfo sInfo = new ReceptionSupportInfo(data);
                supportList.Add(sInfo);
            }
        }

        // 無料ブーストフラグ
        AppData commonObj = appData["common"];
        // If the flag is missing, isBoost keeps its previous value, which is false on a fresh
        // instance.
        if (commonObj.ContainsKey("free_boost_flg"))
        {
            int freeBoost = (int)commonObj["free_boost_flg"];
            // Any nonzero value counts as a free boost, e.g. 2 gives true.
            isBoost = (freeBoost == 0 ? false : true);
        }

        // Called only here, so the modal does not move past preparation until the response
        // arrives.
        base.ViewActionPrep();
    }
    /// <summary>
    /// Views the action instantiate.
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        ReceptionSupportSelectModalDisplayOption modalDisplayOption = GetOption<ReceptionSupportSelectModalDisplayOption>();

        context = modalDisplayOption.context;
        AppDebug.LogError("サポート画面 カスタマーID ==" + context.selectedCustomer.customerId, "Develop");
        // Hands the boost flag read in AccessSuccess on to the reception context.
        context.SetIfBoost(isBoost);

        // Removes rows from any earlier build so that entries are not duplicated.
        foreach (Transform tr in trParent)
        {
            Destroy(tr.gameObject);
        }

        for (int i = 0; i < supportList.Count; i++)
        {
            ReceptionSupportDataView dataView = PrefabBehaviour.Load<ReceptionSupportDataView>("Prefabs/Parts/Reception/ReceptionSupportDataView", trParent);
            dataView.Init(supportList[i], OnSelectedSupport);
            dataView.Show();
        }

        base.ViewActionInstantiate();
    }

    /// <summary>
    /// Called after modal will open.
    /// </summary>
    public override void OnOpened()
    {
        AppMgrs.tutorial.NextAction();
    }

    /// <summary>
    /// Raises the selected support event.
    /// </summary>
    /// <param name="supportInfo">Support info.</param>
    private void OnSelectedSupport(ReceptionSupportInfo supportInfo)
    {
        // The pick is kept and delivered later in ViewActionWillDisappear, after HideModal starts
        // closing.
        selectSupportInfo = supportInfo;
        HideModal();
    }

    /// <summary>
    /// Raises the view will disappear event.
    /// </summary>
    protected override void ViewActionWillDisappear()
    {
        // 選択結果を渡す
        if (selectSupportInfo != null)
        {
            ReceptionSupportSelectModalDisplayOption modalDisplayOption = GetOption<ReceptionSupportSelectModalDisplayOption>();
            System.Action<ReceptionSupportInfo> callbackSelectedSupport = modalDisplayOption.callbackSelectedSupport;
            if (callbackSelectedSupport != null) callbackSelectedSupport(selectSupportInfo);
        }
        // Finishes the disappear step directly once the callback has had its chance to run.
        ViewDidDisappear();
    }

    public override bool isCallTutorialAction { get { return true; } }

    /// <summary>
    /// Calls the tutorial action.
    /// </summary>
    /// <param name="tutorialAction">Tutorial action.</param>
    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch (tutorialAction.command)
        {
            case "mask":
                switch ((string)tutorialAction.parameter["target"])
                {
                    case "room_select_support":
                        // Masks the first supporter row for the tutorial.
                        AppMgrs.tutorial.AddMaskObject(UtilComponent.GetHierarchyChild(trParent, 0), true);
                        // Re-enables the nearest parent layout group and content size fitter when
                        // they exist.
                        LayoutGroup layout = trParent.GetComponentInParent<LayoutGroup>();
                        if (layout != null) layout.enabled = true;
                        ContentSizeFitter fitter = trParent.GetComponentInParent<ContentSizeFitter>();
                        if (fitter != null) fitter.enabled = true;
                        break;
                }
                break;
        }
    }
}
