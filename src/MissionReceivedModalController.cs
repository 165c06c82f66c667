/*
 * Shows a modal for a received mission reward: the present's item is rendered in the item view,
 * cancel closes the modal, and done closes it and opens the present box modal.
 */
using System.Collections.Generic;
using static DEFINE_APP;
using UnityEngine;

public class MissionReceivedModalController : ModalController
{
    [Space]
    [SerializeField]
    ItemInfoView itemInfoView;

    MissionReceivedModalDisplayOption displayOption = null;

    protected override void ViewActionPrep()
    {
        // The option must be a MissionReceivedModalDisplayOption, and ViewActionInstantiate reads
        // its presentData, so this assignment has to happen first.
        displayOption = GetOption<MissionReceivedModalDisplayOption>();
        Dictionary<BTN_TYPE, ModalBtnOption> action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.CANCEL, new ModalBtnOption(string.Empty, SE_ID.CANCEL, (modalDispOption) => { modalDispOption.HideModal(); }) },
            { BTN_TYPE.DONE, new ModalBtnOption(string.Empty, SE_ID.DONE, (modalDispOption) => { ChangeSceneToPresentBox(modalDispOption); }) }
        };

        displayOption.action = action;

        ViewPreped();
    }

    /// <summary>プレゼントボックス画面に遷移</summary>
    private void ChangeSceneToPresentBox(ModalDisplayOption modalDispOption)
    {
        // Hides this modal first, then asks the scene to show the present box modal with its title
        // set.
        modalDispOption.HideModal();

        // プレゼントボックス画面用オプションを作っておく
        ModalDisplayOption option = new ModalDisplayOption("Prefabs/Modal/PresentBox/PresentModal");
        option.option["title"] = "プレゼントボックス";
        AppMgrs.scene.ShowModal(option);
    }

    protected override void ViewActionInstantiate()
    {
        itemInfoView.Init(displayOption.presentData.itemInfo, false);

        base.ViewActionInstantiate();
    }

    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    void CallFromButtonComponent()
    {
        HideModal();
    }
}
