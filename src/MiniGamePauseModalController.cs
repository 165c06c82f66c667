/*
 * Pause modal that, on instantiate, shows either its tutorial or its normal content, depending on
 * whether a tutorial is running.
 */
using UnityEngine;

public class MiniGamePauseModalController : ModalController
{
    [SerializeField] private GameObject objTutorial;
    [SerializeField] private GameObject objNormal;

    protected override void ViewActionInstantiate()
    {
        SetIgnoreOnBackCallback(true);
        var opt = GetOption<MiniGamePauseModalDisplayOption>();
        UtilComponent.SetActive(objNormal, opt.isDisplayGiveUpButton);
        // HideGiveUpButton overrides the objNormal state just set, so tutorial status decides its
        // visibility.
        HideGiveUpButton();
        base.ViewActionInstantiate();
    }

    void HideGiveUpButton()
    {
        UtilComponent.SetActive(objTutorial, AppMgrs.tutorial.isTutorial);
        UtilComponent.SetActive(objNormal, !AppMgrs.tutorial.isTutorial);
    }
}
