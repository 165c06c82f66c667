/*
 * Lists every character the player owns, with one view each, and opens that character's detail
 * panel when a view is tapped. On the first display, ViewActionPrep asks the server through
 * "util/blank" to refresh a set of user tables. It holds back the base preparation until the
 * success callback runs, so the list is built from the refreshed cache. ViewActionInstantiate
 * rebuilds the list on every display.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラ一覧パネル
/// </summary>
public class CharaListPanelController : PanelController
{
    #region Field
    [SerializeField] private Transform trDataViewParent = null;
    [SerializeField] private ToJ.Mask maskList = null; //コンテナがマスク機能を使用

    #endregion //Field

    #region Override PanelController
    protected override void ViewActionPrep()
    {
        // On redisplay the server request is skipped and preparation continues at once.
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }

        #region サーバー
        var postParams = new Dictionary<object, object>();
        var apiAccess = new ApiAccess("util/blank", postParams, CardDataAccessSuccess);

        string[] tables = new string[]
        {
            "user_chara",
            "user_chara_voice",
            "user_chara_profile",
            "user_chara_motion",
            "user_chara_costume",
            "user_story_chara_episode",
        };

        // The table names are joined into one comma-separated string, such as
        // "user_chara,user_chara_voice,...", and registered in a single call.
        string strTableDataBlank = string.Join(",", tables);

        apiAccess.SetUserTableData(strTableDataBlank);
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
        #endregion
    }

    #region Api
    private void CardDataAccessSuccess(ServerAccess access, AppData result)
    {
        // Base preparation runs here rather than in ViewActionPrep, so the panel does not move on
        // until the response has arrived.
        base.ViewActionPrep();
    }
    #endregion


    protected override void ViewActionInstantiate()
    {
        // There is no displayed check here, so the views are destroyed and recreated every time
        // the panel is shown.
        CreateDataView();

        // The mask material is applied after the views exist so that the new children are
        // included.
        if (maskList != null)
            maskList.SetMaterial(trDataViewParent);

        base.ViewActionInstantiate();
    }

    private void CreateDataView()
    {
        UtilComponent.DestroyChildren(trDataViewParent);

        foreach (var dataview in Cache.user.chara)
        {
            CharaDataView charaDataView = PrefabBehaviour.Load<CharaDataView>("Prefabs/Parts/Card/CharaListDataView", trDataViewParent);
            charaDataView.Init(dataview.Value,
                              (iDataView) =>
                              {
                                  OnCharaDetailButton(iDataView);
                              });
            charaDataView.Show();
        }
    }

    //キャラ詳細を押した際のアクション
    private void OnCharaDetailButton(BaseDataView dataView)
    {
        CharaDataView charaDataView = dataView as CharaDataView;
        var userCharaData = charaDataView.userCharaData;

        AppMgrs.scene.Next(new CharaDetailPanelDisplayOption(userCharaData));
    }
    #endregion //Override PanelController
}
