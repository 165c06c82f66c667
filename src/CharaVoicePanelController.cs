/*
 * Lists a character's voice lines and plays a tapped line while the character panel shows the
 * matching message. On the first display, ViewActionPrep gets the voice entries and their sound
 * bank names from AppVoiceManager. It queues those banks for download before continuing.
 * ViewActionInstantiate turns the stored entries into views, marks their badges read and creates
 * the character panel. ViewActionWillAppear and ViewActionWillDisappear slide that panel in and
 * out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// キャラ・ボイス画面
/// </summary>
public class CharaVoicePanelController : PanelController
{
    #region Field

    [SerializeField] private Transform trDataViewParent = null;
    [SerializeField] private ToJ.Mask maskList = null; //コンテナがマスク機能を使用
    private CharaPanelComponent charaPanel = null;

    private UserCharaData userCharaData = null;
    /// <summary>
    /// This list is filled by reference in ViewActionPrep and read in ViewActionInstantiate, so it
    /// depends on Prep having run first.
    /// </summary>
    private List<UserCharaVoiceData> charaDetailVoiceList = new List<UserCharaVoiceData>();


    #endregion //Field

    #region Override PanelController

    /// <summary>
    /// Called when about to appear.
    /// </summary>
    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();
        charaPanel.ShowIn(this.GetOption<CharaVoicePanelDisplayOption>().prepCharaPanelViewInfo);
    }

    /// <summary>
    /// Called when about to disappear.
    /// </summary>
    protected override void ViewActionWillDisappear()
    {
        charaPanel.ShowOut(this.GetOption<CharaVoicePanelDisplayOption>().prepCharaPanelViewInfo);
        base.ViewActionWillDisappear();
    }

    protected override void ViewActionPrep()
    {
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }

        userCharaData = this.GetOption<CharaVoicePanelDisplayOption>().userCharaData;
        // GetCharaDetailVoice fills this list of names through ref along with the voice entries.
        // The names are then queued for predownload.
        List<string> charaId = new List<string>();
        AppVoiceManager.instance.GetCharaDetailVoice(userCharaData.charaId, ref charaId, ref charaDetailVoiceList, false);
        // The banks are queued with a TEMP binding before base preparation continues, so the panel
        // does not move on until they are requested.
        preDownLoad.AddAcb(charaId.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true);

        base.ViewActionPrep();
    }

    protected override void ViewActionInstantiate()
    {
        #region chara detail voice
        //charaVoice
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        for (int i = 0; i < charaDetailVoiceList.Count; i++)
        {
            UnlockInfoDataView unlockInfoDataView = PrefabBehaviour.Load<UnlockInfoDataView>("Prefabs/Parts/Common/UnlockInfoDataView", trDataViewParent);
            unlockInfoDataView.Init(charaDetailVoiceList[i],
                                OnDataView, true);
            unlockInfoDataView.Show();
            AppMgrs.badge.ReadUserBadgeData(charaDetailVoiceList[i]);
        }
        
        // The panel is created once, on the first display, and ViewActionWillAppear depends on it
        // existing.
        if (charaPanel == null)
        {
            charaPanel = PrefabBehaviour.Load<CharaPanelComponent>("Prefabs/Parts/Common/CharaPanelComponent"
                , base.transform, true);
            charaPanel.InitCharaMessage(userCharaData.charaId);
        }
        #endregion //chara detail voice

        if (maskList != null)
            maskList.SetMaterial(trDataViewParent);


        base.ViewActionInstantiate();
    }

    private void OnDataView(BaseDataView baseDataView)
    {
        UnlockInfoDataView unlockInfoDataView = baseDataView as UnlockInfoDataView;


        PlayVoice(unlockInfoDataView);
    }

    private void PlayVoice(UnlockInfoDataView unlockInfoDataView)
    {
        var charaVoiceData = unlockInfoDataView.userUnlockInfo as UserCharaVoiceData;

        // A line without a cue name does nothing: no sound plays, no indicator turns on and the
        // message does not change.
        if (string.IsNullOrEmpty(charaVoiceData.mstCharaVoiceData.cueName))
        {
            return;
        }

        // 音声再生
        AppMgrs.audio.PlayVoice(charaVoiceData.mstCharaVoiceData.cueName, () =>
        {
            // The end-of-voice callback turns off the indicator that StartPlaying turns on below.
            unlockInfoDataView.FinishPlaying();
        }, Cache.CACHE_TYPE.PANEL);

        unlockInfoDataView.StartPlaying();

        // The panel's message is switched to the one for this character and voice id at the same
        // moment playback starts.
        charaPanel.ChangeMessage(charaVoiceData.charaId, charaVoiceData.charaVoiceId);
    }

    #endregion //Override PanelController
}
