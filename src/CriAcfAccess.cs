/*
 * Downloads a CRI ACF configuration file and reinitialises the CRI Atom manager from the fixed ACF
 * temp path. The previous ACF is removed first when the file was newly downloaded. Binding runs
 * before base result handling in the coroutine and before the base background read.
 */
using System;
using System.Collections;

public class CriAcfAccess : ResourceAccess
{
    protected CriAcfAccess() { }
    public CriAcfAccess(string fileName, System.Action<ResourceAccess, byte[]> accessSuccess, Action<Access> giveupCallback)
    {
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF, fileName, false);
        this.resourceAccessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
    }

    protected override IEnumerator SetResultVirtual()
    {
        this.Bind();
        yield return AppMgrs.scene.StartCoroutine(base.SetResultVirtual());
    }

    public override void ReadFileBackground()
    {
        this.Bind();
        base.ReadFileBackground();
    }

    private void Bind(Action<bool> cb = null)
    {
        if (!this.isInLocal)
        {
            AppMgrs.criAtom.RemoveAcfFile();
        }
        // Initialize is given the fixed ACF temp path, not this access's file name.
        AppMgrs.criAtom.Initialize(DEFINE_APP.FILE.GetTempPathCriAcf());

        if (cb != null)
        {
            cb(true);
        }
    }
}
