/*
 * Shows one help entry in a modal, chosen by the ID in its display option. Initialize sets the
 * title from the help master record, widens the content to the mask's width, and loads a data view
 * that is given the image width and that record. The preparation step reports itself done at once,
 * with no server request. The close button and the back action both just hide the modal.
 */
using UnityEngine;

public class HelpDetailModalController : ModalController
{
    [SerializeField] private GameObject parent;
    [SerializeField] private RectTransform rectTransformContent;
    [SerializeField] private ButtonComponent closeBtn;

    [Header("描画範囲かつ背景サイズ")]
    [SerializeField] private RectTransform mask;
    [Header("画像サイズ(描画範囲より小さく)")]
    [SerializeField] private float imageWidth;

    /// <summary>
    /// 画像描画の直前処理
    /// </summary>
    protected override void ViewActionPrep()
    {
        // Marks preparation done at once, because this modal needs no server data.
        ViewPreped();

        //　以上で画像描画へ
    }

    /// <summary>
    /// 初期処理(使用前に必ずコールで呼び出す)
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Reads the display option, so the option must already be set when Initialize is called.
        this.InitializeModal();
    }

    /// <summary>
    /// モーダルコンテンツ初期処理
    /// </summary>
    private void InitializeModal()
    {
        closeBtn.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, this.CallFromCloseButton));
        // Back navigation uses the same handler as the close button.
        base.SetOnBackCallback(this.CallFromCloseButton);

        int detailId = base.GetOption<HelpDetailModalDisplayOption> ().detailId;

        UtilComponent.SetLabel(txtTitle, Cache.mst.help [detailId].title);

        // Only the width is changed, to match the mask; the content's height is kept.
        this.rectTransformContent.sizeDelta = new Vector2(this.mask.sizeDelta.x, this.rectTransformContent.sizeDelta.y);

        HelpDetailDataView dataView = PrefabBehaviour.Load<HelpDetailDataView>("Prefabs/Parts/Help/HelpDetailDataView", this.parent.transform);
        dataView.Init(this.imageWidth, Cache.mst.help[detailId]);
        dataView.Show();
    }

    private void CallFromCloseButton()
    {
        this.HideModal();
    }
}
