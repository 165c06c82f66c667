/*
 * Shows the rewards received from missions as a list and offers a jump to the present box.
 * ViewActionPrep reads the display option and installs the buttons: CANCEL hides the modal, and
 * DONE hides it and opens the present box modal. ViewActionInstantiate builds one row per reward
 * before the base instantiation runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionReceivedAllModalController : ModalController {

    [SerializeField]
    private Transform scrollViewContentParent;
    private MissionReceivedAllModalDisplayOption displayOption;

    protected override void ViewActionPrep () {
        displayOption = GetOption<MissionReceivedAllModalDisplayOption> ();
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
                        ChangeSceneToPresentBox(modalDispOption);
                    },
                    true)
            }
        };
        ViewPreped ();
    }

    void ChangeSceneToPresentBox(ModalDisplayOption modalDispOption) {
        modalDispOption.HideModal ();

        // Opens the present box as a new modal after this one is asked to hide, with its title set
        // through the option dictionary.
        var modalDispOpt = new ModalDisplayOption ("Prefabs/Modal/PresentBox/PresentModal");
        modalDispOpt.option ["title"] = "プレゼントボックス";
        AppMgrs.scene.ShowModal (modalDispOpt);
    }

    protected override void ViewActionInstantiate () {
        // displayOption is assigned in ViewActionPrep, so prep must run before this; itemDataList
        // must not be null, or the foreach throws.
        CreateRewardList (displayOption.itemDataList);
        base.ViewActionInstantiate ();
    }

    private void CreateRewardList(List<PresentData> list) {
        foreach (PresentData data in list) {
            // Each PresentData gets its own row, loaded from the mission received prefab under the
            // scroll content, then initialised and shown; an empty list leaves the scroll view
            // empty.
            PresentDataView itemGroup = PrefabBehaviour.Load<PresentDataView>("Prefabs/Parts/Mission/MissionReceivedDataView", this.scrollViewContentParent);
            itemGroup.Init (data, null, false, false, true);
            itemGroup.Show ();
        }
    }

    protected override void ViewActionDidAppear () {
        base.ViewActionDidAppear ();
    }

    void CallFromButtonComponent() {
        HideModal ();
    }
}
