/*
 * Shows a card's detail view for the gallery, using the card straight from the display option,
 * with no cache lookup and no level-up or tab controls. Tapping the view toggles the scene header,
 * so the header is hidden while the view is expanded and shown when it collapses.
 */
using static DEFINE_APP;
using UnityEngine;

/// <summary>
/// カードギャラリー　詳細遷移画面
/// </summary>
[AddComponentMenu( "Scripts/Application/Scene/Panel/CardGalleryDetailPanelController" )]
public class CardGalleryDetailPanelController : PanelController
{
    #region -----Variables-----

    [SerializeField]
    private CardDetailDataView cardDetailDataView;

    private CardGalleryDetailPanelDisplayOption galleryDetailPanelDisplayOption = null;

    private UserCardData userCardData;

    #endregion//Variables


    #region -----UnityEvent/Override-----

    protected override void ViewActionInstantiate()
    {
        this.galleryDetailPanelDisplayOption = GetOption<CardGalleryDetailPanelDisplayOption>();

        userCardData = galleryDetailPanelDisplayOption.userCardData;

        Init();

        base.ViewActionInstantiate();
    }

    #endregion//UnityEvent/Override


    private void Init()
    {
        this.cardDetailDataView.Init( userCardData, OnTapDataView );
    }

    private void OnTapDataView( BaseDataView baseDataView )
    {
        CardDetailDataView view = baseDataView as CardDetailDataView;

        AppMgrs.scene.headerCtrl.SetHeaderActive( !view.isExpand );
    }
}
