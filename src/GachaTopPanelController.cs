/*
 * Requests the gacha shop list from the server and groups the returned shop entries by the gacha
 * id found in their master data. It then builds one GachaContent per available gacha, in master
 * index order, and lets CenterOnChild scroll between them. AccessSuccess rebuilds gachaDict before
 * handing back to base.ViewActionPrep, and ViewActionInstantiate reads gachaDict to create the
 * content objects and gachaIdList. The selection is kept twice, as a position in gachaIdList and
 * as the gacha id at that position. Update centers on the selected gacha once layout has sized the
 * content container. A draw button in a GachaContent calls OnSelectGachaShop, which leads to the
 * animation panel either directly or through a confirmation modal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lanbeno.Component;

/// <summary>
/// ガチャ表示画面セッティング
/// **/
public class GachaTopPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// パネルのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.GACHA_TOP; } }
}

/// <summary>
/// ガチャ画像表示画面セッティング
/// **/
public class GachaAnimationPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// 表示するガチャ情報
    /// </summary>
    public GachaShopInfo gachaShopInfo { get; private set; }

    /// <summary>
    /// 抽選回数
    /// </summary>
    public int execCount { get; private set; }

    /// <summary>
    /// Carries the chosen shop entry and draw count to the animation panel; ExecGacha builds it
    /// from the stored selection.
    /// </summary>
    public GachaAnimationPanelDisplayOption(GachaShopInfo gachaShopInfo, int execCount)
    {
        this.gachaShopInfo = gachaShopInfo;
        this.execCount = execCount;
    }

    /// <summary>
    /// パネルのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.GACHA_ANIMATION; } }

}

/// <summary>
/// ガチャパネルのコントローラー
/// </summary>
public class GachaTopPanelController : PanelController
{
	/// <summary>
	/// ガチャボタンの親オブジェクト
	/// </summary>
	[SerializeField] private Transform trParentGachaButton;

	/// <summary>
	/// ガチャ情報の親オブジェクト
	/// </summary>
	[SerializeField] private Transform trParentContent;

	/// <summary>
	/// 画面中央プレハブの制御
	/// </summary>
	[SerializeField] private CenterOnChild centerOnChild;

    /// <summary>
	///   現在選択しているガチャのId
	/// </summary>
	private int selectedGachaId;

    /// <summary>
	///   現在選択しているガチャの情報
	/// </summary>
	private GachaShopInfo selectedGachaShopInfo;

    /// <summary>
	///   現在選択しているガチャの回数
	/// </summary>
	private int selectedGachaExecCount;

    private bool isForceInit;

    /// <summary>
	///   ガチャボタンの初期配置数
	/// </summary>
	private const int BASE_BUTTON_COUNT = 4;

    /// <summary>
	/// チュートリアル対象のGachaButton.
	/// </summary>
	private Transform tutorialGachaButton;

    /// <summary>
    /// Keyed by gacha id; each GachaInfo collects every shop entry whose master data names that
    /// gacha. AccessSuccess replaces it on each response.
    /// </summary>
    private Dictionary<int, GachaInfo> gachaDict = new Dictionary<int, GachaInfo>();

    /// <summary>
    /// 選択中のボタンIndex
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Pairs a gacha id with its instantiated GachaContent, so Update and OnGachaButton can find
    /// the transform to center on.
    /// </summary>
    private class GachaComponents
    {
        public int gachaId { get; private set; }
        public GachaContent gachaContent { get; private set; }
        public GachaComponents(int gachaId, GachaContent content)
        {
            this.gachaId = gachaId;
            this.gachaContent = content;
        }
    }

    /// <summary>
    /// ガチャIDをキーにしたガチャコンポーネント数
    /// </summary>
    private Dictionary<int, GachaComponents> gachaComponentDict = new Dictionary<int, GachaComponents>();
    /// <summary>
    /// Gacha ids in display order, sorted by master index with unavailable gachas left out, so a
    /// scroll index maps straight to a gacha id.
    /// </summary>
    private List<int> gachaIdList = new List<int>();    
    /// <summary>
    /// False until Update has done its first centering after layout; cleared again when the panel
    /// is rebuilt while displayed.
    /// </summary>
    private bool isInited = false;
    private RectTransform rt;

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Sends an empty-parameter request; base prep is not called here but at the end of
    /// AccessSuccess, once the list has arrived.
    /// </summary>
    protected override void ViewActionPrep()
    {
        Dictionary<object, object> dic = new Dictionary<object, object>
        {
        };
        var api = new ApiAccess("gacha/list/index", dic, AccessSuccess);

        AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    private void AccessSuccess(ServerAccess access, AppData appData)
    {
        // A fresh dictionary per response, so gachas missing from the latest list do not survive a
        // refetch.
        gachaDict = new Dictionary<int, GachaInfo>();

		var result = appData["action"]["result"];

        foreach (var data in result)
        {
            // 回りくどいのは、gacha_id取得の為だけに利用
            var tempData = (AppData)data;
            var gachaShopId = (int)tempData["gacha_shop_id"];
            // draw_count is optional in the response and defaults to 0 when absent.
            var drawCount = 0;
            if (tempData.ContainsKey("draw_count"))
            {
                drawCount = (int)tempData["draw_count"];
            }

            var gachaShopInfo = new GachaShopInfo(gachaShopId, drawCount);

            // The grouping key comes from master shop data, not from the response. For example,
            // two shop entries whose master data both name gacha 5 end up in one GachaInfo, and
            // the images for gacha 5 are queued only once.
            var gachaId = gachaShopInfo.mstGachaShopData.gachaId;
            if (!gachaDict.ContainsKey(gachaId))
            {
                gachaDict.Add(gachaId, new GachaInfo(gachaId));
                preDownLoad.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.GACHA_BACKGROUND, gachaId);
                // The description image is queued only when the gacha's master data has a
                // non-empty name for it.
                if (!string.IsNullOrEmpty(Cache.mst.gacha[gachaId].descriptionImageName))
                {
                    preDownLoad.AddImage(Cache.mst.gacha[gachaId].descriptionImageName);
                }
            }
            gachaDict[gachaId].AddGachaShopInfo(gachaShopInfo);
		}

		// On a refetch while already displayed, a previously selected gacha that is no longer
		// listed resets the selection to id 0. Update then centers on index 0 unless some gacha
		// really has id 0.
		if (displayed)
		{
			// ページ遷移後にガチャ情報が取れなかったら
			if( !gachaDict.ContainsKey(selectedGachaId))
			{
				selectedGachaId = 0;
			}
		}

        base.ViewActionPrep();
    }

    protected override void ViewActionInstantiate()
    {
        // Clears the previous build so a redisplay does not duplicate buttons or content.
        UtilComponent.DestroyChildren(trParentGachaButton);
        UtilComponent.DestroyChildren(trParentContent);

		List<GachaInfo> gachaInfoList = UtilSystem.CastCollectionToList(gachaDict.Values);
        //gachaIndexにしたがってソート
		gachaInfoList.Sort((a, b) => a.mstGachaData.index - b.mstGachaData.index);

        gachaComponentDict = new Dictionary<int, GachaComponents>();
        gachaIdList = new List<int>();

        for (var i = 0; i < gachaInfoList.Count; i++)
        {
            // Skipped gachas get neither content nor a gachaIdList entry, so list positions count
            // only gachas that are shown.
            if (!gachaInfoList[i].IsAvailable())
            {
                continue;
            }
            // ガチャ情報生成
            {
                var gachaContent = PrefabBehaviour.Load<GachaContent>("Prefabs/Parts/Gacha/GachaContent", trParentContent);
				gachaContent.name += "_" + gachaInfoList[i].gachaId.ToString();

				gachaContent.Init(gachaInfoList[i], OnSelectGachaShop);
				gachaContent.Show();

                // The first content in display order that exposes a tutorial button becomes the
                // mask target used by CallTutorialAction.
                if(tutorialGachaButton == null && gachaContent.tutorialGachaButton != null)
                {
                    tutorialGachaButton = gachaContent.tutorialGachaButton.transform;
                }

                var gachaComponent = new GachaComponents(gachaInfoList[i].gachaId, gachaContent);
                // Keys come from gachaDict, which has one entry per id, so Add does not meet a
                // duplicate here.
                gachaComponentDict.Add(gachaInfoList[i].gachaId, gachaComponent);
                gachaIdList.Add(gachaComponent.gachaId);
            }

        }

        if (displayed)
        {
            // Rebuilding while displayed re-arms Update, so the new content is centered again once
            // it has been laid out.
            isForceInit = true;
            isInited = false;
            rt = null;
        }

        // Re-reads the id at the stored index. If the list got shorter and the index falls
        // outside gachaIdList, it is skipped.
        if (selectedIndex != -1 && selectedIndex < gachaIdList.Count)
        {
            SetGachaButton(selectedIndex);
        }

        base.ViewActionInstantiate();
    }

	/// <summary>
	/// ゴールドガチャのバッジ表示判定
	/// </summary>
	private void SetGoldGachaIcon(TabButtonComponent tabButton, GachaInfo gachaInfo)
	{
		// Walks gachaShopList from the start only while entries are gold-consumed, stopping at the
		// first entry that is not. The badge shows when one of those leading gold entries is
		// exclusive and available. For example, [gold exclusive available, gold, other] gives a
		// badge; [other, gold exclusive available] breaks at once and gives none.
		var isCheckExclusive = false;
		GachaShopInfo exclusiveGachaShopInfo = null;
		for (var i = 0; i < gachaInfo.gachaShopList.Count; i++)
		{
			var gachaShopInfo = gachaInfo.gachaShopList[i];
			if (gachaShopInfo.mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD))
			{
				if (gachaShopInfo.mstGachaShopData.isExclusive && gachaShopInfo.isAvailable)
				{
					exclusiveGachaShopInfo = gachaShopInfo;
				}
				isCheckExclusive = true;
			}
			else
			{
				break;
			}
		}

		if (!isCheckExclusive)
		{
			tabButton.SetBadge(false);
		}

		var isBadge = exclusiveGachaShopInfo != null && exclusiveGachaShopInfo.isAvailable;

		tabButton.SetBadge(isBadge);
	}

    public override void Start()
    {
        base.Start();

        // The selection starts at id 0, and scroll centering changes are routed to
        // CenterChangedAction.
        this.selectedGachaId = 0;

        centerOnChild.centerChangedAction = CenterChangedAction;
    }

    void Update()
    {
        // Polls each frame until the content container has a non-zero sizeDelta, then centers once
        // and sets isInited.
        if (!isInited)
        {
            if(rt == null)
            {
                rt = this.trParentContent as RectTransform;
            }
            if (!rt.sizeDelta.Equals(Vector2.zero))
            {
                isInited = true;
                centerOnChild.Reset(0); // デフォルトで0がセンターに入るので、呼び出しておく
                if (gachaComponentDict.ContainsKey(this.selectedGachaId))
                {
                    // Centers on the selected gacha's content if it was built, otherwise on the
                    // first item.
                    centerOnChild.CenterOn(gachaComponentDict[this.selectedGachaId].gachaContent.transform, true);
                }
                else
                {
                    centerOnChild.CenterOn(0, true);
                }
            }
        }
    }

    private void CenterChangedAction(GameObject obj)
    {
        // A null centered object leaves the current selection unchanged.
        if (obj == null)
        {
            return;
        }

        // currentIdx is read as a position in gachaIdList, which was filled in the same loop and
        // order as the content children.
        this.SetGachaButton(centerOnChild.currentIdx);
    }

    private void OnGachaButton(int index)
    {
        this.SetGachaButton(index);
        // SetGachaButton has just updated selectedGachaId, so this looks up the newly chosen
        // gacha's content.
        var gachaPrefab = gachaComponentDict[this.selectedGachaId].gachaContent.transform;
        centerOnChild.CenterOn(gachaPrefab, true);
    }

    private void SetGachaButton(int index)
    {
        // Throws if index is outside gachaIdList; the call in ViewActionInstantiate checks the
        // bound first.
        this.selectedGachaId = this.gachaIdList[index];
        this.selectedIndex = index;
    }

    /// <summary>
    /// 「1回引く」「10回引く」のいずれかのボタンを押したとき
    /// </summary>
    /// <param name="gachaShopInfo"></param>
    private void OnSelectGachaShop(GachaShopInfo gachaShopInfo, int execCount)
    {
        // Ignores the press while IsProcess reports a running process.
        if (this.IsProcess(true, true, true))
        {
            return;
        }

        // Stored on the controller because ExecGacha runs later as a parameterless callback from
        // the confirmation modal.
        this.selectedGachaShopInfo = gachaShopInfo;
        this.selectedGachaExecCount = execCount;

        // During the tutorial the confirmation modal is skipped.
        if (AppMgrs.tutorial.isTutorial)
        {
            ExecGacha();
        }
        else
        {
            CreateCheckModal();
        }
    }

    /// <summary>
    /// 確認モーダルを生成
    /// </summary>
    private void CreateCheckModal()
    {
        // A limited-count shop whose drawCount is 0 gets a one-button notice instead, and no draw
        // starts.
        if(this.selectedGachaShopInfo.isLimitedCountGacha)
        {
            if( this.selectedGachaShopInfo.drawCount.Equals(0))
            {
                AppMgrs.modal.ShowOneBtnModal("オーダー実行確認", "すでに上限回数に達しています");
                return;
            }
        }

        // The confirmation modal receives ExecGacha as the action to run on confirm.
        AppMgrs.scene.ShowModal(new GachaPlayCheckModalDisplayOption(this.selectedGachaShopInfo, ExecGacha));
    }

    /// <summary>
    /// ガチャアニメーション画面の表示
    /// </summary>
    private void ExecGacha()
    {
        AppMgrs.scene.Next(new GachaAnimationPanelDisplayOption(this.selectedGachaShopInfo, this.selectedGachaExecCount));
    }

    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        // Only the "mask" command with target "order_done" is handled here: it masks the tutorial
        // gacha button. Every command is then passed to the base class.
        switch (tutorialAction.command)
        {
            case "mask":
                string maskTarget = (string)tutorialAction.parameter["target"];
                switch (maskTarget)
                {
                    //ガチャ画面でマスク対象
                    case "order_done":
                        AppMgrs.tutorial.AddMaskObject(tutorialGachaButton,true);
                        break;
                }
                break;
        }

        base.CallTutorialAction(tutorialAction);
    }
}
