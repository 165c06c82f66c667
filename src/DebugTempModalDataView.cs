/*
 * Modal template view: each of its five buttons opens a debug modal loaded from its own
 * size-specific prefab path under Prefabs/Modal/Debug.
 */
using UnityEngine;

public class DebugTempModalDataView : PrefabBehaviour
{
    [SerializeField] private ButtonComponent extra;
    [SerializeField] private ButtonComponent large;
    [SerializeField] private ButtonComponent medium;
    [SerializeField] private ButtonComponent wide;
    [SerializeField] private ButtonComponent small;

	// #################################################### Public Method

    public void Init()
    {
        // ボタン初期化
        extra.BtnInit(new BtnOption( "", DEFINE_APP.SE_ID.DONE, CallFromExtraBtn));
        large.BtnInit(new BtnOption( "", DEFINE_APP.SE_ID.DONE, CallFromLargeBtn));
        medium.BtnInit(new BtnOption( "", DEFINE_APP.SE_ID.DONE, CallFromMediumBtn));
        wide.BtnInit(new BtnOption( "", DEFINE_APP.SE_ID.DONE, CallFromWideBtn));
        small.BtnInit(new BtnOption( "", DEFINE_APP.SE_ID.DONE, CallFromSmallBtn));
    }

    private void CallFromExtraBtn()
    {
        // A new option is built on each press, so every press asks the scene to show another
        // modal.
        AppMgrs.scene.ShowModal(new DebugModalDisplayOption( "Prefabs/Modal/Debug/DebugTemplateModalExtraLarge"));
    }

        private void CallFromLargeBtn()
    {
        AppMgrs.scene.ShowModal(new DebugModalDisplayOption( "Prefabs/Modal/Debug/DebugTemplateModalLarge"));
    }
        private void CallFromMediumBtn()
    {
        AppMgrs.scene.ShowModal(new DebugModalDisplayOption( "Prefabs/Modal/Debug/DebugTemplateModalMedium"));
    }
        private void CallFromWideBtn()
    {
        AppMgrs.scene.ShowModal(new DebugModalDisplayOption( "Prefabs/Modal/Debug/DebugTemplateModalWide"));
    }
        private void CallFromSmallBtn()
    {
        AppMgrs.scene.ShowModal(new DebugModalDisplayOption( "Prefabs/Modal/Debug/DebugTemplateModalSmall"));
    }
}
