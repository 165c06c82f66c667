/*
 * Downloads a SQLite database file for one of the app's database wrappers, writes it to local
 * storage, and reopens the matching database singleton. The wrapper is reset at construction.
 * Without an error callback, a retry/cancel modal is set, and without a giveup callback, one that
 * reboots the app. The result coroutine polls the file write's completion flag, then reopens the
 * database between two frame-rate waits before base result handling.
 */
using System;
using System.Collections;
using UnityEngine;

public class DbAccess : ResourceAccess
{
    private System.Action accessSuccess;

    private bool isSetMstCache = false;

    public AppSqlite appSqlite { get; private set; }

    public DbAccess(AppSqlite appSqlite, System.Action accessSuccess, System.Action<Access> giveupCallback = null)
    {
        this.appSqlite = appSqlite;
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.DB, appSqlite.workDbName, true);
        this.accessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
        this.isDeleteCash = true;

        this.appSqlite.ResetDB();

        if (this.errorCallback == null)
        {
            this.errorCallback = Access.ErrorModalTypeRetryCancel;
        }

        if (this.giveupCallback == null)
        {
            this.giveupCallback = (Access access) => { AppMgrs.app.Reboot(); };
        }
    }

    protected override void BaseSetting()
    {
        base.BaseSetting();
        this.isCash = false;
    }

    /// <summary>
    /// Both data checks accept any content, so a downloaded database is never rejected at this
    /// step.
    /// </summary>
    protected override bool CheckData(WWW www)
    {
        return true;
    }
    protected override bool CheckData(byte[] bytes, string text = null)
    {
        return true;
    }

    protected override void OnSuccess()
    {
        if (this.accessSuccess != null)
        {
            this.accessSuccess();
        }
    }

    protected override IEnumerator SetResultVirtual()
    {
        // Cleared by the write's completion callback; the loop below yields a frame at a time
        // until then.
        var isTreadDoing = true;

        //mv
        AppMgrs.file.LocalFileWrite(
            this.localPath
            , this.fileName
            , this.result
            , null, false
            , () =>
            {
                isTreadDoing = false;
            }
        );

        while (isTreadDoing)
        {
            yield return null;
        }


        //res
        yield return AppMgrs.scene.StartCoroutine(UtilComponent.WaitForFPS());

        // Only these three wrapper types are reopened; each resets its data pack before the
        // database is opened again.
        if (this.appSqlite is MasterSqlite)
        {
            MasterDataPack.Reset();
            MasterSqlite.instance.OpenDB(true);
        }
        else if (this.appSqlite is ResourceSqlite)
        {
            ResourceDataPack.Reset();
            ResourceSqlite.instance.OpenDB(true);
        }
        else if (this.appSqlite is SystemSqlite)
        {
            SystemDataPack.Reset();
            SystemSqlite.instance.OpenDB(true);
        }

        //wait 
        yield return AppMgrs.scene.StartCoroutine(UtilComponent.WaitForFPS());

        yield return AppMgrs.scene.StartCoroutine(base.SetResultVirtual());
    }

    public IEnumerator IEOnSuccess()
    {
        yield break;
    }
}
