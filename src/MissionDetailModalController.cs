/*
 * Shows one mission's details in a modal and, on confirm, sends the player to where that mission
 * is carried out. ViewActionPrep reads the MissionDetailModalDisplayOption, blanks the message,
 * installs the button actions, fills the mission view and picks which button set to show, then
 * calls ViewPreped. The DONE action runs ChangeScene, which hides this modal and either opens the
 * Twitter posting modal or follows the mission's front transition, then runs the caller's
 * hideCallback.
 */
using UnityEngine;

public class MissionDetailModalController : ModalController {

    [Space]
    [SerializeField]
    private ButtonComponent[] challengeButtons;
    [SerializeField]
    private ButtonComponent[] noChallengeButtons;

    [Space]
    [SerializeField]
    private MissionDataView missionDataView;
    
    private MissionDetailModalDisplayOption displayOption;

    /// <summary>
    /// Reads through displayOption, so it is valid only after ViewActionPrep has assigned it;
    /// before that, reading it throws a NullReferenceException.
    /// </summary>
    public UserMissionStatusData statusData { get { return displayOption.statusData; } }

    protected override void ViewActionPrep () {

        displayOption = GetOption<MissionDetailModalDisplayOption> ();
        displayOption.option["message"] = string.Empty;

        // CANCEL and NONE both just hide the modal; DONE also reports back through hideCallback
        // when the caller supplied one.
        displayOption.action = new System.Collections.Generic.Dictionary<BTN_TYPE, ModalBtnOption> () {
            {
                BTN_TYPE.CANCEL ,
                new ModalBtnOption (
                    string.Empty, 
                    DEFINE_APP.SE_ID.CANCEL, 
                    (ModalDisplayOption modalDispOption) => { modalDispOption.HideModal(); }, 
                    true)
            },
            {
                BTN_TYPE.DONE ,
                new ModalBtnOption (
                    string.Empty, 
                    DEFINE_APP.SE_ID.DONE, 
                    (ModalDisplayOption modalDispOption) => { 
                        ChangeScene(modalDispOption);
                        if (displayOption.hideCallback != null) {
                            displayOption.hideCallback();
                        }
                    }, 
                    true)
            },
            {
                BTN_TYPE.NONE,
                new ModalBtnOption(
                        string.Empty,
                        DEFINE_APP.SE_ID.CANCEL,
                        (ModalDisplayOption modalDispOption) => { modalDispOption.HideModal(); },
                        true)
            }
        };

        missionDataView.Init (statusData);
        SetChallengeButtons (statusData.mst.isChallenge);

        ViewPreped ();
    }

    void SetChallengeButtons (bool isChallenge) {
        // Exactly one of the two button sets is active: the challenge set when the mission is a
        // challenge, the other set otherwise.
        UtilComponent.SetActive (challengeButtons, isChallenge);
        UtilComponent.SetActive (noChallengeButtons, !isChallenge);
    }

    /// <summary>
    /// Message: 
    /// ミッションボタンから取得したダイアログから
    /// OKボタン押下でシーン遷移処理を行う.
    /// </summary>
    /// <param name="modalDispOption">Modal display option.</param>
    void ChangeScene (ModalDisplayOption modalDispOption) {
        // The modal is hidden first, before any new modal or transition starts.
        modalDispOption.HideModal ();

        switch (statusData.mst.historyType) {
            // For this history type, the Twitter posting modal replaces the transition and
            // receives the tweet target and the caller's updateCallback; the return skips the
            // transition below.
            case 905:
                // ツイッター投稿モーダルを表示する
                TwitterPostingModalDisplayOption dispOpt = new TwitterPostingModalDisplayOption ("Prefabs/Modal/Twitter/TwitterPostingModal", displayOption.updateCallback);
                dispOpt.option ["tweet_id"] = statusData.mst.targetId;
                AppMgrs.scene.ShowModal (dispOpt);
                return;
        }

        MstFrontTransitionData mstTransition = statusData.mst.mstTransition;
        // With no transition data, nothing happens beyond hiding the modal.
        if (mstTransition != null) {
            // FrontTransitionにジャンプできる情報があれば、その情報をもとにページ移動
            AppMgrs.app.Transition (mstTransition);
        }
    }

    protected override void ViewActionInstantiate () {
        base.ViewActionInstantiate ();
    }

    void CallFromButtonComponent() {
        HideModal ();
    }
}
