/*
 * Shows the maintenance message with a reboot button and a character that speaks a maintenance
 * voice line. Prep checks files already on disk: if the maintenance voice bank exists, the
 * character comes from the display option, then a random voice character, then 501; without it,
 * 501 is used. If the chosen character's texture and actor bundle both exist, the actor is loaded;
 * otherwise a still image is shown. The chosen CharaInfo is shared by instantiation and
 * OnPlayVoice, which plays on appear and on each tap of the character.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// メンテナンス画面 TOP
/// </summary>
public class MaintenanceTopPanelController : PanelController
{
    /// <summary>
    /// メンテ中のメッセージ
    /// </summary>
    [SerializeField]
    private Text txtMaintenanceMassage;
    /// <summary>
    /// ボタン　キャラ
    /// </summary>
    [SerializeField]
    private ButtonComponent btnCharaImage;
    /// <summary>
    /// 再起動ボタン
    /// </summary>
    [SerializeField]
    private ButtonComponent btnReboot;
    /// <summary>
    /// キャラ画像
    /// </summary>
    [SerializeField]
    private GameImageView imageViewExplainChara;
    /// <summary>
    /// ACTOR キャラ 親
    /// </summary>
    [SerializeField]
    private Transform parentCharaActor;
    /// <summary>
    /// AVATER キャラ
    /// </summary>
    AdvActorCharaDataView actorChara;

    /// <summary>
    /// メンテナンス中に再生するボイスのランダム再生パターン数
    /// </summary>
    private const int RANDOM_COUNT = 2;
    /// <summary>
    /// Set in prep when the maintenance voice bank file exists; FindEnableChara looks past 501 only
    /// when it is true.
    /// </summary>
    bool isRandom = false;
    /// <summary>
    /// True when the chosen character's texture and actor bundle are both on disk; selects the
    /// actor over a still image.
    /// </summary>
    bool isUseAsset = false;

    public class CharaInfo
    {
        /// <summary>
        /// -1 marks an unset value, and isInit needs all three set.
        /// </summary>
        public int charaID = -1;
        public int charaActorID = -1;
        public int charaActorPoseID = -1;

        public CharaInfo(int chara)
        {
            charaID = chara;

            // Derived actor id: chara 501 gives 100001 + 50100 = 150101, with pose 1.
            charaActorID = 100001 + charaID * 100;
            charaActorPoseID = 1;
        }

        public CharaInfo(int chara ,int charaActor, int charaActorPose)
        {
            charaID = chara;

            charaActorID = charaActor;
            charaActorPoseID = charaActorPose;
        }

        public bool isInit()
        {
            return charaID != -1 && charaActorID != -1 && charaActorPoseID != -1;
        }
    }

    CharaInfo charaInfo = new CharaInfo(501);

    /// <summary>
    /// ビューアー事前処理.
    /// </summary>
    protected override void ViewActionPrep()
    {
        // Must run before FindEnableChara, which reads isRandom.
        if (File.Exists(DEFINE_APP.FILE.TEMP_PATH + DEFINE_APP.FILE.GetFilePath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, "v_maintenance.acb", false)))
        {
            preDownLoad.AddAcb("v_maintenance.acb", AppCriAtom.BIND_TYPE.TEMP, true);
            isRandom = true;
        }
        FindEnableChara();
        //キャラ画像を使うかどうか
        isUseAsset = CheckCharaData(charaInfo);
        if (isUseAsset)
        {
            //キャラアセットの読み込み
            AdvActorCharaDataView.AddResourceDownload(preDownLoad, charaInfo.charaActorID, charaInfo.charaActorPoseID);
        }

        // Base prep runs after the downloads are queued on preDownLoad.
        base.ViewActionPrep();
    }
    /// <summary>
    /// ビューアー初期処理2.
    /// </summary>
    protected override void ViewActionInstantiate()
    {
        UtilComponent.SetLabel(txtMaintenanceMassage, GetOption<MaintenanceTopPanelDisplayOption>().maintenanceMessage);
	    btnReboot.BtnInit(new BtnOption(OnReboot));
	    btnCharaImage.BtnInit(new BtnOption(OnPlayVoice));
        btnReboot.SetEnabled(true);
        if (charaInfo.isInit())
        {
            // Without the actor bundle a still image is loaded and instantiation finishes at once;
            // with it, ViewInstantiated is passed to InitChara as its callback.
            if (!isUseAsset)
            {
                imageViewExplainChara.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER, (long)charaInfo.charaActorID, charaInfo.charaActorPoseID, null);
                ViewInstantiated();
            }
            else
            {
                actorChara = PrefabBehaviour.Load<AdvActorCharaDataView>("Prefabs/Parts/Story/AdvActorCharaDataView", parentCharaActor);
                actorChara.InitChara(charaInfo.charaActorID, charaInfo.charaActorPoseID, ViewInstantiated, 1);
                actorChara.ViewWillAppear();
            }
        }
        else
        {
            ViewInstantiated();
        }
    }

    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();
        OnPlayVoice();
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    private void FindEnableChara()
    {
        if (!isRandom)
        {
            charaInfo = new CharaInfo(501);
            return;
        }
        else
        {
            List<CharaInfo> charaInfos = new List<CharaInfo>();

            MaintenanceTopPanelDisplayOption opt = GetOption<MaintenanceTopPanelDisplayOption>();
            CharaInfo info = new CharaInfo(opt.maintenanceCharaID, opt.maintenanceCharaActorID, opt.maintenanceCharaActorPoseID);
            // The info from the display option is chosen first when its data is present; otherwise
            // the random voice chara can replace 501.
            if (CheckCharaData(info))
            {
                charaInfo = info;
                return;
            }

            info = new CharaInfo(Cache.user.GetRandomVoiceCharaID());
            if (CheckCharaData(info))
            {
                charaInfo = info;
                return;
            }

            // The 501 fallback is not checked here; CheckCharaData in prep then decides whether
            // its actor is used.
            charaInfo = new CharaInfo(501);
        }
    }

    /// <summary>
    /// キャラのアクターアセットと表情ファイル存在チェック.
    /// </summary>
    /// <returns>存在したらtrue</returns>
    private bool CheckCharaData(CharaInfo info, bool isCheckAsset = true)
    {
        if (!info.isInit())
            return false;

        // Both files are looked up under TEMP_PATH; isCheckAsset false checks only the texture,
        // and every call shown uses the default.
        string texPath = DEFINE_APP.FILE.TEMP_PATH + DEFINE_APP.FILE.GetFilePath(DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE,GameImageView.GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER, (long)info.charaActorID, (long)info.charaActorPoseID), true);
        string actorBundlePath = DEFINE_APP.FILE.TEMP_PATH + DEFINE_APP.FILE.GetFilePath(DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, string.Format(DEFINE_APP.FILE.FORMAT_ASSET_ACTOR, info.charaActorID), true);
        if (!isCheckAsset)
        {
            return File.Exists(texPath);
        }
        return File.Exists(texPath) && File.Exists(actorBundlePath);
    }

    /// <summary>
    /// 再起動ボタン
    /// </summary>
    private void OnReboot()
    {
        // Disabled before rebooting so a second tap cannot request another reboot.
        btnReboot.SetEnabled(false);
        AppMgrs.app.RebootSplash();
    }

    private void OnPlayVoice()
    {
        // Random.Range with ints excludes the upper bound, so the suffix is 01 or 02; chara 501
        // rolling 2 gives v_mainte_501_02.
        string voiceID = string.Format(
            "v_mainte_{0:D3}_{1:D2}",
            charaInfo.charaID,
            UnityEngine.Random.Range(1, RANDOM_COUNT + 1)
        );
        // A loaded actor plays the voice itself; otherwise the audio manager plays it under the
        // panel cache type.
        if (actorChara != null)
        {
            actorChara.PlayVoice(voiceID);
        }
        else
        {
            AppMgrs.audio.PlayVoice(voiceID, null, Cache.CACHE_TYPE.PANEL);
        }
    }
}
