/*
 * Panel that runs a gacha draw and plays its result animation. Prep sends the draw request. The
 * success callback builds the animation data, queues sound banks, card images and voice cue sheets
 * for pre-download, and then lets the base class continue. Instantiation hands the data to the
 * animation controller, and appearing starts the animation. When the animation ends, the panel
 * plays a sound and then either advances the tutorial or shows notices before going back to the
 * gacha top panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaAnimationPanelController : PanelController
{
    [SerializeField] private GachaAnimationController gachaAnimationCtrl;

    private GachaShopInfo gachaShopInfo;
    private GachaAnimationData gachaAnimationData;

    /// <summary>
    /// Guards TransitionGachaTop so the exit runs at most once. The first accepted call sets it to
    /// false, and nothing sets it back.
    /// </summary>
    private bool isWaitTap = true;
    public GachaAnimationPanelController() {}

    public override void Awake()
    {
        base.Awake();
    }

    protected override void ViewActionPrep()
    {
        // gachaShopInfo is stored here because the callback reuses it for tracking and for
        // building the animation data.
        gachaShopInfo = this.GetOption<GachaAnimationPanelDisplayOption>().gachaShopInfo;

        IDictionary<object, object> param = new Dictionary<object, object>();
        param.Add("gacha_shop_id", gachaShopInfo.gachaShopId);
        // exec_count is sent only for shops whose master drop count is zero. Other shops send only
        // the shop id.
        if (gachaShopInfo.mstGachaShopData.dropCount.Equals(0))
        {
            int execCount = gachaShopInfo.GetExecCountGold(GetOption<GachaAnimationPanelDisplayOption>().execCount);
            // Keeps the count within 0..10. For example, 12 becomes 10 and -1 becomes 0.
            execCount = Mathf.Clamp(execCount, 0, 10);
            param.Add("exec_count", execCount);
        }

        ApiAccess apiAccess = new ApiAccess("gacha/exec/index", param, ApiAccessSuccess);
        apiAccess.SetUserTableData("user_card");
        AppMgrs.access.AccessSet(apiAccess);
    }

    private void ApiAccessSuccess(ServerAccess serverAccess, AppData appData)
    {
        // Spending is tracked as soon as the draw succeeds, before the result is parsed.
        AppAnalysis.TrackSpendGacha(gachaShopInfo);

        AppDataDump.DumpData(appData["action"], "API RESULT ACTION");

        gachaAnimationData = new GachaAnimationData(gachaShopInfo, appData["action"]);

        AppData actionData = appData["action"]["result"];

        // Each unit receives its position in the result list, in response order, starting at 0.
        int count = 0;
        foreach (AppData data in actionData)
        {
            gachaAnimationData.AddGachaAnimationUnit(new GachaAnimationUnitData(gachaAnimationData, data, count));
            count++;
        }

        preDownLoad.AddAcb("bgm_making_love.acb", AppCriAtom.BIND_TYPE.TEMP);
        preDownLoad.AddAcb("se_gacha.acb", AppCriAtom.BIND_TYPE.TEMP);

        // cardIdList holds each card id once for the voice lookup. The image queuing below still
        // runs for every card unit, duplicates included.
        List<int> cardIdList = new List<int>();
        for (int i = 0; i < this.gachaAnimationData.unitList.Count; i++)
        {
            // Results that are not cards get no images and no voice.
            if (this.gachaAnimationData.unitList[i].IsCard() == false)
            {
                continue;
            }

            int cardId = this.gachaAnimationData.unitList[i].itemId;
            if (cardIdList.Contains(cardId) == false)
            {
                cardIdList.Add(cardId);
            }

            preDownLoad.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_NAME_GACHA, Cache.mst.card[cardId].charaId);

            // A single draw queues the large card image, and a multi draw queues the small one.
            DEFINE_APP.FILE.IMAGE_TYPE cardGachaLImage = this.gachaAnimationData.isSingleGacha ?
                DEFINE_APP.FILE.IMAGE_TYPE.CARD_L : DEFINE_APP.FILE.IMAGE_TYPE.CARD_S;
            preDownLoad.AddImage(GameImageView.GetCardImageName(cardGachaLImage, Cache.mst.card[cardId]));

            // Cards below SSR queue the standing image. All others queue the still image, and
            // within that branch UR cards also queue both voice text images.
            if (Cache.mst.card[cardId].rarityId < (int)DEFINE_APP.CARD.RARITY.SSR)
            {
                preDownLoad.AddImage(GameImageView.GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, Cache.mst.card[cardId]));
            }
            else
            {
                preDownLoad.AddImage(GameImageView.GetCardImageName(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STILL, Cache.mst.card[cardId]));
                if (Cache.mst.card[cardId].rarityId == (int)DEFINE_APP.CARD.RARITY.UR)
                {
                    preDownLoad.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT, Cache.mst.card[cardId].cardId);
                    preDownLoad.AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_VOICETEXT_SUB, Cache.mst.card[cardId].cardId);
                }
            }
            
        }

        List<string> voiceCueSheetList = new List<string>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> voiceDataDict = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
        // The list and dictionary must exist before the call because they are passed by ref. The
        // dictionary comes back keyed by card id.
        AppMgrs.voice.GetGachaVoice(cardIdList.ToArray(), ref voiceCueSheetList, ref voiceDataDict);

        preDownLoad.AddAcb(voiceCueSheetList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);
        // Second pass: voice data is attached to each card unit whose id has an entry. Other units
        // get none here.
        for(int i = 0; i < this.gachaAnimationData.unitList.Count; i++)
        {
            if (this.gachaAnimationData.unitList[i].IsCard() == false)
            {
                continue;
            }

            int cardId = this.gachaAnimationData.unitList[i].itemId;
            if (voiceDataDict.ContainsKey(cardId))
            {
                this.gachaAnimationData.unitList[i].SetAvailableVoice(voiceDataDict[cardId]);
            }
        }

        // The base prep step runs only after every download is queued and all voice data is
        // attached.
        base.ViewActionPrep();
    }

    /// <summary>
    /// Builds a fixed response shaped like the draw action: a door effect type, ten card results
    /// and one bonus entry, wrapped in TreeData.
    /// </summary>
    private TreeData GetDebugData()
    {
        int cardId_01 = 1001001;
        int cardId_02 = 1001002;
        int cardId_03 = 1001003;
        int cardId_04 = 1001004;
        int cardId_05 = 1001005;
        int cardId_06 = 1002001;
        int cardId_07 = 1002002;
        int cardId_08 = 1002003;
        int cardId_09 = 1002004;
        int cardId_10 = 1002005;

        object data;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("action", new Dictionary<string, object>()
        {
            {"door_effect_type",2},
            {"result",new List<object>()
            {
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_01},
                    {"glass_effect_type",1},
                    {"icon_status",1},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_02},
                    {"glass_effect_type",2},
                    {"icon_status",2},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_03},
                    {"glass_effect_type",3},
                    {"icon_status",3},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_04},
                    {"glass_effect_type",1},
                    {"icon_status",4},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_05},
                    {"glass_effect_type",2},
                    {"icon_status",5},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_06},
                    {"glass_effect_type",3},
                    {"icon_status",6},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_07},
                    {"glass_effect_type",1},
                    {"icon_status",6},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_08},
                    {"glass_effect_type",2},
                    {"icon_status",6},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_09},
                    {"glass_effect_type",3},
                    {"icon_status",6},
                }},
                {new Dictionary<string,object>(){
                    {"item_type",5},
                    {"item_id",cardId_10},
                    {"glass_effect_type",3},
                    {"icon_status",6},
                }},
            }},
            {"bonus",new List<object>()
            {
                {new Dictionary<string,object>(){
                    {"item_group_id",6}
                }}
            }}
        });

        data = dict;

        return new TreeData(data);
    }

    protected override void ViewActionInstantiate()
    {
        // Uses the data built in ApiAccessSuccess.
        gachaAnimationCtrl.Initialize(this.gachaAnimationData);

        base.ViewActionInstantiate();
    }

    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();

        // AnimationFinish is passed as the completion callback.
        this.gachaAnimationCtrl.StartAnimation(AnimationFinish);
    }


    private void AnimationFinish()
    {
        this.TransitionGachaTop();
    }

    private void TransitionGachaTop()
    {
        // Returns without clearing isWaitTap, so a later call can still perform the exit.
        if (IsProcess())
        {
            return;
        }

        if (!this.isWaitTap)
        {
            return;
        }

        this.isWaitTap = false;

        AppMgrs.audio.PlaySe(DEFINE_APP.SE_ID.DONE);
        // During the tutorial, the tutorial flow takes over and this panel does not navigate back
        // itself.
        if(AppMgrs.tutorial.isTutorial)
        {
            AppMgrs.tutorial.NextPage();
            return;
        }
        // BackGachaTop is passed to ShowNotice as its callback.
        AppMgrs.notice.ShowNotice(this.BackGachaTop);
    }

    private void BackGachaTop()
    {
        AppMgrs.scene.BackPanel(DEFINE_APP.PANEL_ID.GACHA_TOP);
    }
}
