/*
 * Downloads one master data table, either as a file from the resource server or through a master
 * API endpoint with the table name as a query parameter, chosen by the server path setting. Data
 * and preload checks always pass, and the access is cached and download-only. On success, every
 * table except the version and resource tables records its server revision as the local version
 * and is passed to the stack manager. GetUpdateMasters lists tables whose local version is missing
 * or differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MasterAccess : ResourceAccess
{
    public const string VERSION_TABLE_NAME = "admin_table_management";

    public static string RESOURCE_TABLE_NAME
    {
        get
        {
            return DEFINE_APP.ACCESS.serverPathSetting.adminResourceTableName;
        }
    }

    public string tableName { get; private set; }

    public MasterAccess(string tableName, System.Action<Access> giveupCallback = null)
    {
        this.tableName = tableName;
        this.giveupCallback = giveupCallback;

        if (!DEFINE_APP.ACCESS.serverPathSetting.isResourceMasterAPI)
        {
            this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.MASTER, DEFINE_APP.FILE.GetMasterPath(tableName), true);
            this.localPath = DEFINE_APP.FILE.TEMP_PATH + "mst/";
        }
        else
        {
            // In API mode only the file name is set; the request URL comes from serverUrl and
            // GetWWWUrl rather than SetPath.
            this.fileName = DEFINE_APP.FILE.GetMasterPath(tableName);
        }
    }

    protected override string serverUrl
    {
        get
        {
            if (DEFINE_APP.ACCESS.serverPathSetting.isResourceMasterAPI)
            {
                return Path.Combine(this.serverPath, "util/get_master_new");
            }
            return base.serverUrl;
        }
    }

    protected override void BaseSetting()
    {
        base.BaseSetting();
        this.timeOut = DEFINE_APP.ACCESS.TIME_OUT_RESOURCE;
        this.isCash = true;
        this.isOnlyDownLoad = true;
        this.isDeleteCash = true;
        this.serverPath = DEFINE_APP.ACCESS.GetServerPath(this);
        this.localPath = DEFINE_APP.FILE.TEMP_PATH + "/mst/";
    }

    protected override bool CheckData(WWW www)
    {
        return true;
    }
    protected override bool CheckData(byte[] bytes, string text)
    {
        return true;
    }

    protected override bool CheckPreLoadData()
    {
        return true;
    }

    protected override void OnSuccess()
    {
        // The version table and the resource table are left out, so they never get a local
        // revision recorded through tableManagement.
        if (!this.tableName.Equals(VERSION_TABLE_NAME)
            && !this.tableName.Equals(RESOURCE_TABLE_NAME)
        )
        {
            Cache.kvsLocal.SetTableVersion(this.tableName, Cache.mst.tableManagement[this.tableName].revision);

            AppMgrs.stack.UpdateTable(this.tableName);
        }
    }

    protected override string GetWWWUrl()
    {
        if (DEFINE_APP.ACCESS.serverPathSetting.isResourceMasterAPI)
        {
            // The table goes in as an extra query parameter, e.g. a base URL ending "?v=1" with
            // file name "t" ends "?v=1&table_name=t".
            return base.GetWWWUrl() + "&table_name=" + this.fileName;
        }
        else
        {
            return base.GetWWWUrl();
        }
    }

    public static string[] GetUpdateMasters()
    {
        var list = new List<string>();
        foreach (var resource in Cache.mst.tableManagement)
        {
            if (IsUpdateRevision(resource.Value.table_name))
            {
                list.Add(resource.Value.table_name);
            }
        }
        return list.ToArray();
    }

    private static bool IsUpdateRevision(string tableName)
    {
        var localVersion = Cache.kvsLocal.GetTableVersion(tableName);
        var serverVersion = Cache.mst.tableManagement[tableName].revision;

        // -1 means no local version is stored, so the table is fetched; otherwise any difference
        // triggers an update, e.g. local 3 and server 5 updates, while 5 and 5 does not.
        if (localVersion == -1)
        {
            return true;
        }
        else
        {
            return !localVersion.Equals(serverVersion);
        }
    }
}
