/*
 * Lists every master card as a gallery grid, with two entries per card for illust types 1 and 2,
 * and shows the owned count against the total. Before showing, it sends a blank request with the
 * user card table registered and continues preparation only in that request's success callback.
 * Sort, filter, order and sub filter are held in fields. Each button changes one of them and
 * rebuilds the list through CreateDataView. Entries the user has not unlocked get no card data and
 * no tap action. Tapping an unlocked entry opens the gallery detail panel.
 */
using static DEFINE_APP;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// カードギャラリー　一覧画面
/// </summary>
[AddComponentMenu( "Scripts/Application/Scene/Panel/CardGalleryPanelController" )]
public class CardGalleryPanelController : PanelController
{
    #region -----Variables-----

    [SerializeField]
    private ButtonComponent btnMainSortAndFilter;

    [SerializeField]
    private ButtonComponent btnSubSort;
    
    [SerializeField]
    private ButtonComponent btnSeriesFilterChange;

    [SerializeField]
    private Transform trDataViewParent;

    [SerializeField]
    private Text txtUserCardsCount;
    
    [SerializeField]
    private Text txtMasterCardsCount;

    [SerializeField]
    private Text txtMainSort;

    [SerializeField]
    private Outline outlineFilter;
    
    [SerializeField]
    private Text txtOrder;
    
    [SerializeField]
    private Text txtSubFilter;

    [SerializeField]
    private GridLayoutGroup gridLayout;

    [SerializeField]
    protected DataViewListComponent listComponent;

    /// <summary>
    /// Current list state; reset on first display to all cards, sorted by card id in descending
    /// order with no sub filter, and kept when returning to the panel.
    /// </summary>
    private CARD_SORT_TYPE currentMainSort;
    private CARD_FILTER_TYPE currentFilter;
    private CARD_ORDER currentOrder;
    private CARD_SUB_FILTER_TYPE currentSubFilter;

    protected CardListPanelDisplayOption displayOption = null;

    protected string FORMAT_MAX_COUNT = "/ {0}";

    /// <summary>
    /// Shown in place of the total when the series sub filter turns the owned count into a
    /// percentage.
    /// </summary>
    protected string FORMAT_PERCENT = "%";

    //参照:1段目（カードのimage＋border）140×140 btn 3#5
    protected Vector2 cardDataViewSize = new Vector2( 140, 140 );

    //参照: シリーズのimage＋border 799～855 ×203 btn 2#4 mission1#2 treasure1#2
    protected Vector2 seriesDataViewSize = new Vector2( 799, 203 );

    //プレビュー要求に際する対象カード
    protected UserCardData postUserCardData;

    #endregion//Variables


    #region -----UnityEvent/Override-----

    public override void Start()
    {
        this.btnMainSortAndFilter.BtnInit( OnMainSortAndFilterButton );
        this.btnSubSort.BtnInit( OnSubSortButton );
        this.btnSeriesFilterChange.BtnInit( OnSeriesFilterChangeButton );

        base.Start();
    }

    protected override void ViewActionPrep()
    {
        ApiAccess access = new ApiAccess( "util/blank", new Dictionary<object, object>(), CardDataAccessSuccess );
        access.SetUserTableData( "user_card" );

        AppMgrs.access.AccessSet( access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
    }

    private void CardDataAccessSuccess( ServerAccess access, AppData result )
    {
        base.ViewActionPrep();
    }

    protected override void ViewActionInstantiate()
    {
        // On a return to an already displayed panel, the existing list and sort state are kept and
        // nothing is rebuilt.
        if ( displayed )
        {
            base.ViewActionInstantiate();
            return;
        }

        this.displayOption = GetOption<CardListPanelDisplayOption>();

        currentFilter = CARD_FILTER_TYPE.ALL;
        currentMainSort = CARD_SORT_TYPE.CARD_ID;
        currentOrder = CARD_ORDER.DESCEND;
        currentSubFilter = CARD_SUB_FILTER_TYPE.ALL;

        // Each list entry is built from the gallery card prefab and filled by DataViewInitAction.
        listComponent.InitSetting( "Prefabs/Parts/Card/GalleryCardDataView", DataViewInitAction );

        CreateDataView();

        base.ViewActionInstantiate();
    }

    private void DataViewInitAction( PrefabBehaviour prefabComponent, object data )
    {
        var uCardData = data as UserCardData;
        var view = prefabComponent as CardListDataView;

        // An entry is unlocked only if the user owns the card id and its illust type is below 2,
        // plus 1 if the card is evolved. For an unevolved card the limit is 2, so only type 1
        // passes. For an evolved card the limit is 3, so types 1 and 2 pass. Any other entry gets
        // null data and a null action.
        System.Action<BaseDataView> action = OnCardDataView;

        //所持カードがSeriesRewardの進捗に使われる都合、所持カードにあるはずのIDでないフィルターはそもそも呼び出さない
        if ( Cache.user.cardIdDic.ContainsKey( uCardData.cardId ) &&
            uCardData.illustType < System.Convert.ToInt32( Cache.user.cardIdDic[uCardData.cardId].isEvolved ) + 2 )
        {
            //この処理は通ります。
        }
        else
        {
            uCardData = null;
            action = null;
        }

        view.Init( uCardData, action );

        view.Show();
    }

    #endregion//UnityEvent/Override


    #region -----Private-----

    private void CreateDataView()
    {
        List<MstCardData> masterCardList = new List<MstCardData>();
        List<UserCardData> dataList = new List<UserCardData>();
        int uCardNum = 0;
        // Only the ALL sub filter builds a list; under SERIES both lists stay empty, so 0 counts
        // are passed on and the grid keeps its previous data.
        if ( currentSubFilter == CARD_SUB_FILTER_TYPE.ALL )
        {
            masterCardList = CardFilterLogic.MasterCardFilter( currentFilter );
            masterCardList.Sort( ( a, b ) => CardSortLogic.GetMasterSortParam( currentMainSort, currentOrder, a, b ) );
            foreach ( var item in masterCardList )
            {
                if ( Cache.user.cardIdDic.ContainsKey( item.cardId ) )
                {
                    // The owned count matches the two entries per card: an evolved card counts 2,
                    // an unevolved one counts 1 and an unowned one counts 0. For example, 3 master
                    // cards with one owned evolved and one owned unevolved give 6 entries and a
                    // count of 3.
                    uCardNum += Cache.user.cardIdDic[item.cardId].isEvolved?2:1;
                }
                // Two entries are added for every master card, whether or not it is owned.
                dataList.Add( new UserCardData( item, 1 ) );
                dataList.Add( new UserCardData( item, 2 ) );
            }
            listComponent.InitData( dataList );
        }

        SetDynamicData( dataList.Count, uCardNum );
    }

    private void SetDynamicData( int maxCount, int count )
    {
        UtilComponent.SetLabel( txtMainSort, CardSortLogic.sortNameDic[currentMainSort] );

        if ( outlineFilter != null )
        {
            // The outline marks that a filter other than ALL is active.
            outlineFilter.enabled = !( currentFilter == CARD_FILTER_TYPE.ALL );
        }
       
        UtilComponent.SetLabel( txtOrder, CardSortLogic.orderNameDic[currentOrder] );
        UtilComponent.SetLabel( txtSubFilter, CardFilterLogic.subFilterNameDic[currentSubFilter] );
        switch ( currentSubFilter )
        {
            case CARD_SUB_FILTER_TYPE.ALL:
                txtUserCardsCount.text = count.ToString();
                txtMasterCardsCount.text = maxCount.ToString() ;
                break;
            case CARD_SUB_FILTER_TYPE.SERIES:
                var completeNum = 0;
                foreach ( var item in Cache.mst.cardSeries )
                {
                    if ( item.Value.isComplete)
                    {
                        completeNum++;
                    }
                }
                // count is 0 whenever the sub filter is SERIES, so the total number of series is
                // used as the base of the percentage.
                int seriesNum = Cache.mst.cardSeries.Count;
                // The percentage is truncated to an integer, so 2 complete out of 3 gives 66, and
                // an empty series table gives 0 instead of dividing by zero.
                int result = seriesNum == 0 ? 0 : (int)((float)completeNum / seriesNum * 100f);

                UtilComponent.SetLabel( txtUserCardsCount, result.ToString() );
                UtilComponent.SetLabel( txtMasterCardsCount, FORMAT_PERCENT );
                break;

            default:
                break;
        }

    }

    private void OnMainSortAndFilterButton()
    {
        var option = new CardMainSortAndFilterModalDisplayOption(
            "Prefabs/Modal/Card/GalleryCardMainSortAndFilterModal",
            currentMainSort,
            currentFilter );

        // DONE applies the sort and filter chosen in the modal and rebuilds the list; CANCEL only
        // closes the modal.
        option.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.DONE, new ModalBtnOption( "", SE_ID.DONE, MainSortAndFilter, true ) },
            { BTN_TYPE.CANCEL, new ModalBtnOption( "", SE_ID.CANCEL, (opt) => opt.HideModal(), true ) },
        };

        AppMgrs.scene.ShowModal( option );
    }

    private void MainSortAndFilter( ModalDisplayOption mdo )
    {
        CardMainSortAndFilterModalDisplayOption md = mdo as CardMainSortAndFilterModalDisplayOption;

        // Order and sub filter are left as they are.
        currentFilter = md.cardFilterType;
        currentMainSort = md.cardSortType;

        CreateDataView();
    }

    private void OnSubSortButton()
    {
        //並び順は更新
        switch ( currentOrder )
        {
            // Flips between ascending and descending; any other order value stays unchanged, but
            // the list is still rebuilt.
            case CARD_ORDER.ASCEND:
                currentOrder = CARD_ORDER.DESCEND;
                break;

            case CARD_ORDER.DESCEND:
                currentOrder = CARD_ORDER.ASCEND;
                break;

            default:
                break;
        }

        CreateDataView();
    }

    private void OnSeriesFilterChangeButton()
    {
        // Toggles between ALL and SERIES; under SERIES the labels switch to the completed series
        // percentage.
        switch ( currentSubFilter )
        {
            case CARD_SUB_FILTER_TYPE.ALL:
                currentSubFilter = CARD_SUB_FILTER_TYPE.SERIES;
                break;

            case CARD_SUB_FILTER_TYPE.SERIES:
                currentSubFilter = CARD_SUB_FILTER_TYPE.ALL;
                break;

            default:
                break;
        }

        CreateDataView();
    }

    //なるべくなら離脱を無くしたいのでプレビュー画面を噛ませる
    private void OnCardDataView( BaseDataView baseDataView )
    {
        // Only unlocked entries reach here, because locked entries are given a null action in
        // DataViewInitAction.
        var view = baseDataView as CardDataView;
        var uCardData =view.userCardData;
        OpenDetailPanel( uCardData );
    }

    private void OpenDetailPanel( UserCardData userCardData )
    {
        AppMgrs.scene.Next( new CardGalleryDetailPanelDisplayOption( userCardData ) );
    }

    #endregion//Private
}
