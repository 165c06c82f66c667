/*
 * Sends room API requests. AccessSet adds pending room-change and radio-colour history to the
 * request parameters. It wraps the success callback so that RoomCommon runs before the caller's
 * handler, applies the optional user-parameter and user-table settings, and queues the request
 * with the application's access manager. RoomCommon clears the history when the server reports
 * change_result 1, and it rebuilds the cached room common data when the response includes it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP;

public class RoomConnecter
{
    private RoomContext context = null;


    public void Prepare(RoomContext context)
    {
        this.context = context;
    }


    /// <summary>
    /// ウェブリクエスト：APIセット
    /// </summary>
    public void AccessSet(string apiName, IDictionary<object, object> requestParams, Action<ServerAccess, AppData> onSuccess,
        string[] userTables = null, ACCESS.LOADER_TYPE loaderType = ACCESS.LOADER_TYPE.Normal, bool isShowNotice = true, bool isApplyUserParams = true)
    {
        if (requestParams == null)
        {
            // A null argument is replaced so the history keys can be added; a dictionary passed in
            // is modified in place.
            requestParams = new Dictionary<object, object>();
        }

        // 変更情報あったら
        if (context.history.isChangedItem == true)
        {
            requestParams.Add("room_change", context.history.GetUpdateJson());
        }

        // ラジオカラー変更があったら
        if (context.history.isChangedRadioColor == true)
        {
            requestParams.Add("radio_color", context.history.GetRadioColorCode());
        }

        ApiAccess access = new ApiAccess(
             apiName,   // API名
             requestParams,    // パラメーター
             (ServerAccess serverAccess, AppData appData) => 
             {
                 // Runs first, so the history and the room common data are already updated when
                 // the caller's handler runs.
                 RoomCommon(serverAccess, appData);

                 if(onSuccess != null)
                 {
                     onSuccess(serverAccess, appData);
                 }
             },   // リクエスト成功時のイベント
             isShowNotice
             );

        if(isApplyUserParams == false)
        {
            // Only an explicit false is passed on; otherwise ApiAccess keeps its default.
            access.SetApplyUserParams(false);
        }

        if (userTables != null)
        {
            for (int i = 0; i < userTables.Length; i++)
            {
                access.SetUserTableData(userTables[i]);
            }
        }

        AppMgrs.access.AccessSet(access, loaderType);
    }


    // 共通：部屋情報使用時.
    private void RoomCommon(ServerAccess access, AppData appData)
    {
        AppData actionData = appData["action"];
        // 「変更結果」
        if (actionData.ContainsKey("change_result") == true)
        {
            AppData changeResultData = actionData["change_result"];
            if (changeResultData != null)
            {
                // 変更成功
                if (((int)changeResultData).Equals(1) == true)
                {
                    // 履歴をクリアする
                    context.history.Clear();
                }
            }
        }

        if (actionData.ContainsKey("room_common") == true)
        {
            // 部屋共有情報取得
            Cache.user.room.CreateUserRoomCommonData(actionData["room_common"][0]);
        }
    }
}
