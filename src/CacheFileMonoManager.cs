/*
 * Coroutine that empties the app's temporary cache directory and then restarts the app.
 * DeleteRunIE goes through each path returned by UtilFile.RecursiveGetCacheDirectroy for the temp
 * path and waits one frame before handling each file. It skips the two database files and deletes
 * the rest through the file manager. It then calls Cache.kvsLocal.SaveMd5Value and finally clears
 * the startup flag, resets the file manager and reboots.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CacheFileMonoManager : ContentsBehaviour
{
    public System.Collections.IEnumerator DeleteStartIE()
    {
        yield return StartCoroutine(DeleteRunIE());
    }

    public System.Collections.IEnumerator DeleteRunIE()
    {
        string tempDir = DEFINE_APP.FILE.TEMP_PATH;
        List<string> deleteFileList = new List<string>();
        deleteFileList = UtilFile.RecursiveGetCacheDirectroy(tempDir);

        foreach(string deleteFile in deleteFileList)
        {
            yield return null;
            string fileName = Path.GetFileName(deleteFile);
            fileName = fileName.Replace(tempDir, string.Empty);

            // Only the bare file name is compared, so a user.db or local.db in any subfolder is
            // kept too.
            if(fileName == "user.db" || fileName == "local.db")
            {
                AppDebug.LogError("ignore deleteFile = " + deleteFile, "Develop");
                continue;
            }

            string filePath = deleteFile.Replace(tempDir, string.Empty);
            AppMgrs.file.LocalFileDelete(tempDir, filePath, true);
        }

        yield return null;

        Cache.kvsLocal.SaveMd5Value();
        DeleteCompletion();
    }

    private void DeleteCompletion()
    {
        Cache.isStartUpFlg =false;
        AppMgrs.file.ResetFileManager();
        AppMgrs.app.Reboot();
    }
}
