/*
 * Shows a card's sheet-and-panel board. It fetches the user's sheet state for the card passed in
 * the display option, fills the shared CocktailRoadContext from the response, then builds tab
 * buttons and panel views for the in-progress sheet. Tapping a locked panel opens a release modal
 * whose callback sends the release request. On success a release effect plays, followed by an
 * evolution scene or a result view, and only after that is the response parsed again and the board
 * redrawn or a sheet-complete scene shown. Sheet numbers are 1-based positions among the sheets,
 * while sheet ids key the master and context dictionaries; panel indexes are also 1-based.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カクテルロードパネルコントローラ
/// </summary>
public class CocktailRoadTopPanelController : PanelController
{
    /// <summary>
    /// カードイメージ（カード用）
    /// </summary>
    [SerializeField] protected GameImageView cardImageView;

    /// <summary>
    /// Hidden on first load, shown from the release request until the final callback in
    /// SuccessOpenPanel hides it again.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Image imgClearCurtain;
    /// <summary>
    /// カード画像オブジェクト
    /// </summary>
    [SerializeField] private GameObject objImageCard;

    /// <summary>
    /// アニメーション再生用Parent
    /// </summary>
    [SerializeField] private Transform animationParent;

    /// <summary>
    /// エンティティデータビュー
    /// </summary>
    [SerializeField] private CardDataView userCardDataView;

    /// <summary>
    /// 消費アイテム確認ボタン
    /// </summary>
    [SerializeField] private ButtonComponent itemConfirmBtn;
    /// <summary>
    /// タブ切り替えコンポーネント
    /// </summary>
    [SerializeField] private TabChangeComponent tabChange;

    /// <summary>
    /// パネルグリッド
    /// </summary>
    [SerializeField] private GameObject grid;

    /// <summary>
    /// シートナンバー用Text
    /// </summary>
    [SerializeField] private Text txtSheetNum;

    /// <summary>
    /// ボード用カーテン
    /// </summary>
    [SerializeField] private GameObject objBoardCurtain;



    /// <summary>
    /// Holds all sheet state shared by the methods below; created once in ViewActionPrep and kept
    /// if prep runs again.
    /// </summary>
    private CocktailRoadContext context;

    /// <summary>
    /// Panel views found under grid, collected on the first CreateSheetPanels call and reused for
    /// every sheet; list position i holds panel index i + 1.
    /// </summary>
    private List<CocktailRoadPanelDataView> panelDataViewList = new List<CocktailRoadPanelDataView>();
    /// <summary>
    /// The panel whose release request is in flight; SuccessOpenPanel plays its effect and hands it
    /// to the result view.
    /// </summary>
    private CocktailRoadPanelDataView openPanelDataView;

    [SerializeField] private ButtonComponent debugAllOpenButton;

    /// <summary>
    /// ビューア初期化
    /// </summary>
    protected override void ViewActionPrep()
    {
        // An existing context is kept, so repeated prep does not discard sheet state already
        // parsed.
        if(context == null){
            context = new CocktailRoadContext();
        }

        UtilComponent.SetActive(imgClearCurtain.gameObject, false);
        // Preparation continues in SuccessGetUserData, which calls ViewPreped once the response is
        // stored.
        AccessCocktailRoadTopAPI();
    }

    /// <summary>
    /// カクテルロードトップAPI
    /// </summary>
    private void AccessCocktailRoadTopAPI()
    {
        CocktailRoadTopPanelDisplayOption option = GetOption<CocktailRoadTopPanelDisplayOption>();
        // The card must be stored before the request, since card_unique_id and every later step
        // read context.userCardData.
        context.userCardData = option.userCardData;

        IDictionary<object, object> requestParams = new Dictionary<object, object>()
        {
            { "card_unique_id", context.userCardData.cardUniqueId},
        };

        ApiAccess api = new ApiAccess("panel/panel/get_user_sheet", requestParams, SuccessGetUserData);
        api.SetUserTableData("user_item");

        //	Loader Type
        AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    /// <summary>
    /// ユーザーデータを取得に成功した時.
    /// </summary>
    /// <param name="access">Access.</param>
    /// <param name="result">AppData</param>
    private void SuccessGetUserData(ServerAccess access, AppData result)
    {
        // Order matters: SetUserData refreshes userCardData, so the avatar preload reads the
        // refreshed card's charaId, and ViewPreped comes last so instantiation sees the parsed
        // context.
        SetUserData(result);
        PreDownLoadAvatarAsset();

        ViewPreped();
    }

    /// <summary>
    /// ビューア初期化2
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        // Init relies on the context filled in SuccessGetUserData; the avatar id requested here
        // matches the one queued in PreDownLoadAvatarAsset.
        SetCharaAvatar();
        Init();
        ViewInstantiated();
    }

    private void Init()
    {
        DebugInit();

        itemConfirmBtn.BtnInit(ShowItemConfirmModal);

        //　タブボタンの初期化
        for(int i = 0; i < tabChange.tabButtons.Length; i++){
            // Copying i into sheetNum gives each lambda its own value; capturing i directly would
            // make every tab see the loop's final value.
            int sheetNum = i + 1;
            tabChange.tabButtons[i].BtnInit(()=>{
                OnTapSheetBtn(sheetNum);
            });
            // Only as many tabs as there are entries in sheetStatusDic are shown; with 3 sheets
            // and 5 buttons, buttons 4 and 5 are hidden.
            UtilComponent.SetActive(tabChange.tabButtons[i], i< context.sheetStatusDic.Count);
        }

        // Tabs are 0-based, so sheet number 2 selects tab 1.
        tabChange.ChangeTab(context.currentSheetNum - 1);
        userCardDataView.Init(context.userCardData);

        objImageCard.SetActive(true);
        CreateSheetPanels(context.currentSheetNum, context.currentSheetId);
    }

    /// <summary>
    /// シートごとのパネルを作成
    /// </summary>
    private void CreateSheetPanels(int selectedSheetNo, int sheetId)
    {
        // Grid children are read only once; later calls reuse the cached views.
        if(panelDataViewList.Count == 0){
            foreach(Transform panel in grid.transform){
                panelDataViewList.Add(panel.GetComponent<CocktailRoadPanelDataView>());
            }
        }

        for(int i = 0; i < panelDataViewList.Count; i++){
            // Every view is blanked first so panels from the previously shown sheet do not remain
            // where the new sheet has no data.
            panelDataViewList[i].SetBlankImage();
        }

        AppDebug.LogError("(int selectedSheetNo ==" + selectedSheetNo + "sheetId ==" + sheetId , "Develop");

        // Master entries may be null, which leaves the matching view blank; entry i goes to view
        // i, so the array must not be longer than the grid's child count.
        MstCocktailRoadPanelData[] mstCocktailRoadPanelDatas = Cache.mst.sheet[sheetId].GetPanelDataList();
        for(int i = 0; i < mstCocktailRoadPanelDatas.Length; i++){
            MstCocktailRoadPanelData panelData = mstCocktailRoadPanelDatas[i];
            CocktailRoadPanelDataView panelDataView = panelDataViewList[i];

            if(panelData != null){
                bool isReleased = false;
                // Released indexes are 1-based, so entry i matches when the list holds i + 1; a
                // sheet with no dictionary entry shows every panel as unreleased.
                if(context.sheetReleasedPaneIndexesDic.ContainsKey(sheetId)){
                    List<int> panelIndexes = context.sheetReleasedPaneIndexesDic[sheetId];

                    if(panelIndexes != null){
                        for(int j = 0; j < panelIndexes.Count; j++){
                            int panelIndex = panelIndexes[j];
                            if(i + 1 == panelIndex){
                                isReleased = true;
                                break;
                            }
                        }
                    }
                }
                // i + 1 becomes the view's panelIndex, which the release request later sends as
                // panel_index.
                panelDataView.Initialize(panelData, OnTapPanel, isReleased, context.userCardData, i + 1);
            }
        }
    }

    /// <summary>
    /// パネル開放API
    /// </summary>
    private void AccessOpenPanelAPI(int specialFlg, CocktailRoadPanelDataView openPanelDataView, UserCardData userCardData)
    {
        // The header comes back through OnTapSheetBtn, either directly or as the sheet-complete
        // view's callback.
        UtilComponent.SetActive(imgClearCurtain.gameObject, true);
        AppMgrs.scene.headerCtrl.SetHeaderActive(false);

        AppDebug.LogError("OPEN PANEL", "Develop");
        this.openPanelDataView = openPanelDataView;

        IDictionary<object, object> requestParams = new Dictionary<object, object>();
        // With no panel view the request goes out with empty parameters; otherwise sheet_id is
        // context.currentSheetId, the sheet last shown, since OnTapSheetBtn overwrites it on every
        // tab change.
        if(openPanelDataView != null){
            requestParams = new Dictionary<object, object>()
            {
                {"card_unique_id", userCardData.cardUniqueId},
                {"sheet_id", context.currentSheetId},
                {"panel_index", this.openPanelDataView.panelIndex},
                {"is_special", specialFlg},
            };
        }

        string api = api = "panel/panel/release_panel"; ;

        // Evolution needs extra assets, queued through AccessKeeperSet ahead of the release
        // request: the card's evolved voices, a sound bank, the default and evolved full
        // illustrations and four card image types.
        if(context.selectedPanelEffectType == DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.EVOUTION){
            ResourceDownLoad resourceDownLoad = new ResourceDownLoad();
            List<string> acbList = new List<string>();

            // A fresh dictionary replaces voices from any earlier evolution; GetEvolvedVoice fills
            // it and ConductEvolution later reads it.
            context.availableVoice = new Dictionary<string, List<MstCharaVoiceData>>();
            AppVoiceManager.instance.GetEvolvedVoice(context.userCardData, ref acbList, ref context.availableVoice);

            resourceDownLoad.AddAcb(acbList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);
            resourceDownLoad.AddAcb("se_gacha.acb", AppCriAtom.BIND_TYPE.TEMP, true);

            CardFullDisplayInfo evolveInfo = new CardFullDisplayInfo(context.userCardData.mstCardData, DEFINE_APP.CARD.ILLUST_TYPE.DEFAULT);
            evolveInfo.AddPreload(resourceDownLoad);

            evolveInfo = new CardFullDisplayInfo(context.userCardData.mstCardData, DEFINE_APP.CARD.ILLUST_TYPE.EVOLVED);
            evolveInfo.AddPreload(resourceDownLoad);

            resourceDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_ICON, context.userCardData.mstCardData, 2);
            resourceDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_S, context.userCardData.mstCardData, 2);
            resourceDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_L, context.userCardData.mstCardData, 2);
            resourceDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STILL, context.userCardData.mstCardData, 2);

            AppMgrs.access.AccessKeeperSet(resourceDownLoad, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, false);
        }

        ApiAccess openPanelApi = new ApiAccess(api, requestParams, SuccessOpenPanel);

        openPanelApi.SetUserTableData("user_item");
        openPanelApi.SetUserTableData("user_card");
        openPanelApi.SetUserTableData("user_story_chara_episode");
        AppMgrs.access.AccessSet(openPanelApi, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    /// <summary>
    /// パネルを開放に成功した時.
    /// </summary>
    private void SuccessOpenPanel(ServerAccess access, AppData result)
    {
        // The response is held until the release effect ends; SetUserData runs only inside the
        // last callback, so sheet state and the board change after the scene the player sees.
        openPanelDataView.PlayPanelReleaseEffect(() =>
        {
            if (context.selectedPanelEffectType == DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.EVOUTION){
                // The card image stays hidden during evolution and is shown again at the end of
                // SetUserData.
                objImageCard.SetActive(false);

                ConductEvolution(() => {
                    SetUserData(result, true);
                    UtilComponent.SetActive(imgClearCurtain.gameObject, false);
                });
            }else{
                // Effects other than evolution show a result view built under this panel.
                var panelReleaseResultView = PrefabBehaviour.Load<CocktailRoadPanelReleaseResultView>("Prefabs/Parts/CocktailRoad/CocktailRoadPanelReleaseResultView", transform);
                panelReleaseResultView.Init(openPanelDataView, context.userCardData, () => {
                    SetUserData(result, true);
                    UtilComponent.SetActive(imgClearCurtain.gameObject, false);
                });

                panelReleaseResultView.Show();
            }
        });
    }

    // 開放済みパネル表示用モーダルボタン
    private void ShowReleasedModal(CocktailRoadPanelDataView panelDataView){
        string message = String.Format("パネル効果\n{0}", panelDataView.panelData.panelEffectData.panelEffectDescription);
        ShowOkModal(message);
    }

    /// <summary>
    /// 消費アイテム確認モーダル表示
    /// </summary>
    private void ShowItemConfirmModal()
    {
        string prefabString = "Prefabs/Modal/CocktailRoad/CocktailRoadItemConfirmModal";
        CocktailRoadItemConfirmModalDisplayOption opt = new CocktailRoadItemConfirmModalDisplayOption(prefabString);
        AppMgrs.scene.ShowModal(opt);
    }

    /// <summary>
    /// OKのみのモーダル表示
    /// </summary>
    private void ShowOkModal(string message)
    {
        string prefabString = "Prefabs/Modal/CocktailRoad/CocktailRoadOkCancelModal";
        CocktailRoadOkCancelModalDisplayOption opt = new CocktailRoadOkCancelModalDisplayOption(prefabString, message);
        AppMgrs.scene.ShowModal(opt);
    }

    /// <summary>
    /// シートコンプリートアニメーション
    /// </summary>
    private void PlaySheetCompleteAnimation(bool isLastSheet = false){
        // The header stays hidden through the animation; OnTapSheetBtn, handed to the view, turns
        // it back on.
        AppMgrs.scene.headerCtrl.SetHeaderActive(false);

        var sheetComplete = PrefabBehaviour.Load<CocktailRoadSheetComplete>("Prefabs/Parts/CocktailRoad/SheetComplete", animationParent);
        sheetComplete.Init(context.userCardData, OnTapSheetBtn, context.currentSheetNum, isLastSheet);

        sheetComplete.Show();
    }

    #region イベント用メソッド

    /// <summary>
    /// パネルをタップした時
    /// </summary>
    private void OnTapPanel(CocktailRoadPanelDataView panelDataView)
    {
        // Blank slots with no master data ignore taps.
        if(panelDataView.panelData == null){
            return;
        }

        if(panelDataView.panelStatus == CocktailRoadPanelDataView.PANEL_STATUS.RELEASED){
            // 開放済み
            string prefabString = "Prefabs/Modal/CocktailRoad/CocktailRoadReleasedPanelDetailModal";
            CocktailRoadReleasedPanelDetailModalDisplayOption opt = new CocktailRoadReleasedPanelDetailModalDisplayOption(prefabString, panelDataView);
            AppMgrs.scene.ShowModal(opt);
        }else{
            // 未開放
            context.selectedPanelEffectType = (DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE)panelDataView.panelData.panelEffectData.panelEffectType;
            string prefabString = "Prefabs/Modal/CocktailRoad/CocktailRoadPanelReleaseModal";
            // AccessOpenPanelAPI is handed to the modal as a callback, so the release request
            // starts only when the modal invokes it.
            CocktailRoadPanelReleaseModalDisplayOption opt = new CocktailRoadPanelReleaseModalDisplayOption(prefabString, panelDataView, context.userCardData, AccessOpenPanelAPI);
            AppMgrs.scene.ShowModal(opt);
        }
    }

    /// <summary>
    /// シートボタンタップ
    /// </summary>
    public void OnTapSheetBtn(int sheetNum)
    {
        AppDebug.LogError("選択したsheetNum == " + sheetNum, "Develop");

        tabChange.ChangeTab(sheetNum - 1);
        AppMgrs.scene.headerCtrl.SetHeaderActive(true);

        context.selectedSheetNum = sheetNum;
        // Numbers 1 to 3 take st, nd and rd, and 4 and above take th, so sheet 2 shows 2nd and
        // sheet 5 shows 5th.
        string[] ordinal = new string[]{"st","nd","rd","th"};
        int ordinalId = context.selectedSheetNum - 1;
        if(context.selectedSheetNum >= 4){
            ordinalId = 3;
        }
        txtSheetNum.text = string.Format("{0}{1}", context.selectedSheetNum, ordinal[ordinalId]);
        // Sheets beyond the one in progress are covered; with current sheet 2, selecting sheet 3
        // shows the curtain.
        objBoardCurtain.SetActive(sheetNum > context.currentSheetNum);

        // The viewed sheet's id becomes currentSheetId, which the release request then sends as
        // sheet_id.
        int sheetId = Cache.mst.growPanel[context.growPanelId].GetSheetIdBySheetNum(sheetNum);
        context.currentSheetId = sheetId;
        CreateSheetPanels(sheetNum, sheetId);
    }

    #endregion

    /// <summary>
    /// ユーザーデータを保存
    /// </summary>
    private void SetUserData(AppData result, bool isFromOpenPanel = false)
    {
        // Captured before parsing so ActionAfterOpenPanel can tell whether the in-progress sheet
        // moved forward.
        int previousSheetNum = context.currentSheetNum;

        AppData action = result["action"];
        if(action.ContainsKey("sheet_data")){

            AppData sheetData = action["sheet_data"];
            if(sheetData.ContainsKey("sheet")){
                foreach(KeyValuePair<object, object> sheetInfo in (AppData)sheetData["sheet"]){

                    // Sheet keys arrive as objects and are parsed into int sheet ids that key both
                    // context dictionaries.
                    int key = int.Parse(sheetInfo.Key.ToString());
                    foreach(KeyValuePair<object, object> sheetInfo2 in sheetInfo.Value as AppData){
                        string columnName = (string)sheetInfo2.Key;

                    if(columnName.Equals("status")){
                            AppDebug.LogError("sheetInfo2.Value ==" + sheetInfo2.Value, "Develop");
                            int status = int.Parse((string)(AppData)sheetInfo2.Value);
                            context.sheetStatusDic[key] = status;
                        }

                        if(columnName.Equals("release_panels")){

                            List<int> indexList = new List<int>();
                            AppData release_panels = sheetInfo2.Value as AppData;
                            foreach(AppData release_panel in release_panels){
                                int panel_index = (int)release_panel["panel_index"];
                                indexList.Add(panel_index);
                            }
                            // Each release_panels list replaces the stored indexes for that sheet;
                            // the panel_index values are 1-based.
                            context.sheetReleasedPaneIndexesDic[key] = indexList;
                        }
                    }
                }

                int index = 0;
                // index counts entries in the dictionary's enumeration order and becomes the sheet
                // number, so sheet numbers follow that order.
                foreach(KeyValuePair<int, int> sheetStatus in context.sheetStatusDic){
                    index++;

                    switch (sheetStatus.Value) {
                        // 開放済み
                        case 1:
                            break;

                        // 解放中
                        case 2:
                            // If more than one entry has status 2, the last one enumerated sets
                            // the current sheet.
                            context.currentSheetId = sheetStatus.Key;
                            context.currentSheetNum = index;
                            context.selectedSheetNum = index;
                            break;

                        // Status 3 marks every non-null master panel of the sheet as released;
                        // master entries at positions 0, 1 and 3 with a null at 2 give indexes 1,
                        // 2 and 4.
                        case 3:
                            MstCocktailRoadPanelData[] mstPanelDatas = Cache.mst.sheet[sheetStatus.Key].GetPanelDataList();
                            List<int> releasedIndexList = new List<int>();
                            for(int i = 0; i < mstPanelDatas.Length; i++){
                                if(mstPanelDatas[i] == null){
                                    continue;
                                }
                                releasedIndexList.Add(i + 1);
                            }
                            context.sheetReleasedPaneIndexesDic[sheetStatus.Key] = releasedIndexList;
                            break;
                    }
                }

                // 全てのシートが開放済みだったら、最終シートを解放中扱いにする
                if(context.currentSheetNum == 0){
                    context.currentSheetNum = context.sheetStatusDic.Count;
                    context.selectedSheetNum = context.currentSheetNum;
                    // The last sheet's number is the entry count, and its id is the key enumerated
                    // last.
                    int lastSheetId = 0;
                    foreach(KeyValuePair<int, int> sheetStatus in context.sheetStatusDic){
                        lastSheetId = sheetStatus.Key;
                    }

                    context.currentSheetId = lastSheetId;
                }

                txtSheetNum.text = string.Format("{0}st", context.selectedSheetNum);
            }
            // growPanelId must be set before ActionAfterOpenPanel, because OnTapSheetBtn uses it
            // to map sheet numbers to ids.
            context.growPanelId = Cache.mst.card[context.userCardData.mstCardData.cardId].growPanelId;
            ActionAfterOpenPanel(previousSheetNum, isFromOpenPanel);
        }

        // Runs even without sheet_data: the card is reread from Cache.user.card by its unique id
        // so the view shows the card as updated by the response.
        long cardUniqueId = context.userCardData.cardUniqueId;
        context.userCardData = Cache.user.card[cardUniqueId];
        userCardDataView.Init(context.userCardData);
        objImageCard.SetActive(true);
    }

    /// <summary>
    /// パネル開放時の画面遷移メソッド
    /// </summary>
    private void ActionAfterOpenPanel(int previousSheetNum, bool isFromOpenPanel)
    {
        // First load passes false, so only release responses lead to scene changes here.
        if(isFromOpenPanel){
            // シートが完成した時にシートコンプリート画面を表示
            if(previousSheetNum != 0 && previousSheetNum < context.currentSheetNum){
                PlaySheetCompleteAnimation();
            }else if(context.sheetStatusDic[context.currentSheetId] == 3){
                PlaySheetCompleteAnimation(true);
            }else{
                // Otherwise the current sheet is redrawn to show the newly released panel, and the
                // header returns.
                OnTapSheetBtn(context.currentSheetNum);
            }
        }
    }

    private void ShowPresentBoxModal(){
        ModalDisplayOption opt = new ModalDisplayOption("Prefabs/Modal/PresentBox/PresentModal");
        opt.option["title"] = "プレゼントボックス";
        AppMgrs.scene.ShowModal(opt);
    }

    /// <summary>
    /// 上限解放
    /// </summary>
    private void ConductEvolution(System.Action callback)
    {
        AppDebug.Log("覚醒演出", "Develop");

        AppMgrs.scene.headerCtrl.SetHeaderActive(false);

        var cardEvolution = PrefabBehaviour.Load<CocktailRoadCardEvolution>("Prefabs/Parts/CocktailRoad/Evolution", animationParent);
        // availableVoice was filled in AccessOpenPanelAPI; the callback runs the final SetUserData
        // and hides the curtain.
        cardEvolution.Init(context.userCardData, callback, context.currentSheetNum, context.availableVoice);

        cardEvolution.Show();
    }

    /// <summary>
    /// アバターアセットプリセット
    /// </summary>
    private void PreDownLoadAvatarAsset()
    {
        List<string> paths = new List<string>();

        int charaId = context.userCardData.charaId;
        // The avatar id is 1 followed by the 3-digit chara id and 001, so chara id 12 gives
        // 1012001; the paths are dropped when panelDispOpt is null.
        List<string> alphaPath = RoomResourcesCache.instance.GetPreloadPathsOfAvatar(int.Parse(string.Format("1{0:D3}{1:D3}", charaId, 01)));
        for(int i = 0; i < alphaPath.Count; i++){
            paths.Add(alphaPath[i]);
        }

        if(panelDispOpt != null){
            panelDispOpt.preDownload.AddUnityAsset(paths.ToArray());
        }
    }

    /// <summary>
    /// アバター初期化
    /// </summary>
    private void SetCharaAvatar()
    {
        List<int> actor_id_list = new List<int>();
        // Uses the same id form as PreDownLoadAvatarAsset, so it matches the preloaded assets.
        actor_id_list.Add(int.Parse(string.Format("1{0:D3}{1:D3}", context.userCardData.charaId, 01)));
        RoomResourcesPreload.instance.SetAvatar(actor_id_list.ToArray(), null, true);
    }

    protected override void ViewActionWillAppear()
    {
        ViewDidAppear();
        AppAnalysis.ViewPanel(panelDispOpt);
    }

    #region DEBUG
    private void DebugInit(){
        debugAllOpenButton.BtnInit(OpenAllPanelsOnCurrentSheet);
        debugAllOpenButton.gameObject.SetActive(false);
    }

    private void OpenAllPanelsOnCurrentSheet(){

    }

    private void DebugOpenAllPanels(ref IDictionary<object, object> requestParams, ref UserCardData userCardData, int specialFlg, ref string api)
    {
    }

    #endregion

}
