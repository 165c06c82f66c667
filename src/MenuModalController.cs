/*
 * Runs the main menu modal: it shows a set of buttons and a menu banner list, and each button
 * either closes the menu and moves the scene to a top panel or opens another modal.
 * ViewActionInstantiate sets button visibility, wires every button to its handler, then runs the
 * base setup and shows the footer. Navigation goes through NextPanel, which closes the modal and
 * moves to the new panel only once hiding finishes, through the hide callback. Close and
 * FotterActive keep the footer in step with the menu for panels whose isFooter is false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuModalController : ModalController {

    #region ButtonComponent
    [Header("DEBUG用")]
    [SerializeField]
    private ButtonComponent btnDebug = null;

    [Header("ButtonComponent用")]
    [SerializeField]
    private ButtonComponent btnProfile = null;
    [SerializeField]
    private ButtonComponent btnItem = null;

    [SerializeField]
    private ButtonComponent btnFollower = null;

    [SerializeField]
    private ButtonComponent btnConfig = null;

    [SerializeField]
    private ButtonComponent btnHelp = null;

    [SerializeField]
    private ButtonComponent btnTwitter = null;

    [SerializeField]
    private ButtonComponent btnTakeOver = null;

    [SerializeField]
    private ButtonComponent btnSupport = null;

    [SerializeField]
    private ButtonComponent brnProtcol = null;
    #endregion

    #region バナー用
    [Header("バナー用")]
    [SerializeField]
    private GameObject wrapBanner = null;

    [SerializeField]
    private BannerDataListView normalBannerDataListView = null;

    [SerializeField]
    private ButtonComponent menuModalEnd = null;

    protected override void ViewActionInstantiate() {
        
        UtilComponent.SetActive (wrapBanner, true);
        // Visibility is set before InitializeModal so the Twitter and debug buttons follow the
        // config flags; the debug button's click handler is likewise wired only when debug mode is
        // on.
        UtilComponent.SetActive (btnTwitter, MST_CONFIG.IS_NOT_APPLYING);
        UtilComponent.SetActive (btnDebug, MST_CONFIG.IS_DEBUG_MODE);

        InitializeModal ();
        base.ViewActionInstantiate ();
        // The footer is turned on last, after base setup; FotterActive touches it only when the
        // current panel is not a footer panel, and Close turns it off again.
        FotterActive (true);
    }

    void InitializeModal () {
        btnProfile.BtnInit (OnProfile);
        btnItem.BtnInit (OnUserItem);
        btnFollower.BtnInit (OnFollower);
        btnConfig.BtnInit (OnConfig);
        btnHelp.BtnInit (OnHelp);
        btnTwitter.BtnInit (OnTwitter);
        btnTakeOver.BtnInit (OnTakeOver);
        btnSupport.BtnInit (OnSupport);
        brnProtcol.BtnInit (OnProtcol);

        menuModalEnd.BtnInit (OnClose);
        // The back action closes the modal the same way as the end button, so both also switch the
        // footer off.
        SetOnBackCallback (OnClose);
        // Loads only the banners registered for the menu display place.
        normalBannerDataListView.Init (MstBannerData.DISPLAY_PLACE_ID.MENU);

        if (MST_CONFIG.IS_DEBUG_MODE) {
            btnDebug.BtnInit (OnDebug);
        }
    }
    #endregion

    #region ButtonComponentイベント
    void OnProfile() {
        NextPanel (new ProfileTopPanelDisplayOption ());
    }

    void OnUserItem() {
        NextPanel (new ItemTopPanelDisplayOption ());
    }

    void OnFollower() {
        NextPanel (new FollowTopPanelDisplayOption ());
    }

    void OnConfig() {
        NextPanel (new ConfigTopPanelDisplayOption ());
    }

    void OnHelp() {
        NextPanel (new HelpTopPanelDisplayOption ());
    }

    void OnTwitter() {
        NextPanel (new TwitterLinkTopPanelDisplayOption ());
    }

    void OnTakeOver() {
        NextPanel (new TakeOverTopPanelDisplayOption());
    }

    void OnSupport() {
        // Support has no top panel of its own and goes straight to the help detail panel for the
        // FAQ entry.
        NextPanel (new HelpCategoryDetailPanelDisplayOption (DEFINE_APP.MENU.FAQ) );
    }
    #endregion

    #region プロトコルモーダル
    private void OnProtcol() {
        var protcolModalDisaOpt = new ProtcolModalDisplayOption ("Prefabs/Modal/Protcol/ProtocolModal");
        // Pressing DONE does nothing; only CANCEL hides the protocol modal.
        protcolModalDisaOpt.action = new Dictionary<BTN_TYPE, ModalBtnOption> () {
            {
                BTN_TYPE.DONE ,
                new ModalBtnOption (
                    string.Empty, 
                    DEFINE_APP.SE_ID.DONE, 
                    (ModalDisplayOption opt) => { return; }, 
                    true)
            },
            { 
                BTN_TYPE.CANCEL, 
                new ModalBtnOption (
                    string.Empty, 
                    DEFINE_APP.SE_ID.CANCEL, 
                    (ModalDisplayOption opt) => { opt.HideModal(); }, 
                    true) 
            }
        };
        AppMgrs.scene.ShowModal (protcolModalDisaOpt);
    }
    #endregion

    void OnClose() {
        Close ();
    }

    void NextPanel(PanelDisplayOption panelOpt) {
        // If the requested panel is already the current one, the menu just closes instead of
        // reloading it; for example, pressing Profile while on the profile top panel only hides
        // the modal.
        if (AppMgrs.page.currentPanelOpt != null && AppMgrs.page.currentPanelOpt.panelId == panelOpt.panelId) {
            Close ();
        } else {
            // The scene change runs in the hide callback, so the next panel starts only after the
            // modal has finished hiding.
            Close (() => {
                AppMgrs.scene.Next (panelOpt);
            });
        }
    }

    void Close (System.Action cb = null) {
        // The footer is switched off before hiding; cb is passed to HideModal, not to
        // FotterActive.
        FotterActive (false);
        HideModal (cb);
    }

    void FotterActive(bool isShow, System.Action cb = null) {
        // Only panels whose isFooter is false get their footer toggled here; with no current
        // panel, or with a footer panel, the call only runs cb if one was given.
        if (AppMgrs.page.currentPanelOpt != null && !AppMgrs.page.currentPanelOpt.isFooter) {
            AppMgrs.scene.footerCtrl.SetFotterActive (isShow, cb);
        } else if (cb != null) {
            cb ();
        } 
    }

    #region モーダル表示
    void OnDebug() {
        // The menu is closed first, then the debug top modal is shown without waiting for the hide
        // to finish.
        this.Close();
        var modalDispOpt = new ModalDisplayOption("Prefabs/Modal/Debug/DebugTopModal");
        AppMgrs.scene.ShowModal(modalDispOpt);
    }
    #endregion
}
