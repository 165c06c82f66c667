/*
 * Downloads a CRI CPK archive and binds it through the file manager, which reports success or
 * failure through one of two callbacks. The coroutine path polls a flag that the bind callback
 * clears. If binding failed, it marks the access with an error result. The background path sets
 * isReadFileBackgroundDoing and clears it when binding finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CriCpkAccess : ResourceAccess
{
    private CriFileManager.BIND_TYPE bindType = CriFileManager.BIND_TYPE.TEMP;

    protected CriCpkAccess() { }
    public CriCpkAccess(string fileName, System.Action<ResourceAccess, byte[]> accessSuccess, Action<Access> giveupCallback, CriFileManager.BIND_TYPE bindType = CriFileManager.BIND_TYPE.TEMP)
    {
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK, fileName, false);
        this.resourceAccessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
        this.bindType = bindType;
    }

    protected override IEnumerator SetResultVirtual()
    {
        // isBinding stays true until one of BindCpk's callbacks runs; the loop below yields one
        // frame at a time until then.
        var isBinding = true;
        var isError = false;
        this.Bind((bool isSuccess) =>
        {
            isError = !isSuccess;
            isBinding = false;
        });

        while (isBinding)
        {
            yield return null;
        }

        if (isError)
        {
            //error
            this.SetErrorResultStatus(ResultStatus.ErrorResult, "cpk bind error");
            // On bind failure, base result handling is skipped entirely.
            yield break;
        }
        else
        {
            yield return AppMgrs.scene.StartCoroutine(base.SetResultVirtual());
        }
    }

    public override void ReadFileBackground()
    {
        this.isReadFileBackgroundDoing = true;
        this.Bind((bool isSuccess) =>
        {
            this.isReadFileBackgroundDoing = false;
        });
        base.ReadFileBackground();
    }

    private void Bind(Action<bool> cb = null)
    {
        // Strips the CPK resource directory from the name, e.g. a directory "cpk/" and file name
        // "cpk/a.cpk" give "a.cpk".
        var fileName = this.fileName.Replace(DEFINE_APP.FILE.RESOURCE_DIRS[DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK], string.Empty);
        if (!this.isInLocal)
        {
            // A newly downloaded archive is unbound under the same name and bind type first, so
            // the fresh copy replaces the earlier binding.
            AppMgrs.fileCri.Unbind(fileName, this.bindType);
        }

        AppMgrs.fileCri.BindCpk(fileName
            , () => { cb(true); }
            , () => { cb(false); }
            , this.bindType
        );
    }
}
