/*
 * Static helpers that build unlock release messages, wipe the download cache and reboot, and load
 * prefabs through the shared cache.
 */
using UnityEngine;

public class UtilApp {

    private const string RELEASE_MESSAGE_FORMAT = "{0}が解放されました。";
    private const string RELEASE_MESSAGE_CHARA_FORMAT = "{0}の{1}が解放されました。";

    /// <summary>
    /// 解放メッセージを取得
    /// </summary>
    public static string GetUnlockCharaReleaseMessage(IMstUnlockInfo unlockInfo)
    {
        // A non-empty releaseMessage is returned as it is; otherwise the unlock description fills
        // the generic template.
        if (string.IsNullOrEmpty(unlockInfo.releaseMessage))
        {
            string description = unlockInfo.description;
            return string.Format(RELEASE_MESSAGE_FORMAT, description);
        }
        else
        {
            return unlockInfo.releaseMessage;
        }
    }

    /// <summary>
    /// 解放メッセージを取得
    /// </summary>
    public static string GetUnlockCharaReleaseMessage(IMstUnlockInfo unlockInfo, int charaId)
    {
        if (string.IsNullOrEmpty(unlockInfo.releaseMessage))
        {
            // Returns null when the character is missing from the master cache, so callers must
            // handle a null message.
            if (Cache.mst.chara.ContainsKey(charaId))
            {
                return string.Format(RELEASE_MESSAGE_CHARA_FORMAT, Cache.mst.chara[charaId].charaName, unlockInfo.description);
            }
            else
            {
                return null;
            }
        }
        else
        {
            return unlockInfo.releaseMessage;
        }
    }
    public static void CacheDelete()
    {
        // Deletes the temp folder except the ignored directories, then clears the startup and
        // DB-download flags so that the reboot runs those steps again.
        UtilFile.DirDelete(DEFINE_APP.FILE.TEMP_PATH, DEFINE_APP.FILE.DELETE_CACHE_IGNORE_DIR);
        Cache.isStartUpFlg = false;
        Cache.isDbDownloadEnd = false;
        AppMgrs.app.Reboot();
    }

    /// <summary>
    /// パスを渡してオブジェクトを返す
    /// </summary>
    public static GameObject GetPreLoadPrefab(string prefabPath)
    {
        // The prefab is loaded from Resources only on the first request and cached as a panel
        // object; later calls return the cached copy.
        if(!Cache.ContainsUnityObject(prefabPath))
        {
            Cache.AddUnityObject(prefabPath, Resources.Load(prefabPath) as GameObject, Cache.CACHE_TYPE.PANEL);
        }

        return Cache.GetUnityObject<GameObject>(prefabPath);
    }
}
