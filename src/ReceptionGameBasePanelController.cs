/*
 * Base for reception mini-game panels. It prepares deck and support card data, voices, stand
 * images and avatars, applies leader skills through cut-ins, and runs the shared pause, give-up
 * and result flow, while the abstract members supply the game itself. ViewActionPrep either builds
 * card data from the cache on a comeback or first calls the battle start API; both paths end in
 * PreDownLoadVoiceData, which calls ViewPreped. ViewActionInstantiate then builds
 * userCardGameDataList, sets avatars and creates one hidden cut-in per leader skill, which
 * CutInLeaderSkill later plays in order. isInPause and pauseModalDispOpt carry the pause state
 * between OnPause, the modals and OnResume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リセプションゲーム内のゲーム部分のパネルの基本コンポーネント
/// </summary>
public abstract class ReceptionGameBasePanelController : PanelController
{
    /// <summary>
    /// CheckLeaderSkill instantiates these cut-in prefabs under objBase: the right prefab for the
    /// deck's center card and the left prefab for the support card.
    /// </summary>
    [SerializeField]
    protected GameObject prefabLeaderSkillCutInRight;
    [SerializeField]
    protected GameObject prefabLeaderSkillCutInLeft;

    [SerializeField]
    protected GameObject objBase;
    /// <summary>
    /// This field is optional: SetCharaAvatarInfo returns without setting any avatar info when it
    /// is not assigned.
    /// </summary>
    [SerializeField]
    protected MiniGameAvatarManagerBase avatarMgr;

    /// <summary>
    /// SetCustomerInfo fills this icon, the name label and the corner color from the selected
    /// customer.
    /// </summary>
    [SerializeField]
    protected SpriteAtlasUV imgCustomerAttribute;
    [SerializeField]
    protected Text txtCustmerName;
    [SerializeField]
    protected Image imgCorner;

    //接客情報
    public ReceptionContext context;

    protected ReceptionSupportInfo supportInfo { get; private set; }

    /// <summary>
    /// デッキのカード情報
    /// </summary>
    public UserCardData supportUserCardData;
    /// <summary>
    /// This list is set from the cached deck at context.deckIndex during ViewActionPrep, on both
    /// the comeback and API paths, before any other method reads it.
    /// </summary>
    protected List<UserCardData> userDeckCardDataList { get; private set; }
    /// <summary>
    /// Holds the deck cards in deck order with the support card last. SetUserCardGameDataList
    /// builds it, and SetSkillEffectValue indexes into it.
    /// </summary>
    public List<UserCardGameData>userCardGameDataList { get; private set; }
    /// <summary>
    /// Game data of the support card. SetCardRelatedInfo creates it on a comeback; otherwise
    /// callBackStartGameAPI creates it from the response.
    /// </summary>
    protected UserCardGameData supportLeaderCardGameData { get; private set; }

    //リーダースキル情報
    protected List<ReceptionGameSkillData> rgSkillList { get; private set; }

    //開始時のコールバック
    protected Action callBackInitialize;

    //オープニング
    [SerializeField]
    private Transform trOpening;
    protected GameOpening gameOpening;

    /// <summary>
    /// コメバフラグ
    /// </summary>
    protected bool isComeBack;

    /// <summary>
    /// ゲームが終了したか
    /// </summary>
    private bool isGameFinish;

    /// <summary>
    /// ゲームのデータがSaveされているか
    /// </summary>
    protected bool isDataSaved;

    /// <summary>
    /// ポーズモーダルの表示オプション
    /// </summary>
    private MiniGamePauseModalDisplayOption pauseModalDispOpt;

    /// <summary>
    /// ミニゲームでのボイス
    /// </summary>
    protected Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();

    #region protected method

    /// <summary>
    /// ゲに共通の初期化処理をする
    /// </summary>
    protected abstract void InitGameBase();

    /// <summary>
    /// タイムをのばす
    /// </summary>
    /// <param name="time"></param>
    protected abstract void ExtendTime(float time);

    /// <summary>
    /// ポーズ開始
    /// </summary>
    protected abstract void PauseStart();
    /// <summary>
    /// ポーズ解除
    /// </summary>
    protected abstract void PauseRelease();
    /// <summary>
    /// ゲームを諦める
    /// </summary>
    protected abstract void GiveUp();
    /// <summary>
    /// ゲームが途中終了（コメバ）を保存してあるか
    /// サーバリクエスト継続の場合はデータをがあるとする
    /// </summary>
    /// <returns>true:存在する</returns>
    public abstract bool CheckIfTemporaryDataExist();

    #endregion

    private void SetSupportLeaderCardGameData(UserCardGameData data)
    {
        supportLeaderCardGameData = data;
    }

    private void SetUserDeckCardList(int deckIndex)
    {
        userDeckCardDataList = Cache.user.userDeck[deckIndex].cardList;
    }


    /// <summary>
    /// アニメーション再生ができるか
    /// </summary>
    /// <param name="comboCount">コンボ数</param>
    /// <returns>true:OK</returns>
    public virtual bool ShowAvatarChara(int comboCount)
    {
        // The base panel allows the avatar animation for any combo count; subclasses can override
        // this to restrict it.
        return true;
    }

    /// <summary>
    /// ゲーム開始前のカードやキャラのデータの初期化
    /// </summary>
    protected void SetCardRelatedInfo()
    {
        // Order matters here. The deck list must be set before the support card data, which takes
        // the deck count as its second argument, and before the voice preload, which walks the
        // deck.
        SetUserDeckCardList(context.deckIndex);

        SetSupportLeaderCardGameData(new UserCardGameData(supportUserCardData, userDeckCardDataList.Count, true));

        //ミニゲームで使うボイスをダウンロード
        //コメバのときはサーバアクセスなし
        PreDownLoadVoiceData();
    }


    protected void SetCustomerInfo()
    {
        UtilComponent.SetLabel(txtCustmerName, context.selectedCustomer.mstCustomer.name);

        string[] attributeString = { "sweet", "bitter", "fresh" };
        // The atlas name is formatted with the numeric attribute id, but the color table is
        // zero-based, so attribute id 1 picks customerAttrColors[0].
        UtilComponent.SetSpriteAtlasUV(imgCustomerAttribute, string.Format(DEFINE_APP.FILE.ATLAS.COMMON.ATTRIBUTE_ICON, (int)context.selectedCustomer.attributeId));
        UtilComponent.SetImageColor(imgCorner, DEFINE_APP.COLOR.customerAttrColors[(int)context.selectedCustomer.attributeId - 1]);
    }

    /// <summary>
    /// ゲームスタート用API
    /// </summary>
    private void OnAccessBattleStartAPI()
    {
        // A customer type other than COMMON or SPECIAL leaves url empty and id -1 in the request.
        string url = string.Empty;
        int id = -1; //MstCustomerParam Master

        //通常か特殊かでAPIを変える
        switch (context.selectedCustomer.customerType)
        {
            case DEFINE_APP.RECEPTION.CUSTOMER.COMMON:
                url = "battle/start/index";
                id = context.selectedCustomer.mstCustomerParam.customerParamId;
                break;
            case DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL:
                url = "battle/start/special";
                id = context.selectedCustomer.mstCustomerParamSpecial.customerParamId;
                break;
        }

        // This block identifies the supporting user and their main leader card to the server.
        Dictionary<object, object> dicSupportOtherUser = new Dictionary<object, object>()
        {
            {"user_id", context.supportInfo.userId},
            {"main_leader_card_unique_id", context.supportInfo.mainCenterCardUniqueId}
        };

        // The stamina rate goes as lost_hp_times, and the deck index goes as deck_no, without
        // conversion.
        Dictionary<object, object> dic = new Dictionary<object, object>()
        {
            {"customer_param_id", id},
            {"lost_hp_times", context.staminaRate},
            {"deck_no", context.deckIndex},
            {"support_user_data", dicSupportOtherUser}
        };

        // The response goes to callBackStartGameAPI, which continues the preparation that
        // ViewActionPrep started.
        ApiAccess apiAccess = new ApiAccess(url, dic, callBackStartGameAPI);
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
    }

    /// <summary>
    /// ミニゲームで使うボイスをダウンロードする
    /// </summary>
    private void PreDownLoadVoiceData()
    {
        // There are two acb lists, filled separately for the minigame and minigame2 voice sets,
        // while both sets are merged into availableMiniGameVoice.
        List<string> acbList = new List<string>();
        List<string> acbList2 = new List<string>();

        //キャラIdのリスト化する
        List<int> charaIdList = new List<int>();
        for (int i = 0, max = userDeckCardDataList.Count; i < max; i++)
        {
            charaIdList.Add(userDeckCardDataList[i].charaId);
        }
        // The support character is appended after the deck, so a four-card deck yields five
        // character ids.
        charaIdList.Add(supportUserCardData.charaId);

        AppVoiceManager.instance.GetMiniGameVoice(charaIdList.ToArray(), "minigame", ref acbList, ref availableMiniGameVoice, true);

        preDownLoad.AddAcb(acbList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);

        AppVoiceManager.instance.GetMiniGameVoice(charaIdList.ToArray(), "minigame2", ref acbList2, ref availableMiniGameVoice, true);

        preDownLoad.AddAcb(acbList2.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);

        // This call signals that preparation is done. It is the last step of both the comeback
        // path and the API path.
        ViewPreped();

    }

    /// <summary>
    /// ゲームで使う立ち絵キャラのダウンロード
    /// </summary>
    private void PreDownLoadCardCharaImg()
    {
        for (int i = 0, max = userDeckCardDataList.Count; i < max; i++)
        {
            // Queues stand images for every deck card, then for the support card.
            preDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, userDeckCardDataList[i]);
        }
        preDownLoad.AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_STAND, supportUserCardData);
    }
    /// <summary>
    /// 特殊キャラ用
    /// ゲームで使うAvatarのアセット郡のダウンロード
    /// </summary>
    private void PreDownLoadAvatarAsset()
    {
        var avatarAssetPaths = new List<string>();
        // デッキ
        for (var i = 0; i < userDeckCardDataList.Count; i++)
        {
            // 通常衣装のみ
            var charaId = userDeckCardDataList[i].charaId;
            // The avatar id is the digit 1, then charaId and 1, each padded to three digits. For
            // example, charaId 12 gives "1012001", which parses to 1012001.
            var assetPathList = RoomResourcesCache.instance.GetPreloadPathsOfAvatar(int.Parse(string.Format("{1}{0:D3}{2:D3}", charaId,
                1, 1)));
            for (var j = 0; j < assetPathList.Count; j++)
            {
                avatarAssetPaths.Add(assetPathList[j]);
            }
        }

        {
            // お手伝い通常衣装のみ
            var charaId = supportUserCardData.charaId;
            var assetPathList = RoomResourcesCache.instance.GetPreloadPathsOfAvatar(int.Parse(string.Format("{1}{0:D3}{2:D3}", charaId,
                1, 1)));
            for (var j = 0; j < assetPathList.Count; j++)
            {
                avatarAssetPaths.Add(assetPathList[j]);
            }
        }

        // Avatar assets are queued on the display option's preload rather than on preDownLoad, and
        // only when that option exists.
        if (panelDispOpt != null)
        {
            panelDispOpt.preDownload.AddUnityAsset(avatarAssetPaths.ToArray());
        }

    }

    protected override void ViewActionInstantiate()
    {
        base.ViewActionInstantiate();
        // The subclass callback runs first. After it, SetUserCardGameDataList must come before
        // CheckLeaderSkill, because it fills the leader skill list that CheckLeaderSkill turns
        // into cut-ins.
        if (callBackInitialize != null)
        {
            callBackInitialize();
        }
        //デッキキャラと応援キャラの情報を統一する
        SetUserCardGameDataList();

        //キャラのAvatarを設定
        SetCharaAvatar();

        //リーダースキルを発動させる
        CheckLeaderSkill();


    }




    protected override void ViewActionPrep()
    {
        // The context is taken from the display option first, so InitGameBase and every later step
        // can read it.
        context = this.GetOption<ReceptionGameMainPanelDisplayOption>().context;

        //共通項目のゲーム初期化
        InitGameBase();

        //共通のSeの個別AcbのダウンロードSetup
        preDownLoad.AddAcb("se_minigame.acb", AppCriAtom.BIND_TYPE.TEMP, true);


        //コメバのときはサーバアクセスなし
        if (isComeBack)
        {
            // On comeback the server is not contacted; the card data and voice preload come from
            // the cache, and the voice preload calls ViewPreped.
            SetCardRelatedInfo();
        }
        else
        {
            // Only the deck list is set on this path; supportLeaderCardGameData is created later
            // in callBackStartGameAPI.
            userDeckCardDataList = Cache.user.userDeck[context.deckIndex].cardList;
            OnAccessBattleStartAPI();
        }
    }

    protected void ShowOpening(string strDifficulty,Action callback)
    {
        // Loads the opening prefab under trOpening, initialises it with the difficulty text and
        // the callback, then shows it.
        this.gameOpening = GameOpening.Load<GameOpening>("Prefabs/Parts/Reception/Game/GameOpening", this.trOpening);
        this.gameOpening.Init(strDifficulty,callback);
        this.gameOpening.Show(null);
    }
    protected void SetCharaAvatar()
    {
        // Collects costume ids in deck order with the support card last, the same order in which
        // SetCharaAvatarInfo passes cards to avatarMgr.
        var costumeIdList = new List<int>();
        for (var i = 0; i < userDeckCardDataList.Count; i++)
        {
            costumeIdList.Add(GetAvatarCostumeId(userDeckCardDataList[i].charaId, false));
        }
        costumeIdList.Add(GetAvatarCostumeId(supportUserCardData.charaId, true));

        // SetCharaAvatarInfo is passed to the preload as its callback.
        RoomResourcesPreload.instance.SetAvatar(
            costumeIdList.ToArray(),
            SetCharaAvatarInfo,
            true);
        
    }
    protected int GetAvatarCostumeId(int charaId, bool isSupport)
    {
        int costumeId;
        // The user's chosen costume applies only to owned deck characters. The support character,
        // or a character missing from Cache.user.chara, gets
        // DEFINE_APP.AVATAR.GetCostumeId(charaId, 1).
        if (Cache.user.chara.ContainsKey(charaId) && !isSupport)
        {
            costumeId = Cache.user.chara[charaId].costumeId;
        }
        else
        {
            costumeId = DEFINE_APP.AVATAR.GetCostumeId(charaId, 1);
        }
        return costumeId;
    }

    /// <summary>
    /// デッキキャラと応援キャラの情報を統一する
    /// </summary>
    protected void SetUserCardGameDataList()
    {
        userCardGameDataList = new List<UserCardGameData>();

        int i = 0;
        // i is declared outside the loop because the support slot below is i + 1. With four deck
        // cards, the deck uses slots 0 to 3 and the support card gets slot 5.
        for (i = 0; i < userDeckCardDataList.Count; i++)
        {
            //UserCardDataからUserCardGameDataを作る（応援キャラクター以外）
            var cardGameData = new UserCardGameData(userDeckCardDataList[i], i, false);

            //カードスロット（UIのインデックス）を設定
            cardGameData.SetCardSlotIndex(i);

            userCardGameDataList.Add(cardGameData);
        }
        //応援キャラクターをリストに入れ込む格好だ
        supportLeaderCardGameData.SetCardSlotIndex(i + 1);

        //サポートも同じだから、入れる
        userCardGameDataList.Add(supportLeaderCardGameData);

        // This call must follow the support card's addition, because the support card qualifies
        // for a leader skill through isSupportCard.
        CreateLeaderSkillCardGameDataList();

    }

    /// <summary>
    /// キャラのAvatarを設定
    /// </summary>
    private void SetCharaAvatarInfo()
    {
        if (avatarMgr == null)
        {
            return;
        }
        avatarMgr.SetCharaInfo(userDeckCardDataList, supportLeaderCardGameData.userCardData);
    }

    private void callBackStartGameAPI(Access access, AppData appData)
    {
        // Everything read from the response sits under "action".
        AppData response = appData["action"];

        //応援に出てくるキャラを設定
        if (response.ContainsKey("support_user_card_data"))
        {
            // Without this key, supportUserCardData and supportLeaderCardGameData keep whatever
            // values they already had.
            AppData supportData = response["support_user_card_data"];
            supportUserCardData = new UserCardData(supportData);

            //応援キャラのリーダースキルのレベルを１のままに（通常は凸数による）
            supportLeaderCardGameData = new UserCardGameData(supportUserCardData, 0, true);
        }


        //ゲームで使用する立ち絵キャラクターをダウンロードしておく
        PreDownLoadCardCharaImg();


        if (context.selectedCustomer.customerType == DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL)
        {
            //特殊キャラのみAvatarをダウンロードする
            PreDownLoadAvatarAsset();
        }

        // The voice preload runs last because it calls ViewPreped.
        PreDownLoadVoiceData();

    }
    /// <summary>
    /// リーダースキルかどうかのチェック
    /// </summary>
    private void CheckLeaderSkill()
    {
        // Creates one cut-in per leader skill entry, in the same order, so PlayLeaderSkillCutIn
        // can pair index 0 of both lists.
        for (int i = 0; i < leaderSkillCardGameDataList.Count; i++)
        {
            UserCardGameData userCardGameData = leaderSkillCardGameDataList[i];
            GameObject GOCutIn = userCardGameData.isSupportCard == false ? prefabInstantiate(objBase, prefabLeaderSkillCutInRight, 1f) : prefabInstantiate(objBase, prefabLeaderSkillCutInLeft, 1f);
            //スキル発動時に表示させる為、一旦非表示
            GOCutIn.SetActive(false);
            GameLeaderSkillCutIn GOCutInScript = GOCutIn.GetComponent<GameLeaderSkillCutIn>();

            leaderSkillCutInList.Add(GOCutInScript);
        }
    }


    /// <summary>
    /// リーダースキルを発動できるリストを作る作る
    /// </summary>
    private void CreateLeaderSkillCardGameDataList()
    {
        // Only index 0, the deck's center, and the support card qualify, and only when their
        // leader skill data is present. When both qualify, the list holds the center first, then
        // the support card.
        for (int i = 0; i < userCardGameDataList.Count; i++)
        {
            if (userCardGameDataList[i].mstLeaderCardSkillData != null)
            {
                //センターか支援キャラのスキルを入れる
                if (i == 0 || userCardGameDataList[i].isSupportCard == true)
                {
                    leaderSkillCardGameDataList.Add(userCardGameDataList[i]);
                }
            }
        }

    }

    /// <summary>
    /// カットイン発動
    /// </summary>
    /// <param name="callBackOnFinishLeaderSkillCutIn">終了後のコールバック</param>
    protected void CutInLeaderSkill(Action callBackOnFinishLeaderSkillCutIn)
    {
        // With no cut-ins created, the callback runs at once and no leader skill sound is played.
        if (leaderSkillCutInList.Count == 0)
        {
            callBackOnFinishLeaderSkillCutIn();
        }
        else
        {
            PlayLeaderSkillCutIn(callBackOnFinishLeaderSkillCutIn);

        }
    }


    List<UserCardGameData> leaderSkillCardGameDataList = new List<UserCardGameData>();

    private List<GameLeaderSkillCutIn>leaderSkillCutInList = new List<GameLeaderSkillCutIn>();

    /// <summary>
    /// カットイン発動し、効果発動
    /// </summary>
    /// <param name="callBackOnFinishLeaderSkillCutIn">終了後のコールバック</param>
    private void PlayLeaderSkillCutIn(Action callBackOnFinishLeaderSkillCutIn)
    {
        //リーダースキルカットインの音をならす
        AppMgrs.audio.PlaySe("se_gm_leaderskill", null, Cache.CACHE_TYPE.PANEL);

        //カットイン表示
        //カットインアニメーション＋説明文表示

        if (leaderSkillCardGameDataList.Count == 0)
        {
            //カットイン表示がない場合は終わり
            callBackOnFinishLeaderSkillCutIn();
        }
        else
        {
            // Each call consumes the first pending skill. The leader skill sound above plays on
            // every call, so it plays once per cut-in in the chain.
            var userCardData = leaderSkillCardGameDataList[0];

            GameVoiceManager.PlayLeaderSkillVoice(userCardData.userCardData, this.availableMiniGameVoice);
            //リーダースキル発動
            var mstLeaderSkillData = userCardData.mstLeaderCardSkillData;

            for (int i = 0; i < userCardGameDataList.Count; i++)
            {
                var userCardDataList = userCardGameDataList[i].userCardData;
                // The skill boosts every card, support included, whose attribute matches
                // skillTarget; a time extension is for the game, so it is applied once.
                if (mstLeaderSkillData.skillTarget == userCardDataList.mstCardData.attribute)
                {
                    SetSkillEffectValue(i, mstLeaderSkillData);
                    if (mstLeaderSkillData.skillType == 3)
                    {
                        break;
                    }
                }
            }
            // The entry is removed before nextCallback is built, so the Count check below sees
            // only the skills still remaining.
            leaderSkillCardGameDataList.RemoveAt(0);



            Action nextCallback = null;

            // If skills remain, the next callback replays this method for the next one; otherwise
            // it is the caller's final callback.
            if (leaderSkillCardGameDataList.Count != 0)
            {
                //  次のカットインを再生する
                nextCallback = () => { this.PlayLeaderSkillCutIn(callBackOnFinishLeaderSkillCutIn); };
            }
            else
            {
                nextCallback = callBackOnFinishLeaderSkillCutIn;
            }

            
            //カットインスクリプト
            GameLeaderSkillCutIn GOCutInScript = leaderSkillCutInList[0];

            // The cut-in receives the skill, the card and nextCallback. The chain continues only
            // through that callback.
            GOCutInScript.Init(mstLeaderSkillData, userCardData.userCardData,nextCallback);


            // Removed in step with leaderSkillCardGameDataList, so index 0 of both lists keeps
            // pairing the same skill and cut-in.
            leaderSkillCutInList.RemoveAt(0);



        }
    }

    /// <summary>
    /// リーダースキルの効果をカードデータにのせる
    /// </summary>
    /// <param name="cardListIndex"></param>
    /// <param name="mstSkillData"></param>
    protected void SetSkillEffectValue(int cardListIndex, MstCardSkillData mstSkillData)
    {
        // Type 1 raises the card's score effect, flagged when skillTarget is 4. Type 2 adds to the
        // skill trigger ratio. Type 3 extends the game time. Any other type changes nothing.
        switch (mstSkillData.skillType)
        {
            case 1:
                //スコアエフェクトアップ
                userCardGameDataList[cardListIndex].SetEffectValue(mstSkillData.effectValue, mstSkillData.skillTarget == 4);
                break;
            // The int cast truncates, so an effectValue of 2.7 adds 2.
            case 2:
                //スキル発動アップ
                userCardGameDataList[cardListIndex].SetSkillTrigerAddRatio((int)mstSkillData.effectValue);
                break;
            case 3:
                //時間アップ
                ExtendTime(mstSkillData.effectValue);
                break;
            default:
                //ない
                break;
        }
    }



    /// <summary>
    /// prefabを生成して親の子にするやつ
    /// </summary>
    /// <param name="parent">親オブジェクト</param>
    /// <param name="src">生成するPrefab</param>
    /// <param name="scale">大きさ</param>
    protected GameObject prefabInstantiate(GameObject parent, GameObject src, float scale = 1.0f)
    {
        // Scale applies to x and y only; z stays 1. The position is reset after SetParent, so the
        // object sits at its parent's origin.
        GameObject SetObject = UnityEngine.Object.Instantiate(src);
        SetObject.transform.SetParent(parent.transform);
        SetObject.transform.localScale = new Vector3(scale, scale, 1);
        SetObject.transform.localPosition = new Vector3(0, 0, 0);

        return SetObject;
    }



    /// <summary>
    /// These flags can be overridden and all default to true. The give-up flag is passed to the
    /// pause modal, and the countdown flag chooses the resume path in PauseEnd.
    /// </summary>
    protected virtual bool isDisplayPauseButton
    {
        get
        {
            return true;
        }
    }

    protected virtual bool isDisplayGiveUpButton
    {
        get
        {
            return true;
        }
    }

    protected virtual bool isPlayCountDownAnimation
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// ゲームを一時停止中かどうか
    /// </summary>
    public bool isInPause { get; protected set; }

    /// <summary>
    /// アプリケーションが閉じられた（バックグラウンドになった）
    /// </summary>
    /// <param name="isPause">true:閉じた／false:開いた</param>
    private void OnApplicationPause(bool isPause)
    {
        // After GoResult sets the finish flag, focus changes no longer pause the game or open a
        // modal.
        if (this.isGameFinish)
        {
            return;
        }

        // Going to the background pauses the game. Returning with customerType 0 reopens the pause
        // modal, which does nothing if one is already recorded.
        if (isPause == true)
        {
            OnPause();
        }
        else if (this.context != null && (int)this.context.selectedCustomer.customerType == 0)
        {
            //アプリに復帰した場合はポーズモーダルを復活させる
            this.CreatePauseModal();
        }
    }

    /// <summary>
    /// ゲームを一時停止させる
    /// </summary>
    public void OnPause()
    {
        // Repeated calls do nothing until OnResume clears the flag, so PauseStart runs once per
        // pause.
        if (this.isInPause)
        {
            return;
        }

        this.isInPause = true;

        this.PauseStart();
        this.CreatePauseModal();
    }

    /// <summary>
    /// ミニゲームポーズモーダルを生成する
    /// </summary>
    protected void CreatePauseModal()
    {
        // pauseModalDispOpt is cleared only in OnResume, so at most one pause modal is created per
        // pause.
        if (this.pauseModalDispOpt != null)
        {
            return;
        }

        this.pauseModalDispOpt = new MiniGamePauseModalDisplayOption("Prefabs/Modal/Common/MiniGamePauseModal", this.isDisplayGiveUpButton);
        // Done leads to the give-up confirmation. pauseModalDispOpt stays set while that
        // confirmation is shown, so no second pause modal opens before OnResume.
        this.pauseModalDispOpt.action[BTN_TYPE.DONE] = new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, (ModalDisplayOption opt) =>
        {
            this.ShowGiveUpConfirmModal();
            this.pauseModalDispOpt.HideModal();
        }, true);
        this.pauseModalDispOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption opt) =>
        {
            this.OnResume();
        }, true);

        AppMgrs.scene.ShowModal(this.pauseModalDispOpt);
    }

    /// <summary>
    /// 諦めるかどうかの確認モーダルを表示する
    /// </summary>
    private void ShowGiveUpConfirmModal()
    {
        var modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
        modalOpt.option["title"] = "確認";
        modalOpt.option["message"] = "ゲームを諦めます。よろしいですか？ \n\n <color=#ff2842>※今までのゲーム結果は反映されません。</color>";
        modalOpt.option["is_ignore_android_callback"] = true;
        // Confirming gives up through the subclass's GiveUp; closing resumes the game through
        // OnResume.
        modalOpt.action[BTN_TYPE.DONE] = new ModalBtnOption("決定", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption modalDispOpt) =>
        {
            this.OnGiveUp();
            modalOpt.HideModal();
        }, true);
        modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) =>
        {
            this.OnResume();
            modalOpt.HideModal();
        }, true);

        AppMgrs.scene.ShowModal(modalOpt);
    }

    /// <summary>
    /// ゲームを再スタートさせる
    /// </summary>
    public void OnResume()
    {
        this.isInPause = false;

        // The flag is cleared before PauseEnd and the modal record after it, so a later pause can
        // open a fresh modal.
        this.PauseEnd();
        this.pauseModalDispOpt = null;
    }

    /// <summary>
    /// カウントダウン等の終了処理をする
    /// </summary>
    private void PauseEnd()
    {
        // Both branches end in PauseRelease; CountDown is the route taken when the countdown flag
        // is on.
        if (this.isPlayCountDownAnimation)
        {
            this.CountDown();
        }
        else
        {
            this.PauseRelease();
        }
    }

    /// <summary>
    /// ゲームを再開始させる前にカウントダウンする
    /// </summary>
    protected void CountDown()
    {
        this.PauseRelease();
    }

    /// <summary>
    /// ゲームを諦める
    /// </summary>
    public void OnGiveUp()
    {
        this.GiveUp();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    protected void GoResult(int score, bool isGiveUp)
    {
        // The flag is set before leaving the panel, so OnApplicationPause ignores later focus
        // changes.
        this.isGameFinish = true;

        // The collected voices go on to the result panel together with the context, score and
        // give-up flag.
        AppMgrs.page.Next(new ReceptionResultTopPanelDisplayOption(context, score, availableMiniGameVoice, isGiveUp, false));
    }

    /// <summary>
    /// 途中終了データの削除
    /// </summary>
    protected void DeleteBreakData()
    {
        // The customer's minigame id is cast to a panel id to choose which saved break data to
        // clear.
        Cache.kvsBreak.ClearTemporarySaveData((DEFINE_APP.PANEL_ID)context.selectedCustomer.minigameId);
    }

}
