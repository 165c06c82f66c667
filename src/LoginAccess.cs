/*
 * Sends the login API request with the device uuid and new-uuid flag. On success, it stores the
 * returned auth key and the user id in the cache, records login analytics and reports true. Login
 * queues the request with a chosen loader type. PreLogin queues it with no loader and reports
 * false if the access is given up. Both assign the first-needed master table list to
 * needResourceNames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoginAccess : ServerAccess
{
    private bool isPre;

    public LoginAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess, System.Action<Access> giveupCallback, System.Action<ServerAccess, AppData> statusError) : base(apiName, argParams, accessSuccess, giveupCallback, statusError, true)
    {
    }

    protected override void BaseSetting()
    {
        base.BaseSetting();
        // Login uses the API timeout, replacing whatever timeout the base setting applied.
        this.timeOut = DEFINE_APP.ACCESS.TIME_OUT_API;
    }

    protected override void OnSuccess()
    {
        base.OnSuccess();
    }

    protected override void OnCancel()
    {
        base.OnCancel();
    }

    public static LoginAccess Login(System.Action<bool> callback, DEFINE_APP.ACCESS.LOADER_TYPE loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal)
    {
        var access = GetLoginAccess(callback);
        AppMgrs.access.AccessSet(access, loaderType);
        return access;
    }

    public static LoginAccess PreLogin(System.Action<bool> callback)
    {
        var access = GetLoginAccess(callback, true);
        AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.None);
        return access;
    }

    private static LoginAccess GetLoginAccess(System.Action<bool> callback, bool isPre = false)
    {
        var api = "auth/login/index";
        LoginAccess returnAccess;
        var dic = new Dictionary<object, object>();
        dic.Add("uuid", UserDataPack.GetUuid());
        dic.Add("new_uuid_flg", UserDataPack.newUuidFlg);

        returnAccess = new LoginAccess(api, dic,
            (ServerAccess _access, AppData _appData) =>
            {
                // The auth key is read from the "action" section of the response, and the user id
                // is copied from the cached user params into the key-value user store.
                Cache.user.authKey = _appData["action"]["auth_key"];
                Cache.kvsUser.UserID = Cache.user.param.userId;
                AppAnalysis.Logined(false);
                AppAnalysis.Logined(UserDataPack.newUuidFlg == 1);
                callback(true);
            }, null, null);

        // Only pre-login installs a giveup callback here; a normal login passes null to the
        // constructor.
        if (isPre)
        {
            returnAccess.giveupCallback = (Access _access) => { callback(false); };
        }

        returnAccess.isPre = isPre;
        returnAccess.needResourceNames = DEFINE_APP.API.FIRST_NEED_MASTER_TABLES;

        return returnAccess;
    }
}
