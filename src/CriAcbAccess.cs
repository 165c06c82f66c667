/*
 * Downloads a CRI ACB sound bank and registers it by bare file name with the app's CRI Atom
 * manager under the chosen bind type, then calls RePlays. Registration runs in both the coroutine
 * result path and the background read path, ahead of base result handling in the coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class CriAcbAccess : ResourceAccess
{
    private AppCriAtom.BIND_TYPE bindType = AppCriAtom.BIND_TYPE.NONE;

    protected CriAcbAccess() { }
    public CriAcbAccess(string fileName, System.Action<ResourceAccess, byte[]> accessSuccess, Action<Access> giveupCallback, AppCriAtom.BIND_TYPE bindType = AppCriAtom.BIND_TYPE.NONE)
    {
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, fileName, false);
        this.resourceAccessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
        this.bindType = bindType;
    }

    protected override IEnumerator SetResultVirtual()
    {
        this.Bind();

        yield return AppMgrs.scene.StartCoroutine(base.SetResultVirtual());
    }

    public override void ReadFileBackground()
    {
        this.Bind();
    }

    private void Bind(Action<bool> cb = null)
    {
        var fileNameLast = System.IO.Path.GetFileName(this.fileName);
        // A freshly downloaded file first has any registration under the same name removed, so the
        // new copy replaces the old one.
        if (!this.isInLocal)
        {
            AppMgrs.criAtom.RemoveAcbFile(fileNameLast, this.bindType);
        }
        AppMgrs.criAtom.AddAcbFile(fileNameLast, this.bindType);

        AppCriAtomSourse.RePlays();

        if (cb != null)
        {
            cb(true);
        }
    }
}
