using System;
using UnityEngine;

public class AudioAccess : ResourceAccess
{
    private bool isStreaming;

    private System.Action<AudioAccess, AudioClip> accessSuccess;

    public AudioClip resultData { get; protected set; }

    /// <summary>
    /// The lookup keys on both file name and streaming flag, so a streamed and a non-streamed clip
    /// of the same file are cached apart.
    /// </summary>
    protected override bool CheckPreLoadData()
    {
        if (Cache.ContainsPreLoadAudioClip(this.fileName, this.isStreaming))
        {
            return true;
        }
        return false;
    }

    private Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL;

    public AudioAccess(string fileName, System.Action<AudioAccess, AudioClip> accessSuccess, System.Action<Access> giveupCallback, bool isStreaming = true, Cache.CACHE_TYPE cacheType = Cache.CACHE_TYPE.PANEL)
    {
        this.SetPath(DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_CLIP, fileName, false);
        this.accessSuccess = accessSuccess;
        this.giveupCallback = giveupCallback;
        this.isStreaming = isStreaming;
        this.cacheType = cacheType;
    }

    protected override void BaseSetting()
    {
        base.BaseSetting();
        this.isCash = true;
    }

    protected override void OnSuccess()
    {
        var isContainPreLoad = this.CheckPreLoadData();

        // With no callback there is nothing to deliver, so a cached clip or a download-only
        // request ends here without building a clip.
        if (this.accessSuccess == null && isContainPreLoad)
        {
            return;
        }
        else if (this.accessSuccess == null && this.isOnlyDownLoad)
        {
            return;
        }

        if (isContainPreLoad)
        {
            this.accessSuccess(this, Cache.GetPreLoadAudioClip(this.fileName, this.isStreaming));
        }
        else
        {
            var tempPath = string.Empty;
            try
            {
                // The bytes go to a "temp/" folder under the app temp path, using the resource
                // file name as the relative path, and MakeDirectory gets that full path before the
                // write.
                tempPath = DEFINE_APP.FILE.TEMP_PATH + "temp/" + this.fileName;
                UtilFile.MakeDirectory(tempPath);
                System.IO.File.WriteAllBytes(tempPath, this.result);
            }
            catch (System.Exception e)
            {
                AppDebug.Log(e.Message, "File");
                // Any failure while writing is logged and rethrown as an AppException with a fixed
                // error code, wrapping the original exception.
                throw new AppException(DEFINE_APP.ERROR.FE21102, e);
            }

            var w = new WWW("file://" + tempPath);
            // The clip can only be read once the local request has completed, so building, caching
            // and delivery all happen inside this completion callback.
            AppMgrs.access.LocalAccess(w, () =>
            {
                this.resultData = w.GetAudioClip(false, this.isStreaming);
                if (!isContainPreLoad)
                {
                    Cache.AddPreLoadAudioClip(this.fileName, this.resultData, this.isStreaming, this.cacheType);
                }
                if (this.accessSuccess != null)
                {
                    this.accessSuccess(this, this.resultData);
                }
                // The temp file is deleted only after the clip has been built and the callback has
                // run; a streaming clip keeps reading from it while cached, so it is kept then.
                if (!this.isStreaming)
                {
                    w.Dispose();
                    System.IO.File.Delete(tempPath);
                }
            });
        }
    }
}
