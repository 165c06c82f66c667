/*
 * Collects resource downloads into one batch and hands them to the AccessKeeper base. Callers
 * first queue files through the Add methods, which all funnel into AddResourceAccess. That method
 * drops duplicate file names and files AppMgrs.file reports as not needed, stamps the download and
 * background-read flags, and records each access both in accessList by file name and in
 * resourceTypeList by type. Commit then passes every recorded access to AddAccess. Finish is
 * overridden so that base.Finish runs only after the background reads of autoBindResourceTypes
 * have ended.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * ResourceDownLoad
 * 
 * リソースデータを非同期でダウンロードを行う
 * ダウンロードが終了した時点で、引数で指定されたダウンロード完了後のコールバックが呼ばれる
 */
public class ResourceDownLoad : AccessKeeper
{
    /// <summary>
    /// key : fileName
    /// </summary>
    IDictionary<string, ResourceAccess> accessList;

    /// <summary>
    /// Holds the same accesses as accessList, grouped by resource type so background reads can be
    /// started or awaited per type; a type's list is created only when its first access is
    /// accepted.
    /// </summary>
    public IDictionary<DEFINE_APP.FILE.RESOURCE_TYPE, List<ResourceAccess>> resourceTypeList;

    /// <summary>
    /// Per resource type, the isOnlyDownLoad value the Add methods stamp on new accesses; lookups
    /// use the indexer, so a type outside the ten entries set in the constructors throws
    /// KeyNotFoundException.
    /// </summary>
    private IDictionary<DEFINE_APP.FILE.RESOURCE_TYPE, bool> isOnlyDownLoadSetting;

    /// <summary>
    /// Types whose background reads Finish waits for before calling base.Finish; the field is
    /// public, so the set can be changed before Finish runs.
    /// </summary>
    public DEFINE_APP.FILE.RESOURCE_TYPE[] autoBindResourceTypes;

    /// <summary>
    /// Passes null as the error handler to the base; the field setup matches the two-argument
    /// constructor.
    /// </summary>
    public ResourceDownLoad(Action<AccessKeeper> finishCallback = null) : base(finishCallback, null)
    {
        accessList = new Dictionary<string, ResourceAccess>();
        resourceTypeList = new Dictionary<DEFINE_APP.FILE.RESOURCE_TYPE, List<ResourceAccess>>();
        isOnlyDownLoadSetting = new Dictionary<DEFINE_APP.FILE.RESOURCE_TYPE, bool>()
        {
            { DEFINE_APP.FILE.RESOURCE_TYPE.DB, false },
            { DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.ATLAS_ZIP, false },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_JSON, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_CLIP, true },
        };

        autoBindResourceTypes = new DEFINE_APP.FILE.RESOURCE_TYPE[]
        {
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF,
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB,
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK,
            DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET,
        };
    }

    /// <summary>
    /// Same field setup as the one-argument constructor; only the error handler handed to the base
    /// differs.
    /// </summary>
    public ResourceDownLoad(Action<AccessKeeper> finishCallback, Action<Access> errorCallbackBase) : base(finishCallback, errorCallbackBase)
    {
        accessList = new Dictionary<string, ResourceAccess>();
        resourceTypeList = new Dictionary<DEFINE_APP.FILE.RESOURCE_TYPE, List<ResourceAccess>>();
        isOnlyDownLoadSetting = new Dictionary<DEFINE_APP.FILE.RESOURCE_TYPE, bool>()
        {
            { DEFINE_APP.FILE.RESOURCE_TYPE.DB, false },
            { DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.ATLAS_ZIP, false },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_JSON, true },
            { DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_CLIP, true },
        };

        autoBindResourceTypes = new DEFINE_APP.FILE.RESOURCE_TYPE[]
        {
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF,
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB,
            DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK,
            DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET,
        };
    }

    /// <summary>
    /// Registers every accepted access with the base in dictionary enumeration order; it never
    /// yields a value, so as a coroutine it completes on its first step.
    /// </summary>
    public IEnumerator Commit()
    {
        foreach (var keyAndValue in accessList)
        {
            var access = keyAndValue.Value;
            AddAccess(access);
        }
        yield break;
    }

    /// <summary>
    /// AccessのGenericParamTypeがbyte[].Commit実行後はセットしてはいけない
    /// </summary>
    public void SetCallback(Action<Access> errorCallbackBase)
    {
        this.errorCallbackBase = errorCallbackBase;
    }

    /// <summary>
    /// byte[]ベースのエラーハンドラ
    /// </summary>
    private void AccessErrorCallback(Access access)
    {
        // A handler given to the constructor or SetCallback takes precedence; without one, the
        // static default decides between ignoring the failure and rebooting.
        if (errorCallbackBase != null)
        {
            errorCallbackBase(access);
        }
        else
        {
            AccessErrorCallbackBase(access);
        }
    }

    /// <summary>
    /// byte[]ベースのエラーハンドラ
    /// </summary>
    public static void AccessErrorCallbackBase(Access access)
    {
        // Failures of skippable types are ignored here; any other type cancels the failed access's
        // loader type and reboots the app.
        if (!IsSkipResourceDownLoadError(access))
        {
            AppMgrs.access.Cancel(access.loaderType);
            AppMgrs.app.Reboot();
        }
    }

    public static bool IsSkipResourceDownLoadError(Access access)
    {
        var resAccess = access as ResourceAccess;
        var type = resAccess.resourceType;
        // Only CRI_ACB downloads count as skippable; every other resource type returns false.
        switch (type)
        {
            case DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB:
                return true;
            default:
                return false;
        }
    }

    private void AddResourceAccess(ResourceAccess access, bool isOnlyDownLoad = true, bool isReadFileBackground = true, Action<Access> errorCallback = null)
    {
        // 重複は弾く
        if (accessList.ContainsKey(access.fileName))
        {
            // The first access for a file name wins; a later one with different flags or callbacks
            // is dropped silently.
            return;
        }
        // ダウンロードの必要がなかったら弾く
        if (!AppMgrs.file.IsNeedResource(access))
        {
            return;
        }
        // Flags are stamped only on accepted accesses; a rejected one keeps what its constructor
        // gave it.
        access.isOnlyDownLoad = isOnlyDownLoad;
        access.isReadFileBackground = isReadFileBackground;
        // No Add method in this class passes errorCallback, so their accesses get
        // Access.ErrorModalTypeRetryCancel here; AddFileList may replace it afterward.
        if (errorCallback != null)
        {
            access.errorCallback = errorCallback;
        }
        else
        {
            access.errorCallback = Access.ErrorModalTypeRetryCancel;
        }
        // accessList and resourceTypeList are updated together, so Commit and the background waits
        // cover the same set.
        accessList.Add(access.fileName, access);
        if (!resourceTypeList.ContainsKey(access.resourceType))
        {
            resourceTypeList.Add(access.resourceType, new List<ResourceAccess>());
        }
        resourceTypeList[access.resourceType].Add(access);
    }

    private ResourceAccess AddResource(DEFINE_APP.FILE.RESOURCE_TYPE resourceType, string fileName, bool isOnlyDownLoad = true, bool isReadFileBackground = true, bool isFullName = false)
    {
        // AddResourceFileList's default case and AddFileList pass isFullName true with the path as
        // given; other callers leave it false.
        var access = new ResourceAccess(resourceType, fileName, null, AccessErrorCallback, false, isFullName);
        AddResourceAccess(access, isOnlyDownLoad, isReadFileBackground);
        // The access is returned even when AddResourceAccess rejected it, so a caller's later
        // changes may land on an object that is never committed.
        return access;
    }

    /// <summary>
    /// インデックスでの追加
    /// </summary>
    public void AddImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, int id)
    {
        // FORMAT_IMAGE_NAMES supplies the pattern for the image type; the resulting name goes
        // through the full-name AddImage, so the empty-name check and duplicate check still apply.
        var fileName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[imageType], id);
        AddImage(fileName);
    }

    /// <summary>
    /// インデックスでの追加
    /// </summary>
    public void AddImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, int id, int subId)
    {
        // Same as the one-id overload with subId as the second format argument; card icons, for
        // example, are queued with subId 1 and 2.
        var fileName = string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[imageType], id, subId);
        AddImage(fileName);
    }

    public void AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, UserCardData userCardData)
    {
        // A null card here, or null master data in the next overload, queues nothing.
        if (userCardData == null)
        {
            return;
        }
        AddCardImage(imageType, userCardData.mstCardData, userCardData.illustType);
    }

    public void AddCardImage(DEFINE_APP.FILE.IMAGE_TYPE imageType, MstCardData mstCardData, long illustType = 1)
    {
        if (mstCardData == null)
        {
            return;
        }
        // The file name comes from GameImageView.GetCardImageName, and illustType is 1 when the
        // caller gives none.
        AddImage(GameImageView.GetCardImageName(imageType, mstCardData, illustType));
    }

    /// <summary>
    /// 完全なファイル名での追加
    /// </summary>
    public void AddImage(string fileName)
    {
        // Null or empty names are ignored, which also covers master rows without an image path in
        // AddFirstDownload.
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }
        var access = new ImageAccess(fileName, null, AccessErrorCallback, false);
        // Takes isOnlyDownLoad from the IMAGE entry (true) and keeps the default background-read
        // flag (true).
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE];
        AddResourceAccess(access, isOnlyDownLoad);
    }

    /// <summary>
    /// 完全なファイル名での追加
    /// </summary>
    public void AddAudioClip(string fileName, bool isStreaming = true)
    {
        var access = new AudioAccess(fileName, null, AccessErrorCallback, isStreaming, Cache.CACHE_TYPE.PANEL);
        // Audio clips take the MUSIC_CLIP setting (true); isStreaming and the PANEL cache type go
        // to AudioAccess.
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_CLIP];
        AddResourceAccess(access, isOnlyDownLoad);
    }

    // AppSqliteでのDB追加
    public void AddDbAccess(AppSqlite appSqlite)
    {
        // DB is one of two types set to false in isOnlyDownLoadSetting, so this access is stamped
        // isOnlyDownLoad false.
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.DB];
        var access = new DbAccess(appSqlite, null, null);
        AddResourceAccess(access, isOnlyDownLoad);
    }

    /// <summary>
    /// 汎用アセットの追加
    /// </summary>
    public void AddUnityAsset(string fileName)
    {
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET];
        AddResource(DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET, fileName, isOnlyDownLoad);
    }
    /// <summary>
    /// Each name is queued on its own, so repeats inside the array or against earlier calls are
    /// dropped.
    /// </summary>
    public void AddUnityAsset(string[] fileNames)
    {
        foreach (var fileName in fileNames)
        {
            AddUnityAsset(fileName);
        }
    }

    /// <summary>
    /// UnityのAssetBundlesに対応した、UnityのアセットAdd系メソッド
    /// </summary>
    /// <param name="request">key : assetBundle名, value : アセットファイル名とアセットタイプ</param>
    /// <param name="result">key : アセットファイル名, value : 取得したアセットファイル</param>
    public void AddUnityAsset(Dictionary<string, Dictionary<string, Type>> request, Dictionary<string, UnityEngine.Object> result)
    {
        // Queues one AssetBundleAccess per bundle name, with that bundle's asset-name-to-type map
        // and a reference to the shared result dictionary; the default flags leave isOnlyDownLoad
        // and background reading true.
        foreach (var keyAndValue in request)
        {
            var access = new AssetBundleAccess(keyAndValue.Key, null,
                keyAndValue.Value, ref result, null
                , Cache.CACHE_TYPE.PANEL
            );
            AddResourceAccess(access);
        }
    }

    public void AddMusicJson(int musicId, int elementScoreIndex)
    {
        // FORMAT_MUSIC_SCORE_NAME receives the music id as {0} and the score index as {1}.
        var fileName = string.Format(DEFINE_APP.FILE.FORMAT_MUSIC_SCORE_NAME, musicId, elementScoreIndex);
        AddMusicJson(fileName);
    }

    public void AddMusicJson(string fileName)
    {
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_JSON];
        AddResource(DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_JSON, fileName, isOnlyDownLoad);
    }

    public void AddMaster(string tableName)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            return;
        }
        var access = new MasterAccess(tableName, AccessErrorCallback);
        // Masters are queued as download-only, with background reading turned off.
        AddResourceAccess(access, true, false);
    }

    public void AddAcb(string fileName, AppCriAtom.BIND_TYPE bindType = AppCriAtom.BIND_TYPE.TEMP, bool isReadFileBackground = true)
    {
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB];
        // bindType goes to CriAcbAccess; it defaults to TEMP, while entries from the must list
        // pass MAIN_SCENE.
        var access = new CriAcbAccess(fileName, null, AccessErrorCallback, bindType);
        AddResourceAccess(access, isOnlyDownLoad, isReadFileBackground);
    }

    public void AddAcb(string[] fileNames, AppCriAtom.BIND_TYPE bindType = AppCriAtom.BIND_TYPE.TEMP, bool isReadFileBackground = true)
    {
        foreach (var fileName in fileNames)
        {
            AddAcb(fileName, bindType, isReadFileBackground);
        }
    }

    public void AddCpk(string fileName, CriFileManager.BIND_TYPE bindType = CriFileManager.BIND_TYPE.TEMP, bool isReadFileBackground = true)
    {
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK];
        // bindType goes to CriCpkAccess, with the same TEMP default as AddAcb.
        var access = new CriCpkAccess(fileName, null, AccessErrorCallback, bindType);
        AddResourceAccess(access, isOnlyDownLoad, isReadFileBackground);
    }

    public void AddUsm(string fileName)
    {
        var isOnlyDownLoad = isOnlyDownLoadSetting[DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM];
        AddResource(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, fileName, isOnlyDownLoad);
    }

    public void AddMustFiles()
    {
        // Queues the list held in Cache.resource.fileMustList; a null list queues nothing.
        AddResourceFileList(Cache.resource.fileMustList);
    }

    public void AddResourceFileList(List<ResourceFileData> list)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            ResourceFileData data = list[i];
            // ACF, ACB and CPK entries use only the file part of the path, so "sound/a.acb"
            // becomes "a.acb", while the default case keeps the full path with isFullName true.
            string fileName = Path.GetFileName(data.fileName);
            // This lookup runs before the switch, so a type missing from isOnlyDownLoadSetting
            // throws even in the ACB and CPK cases, which do not use the value.
            bool isOnlyDownLoad = isOnlyDownLoadSetting[data.resourceType];
            switch (data.resourceType)
            {
                case DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACF:
                    var criAccess = new CriAcfAccess(fileName, null, AccessErrorCallback);
                    AddResourceAccess(criAccess, isOnlyDownLoad);
                    break;
                case DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB:
                    // ACB and CPK files from the must list are bound with MAIN_SCENE instead of
                    // the TEMP default.
                    AddAcb(fileName, AppCriAtom.BIND_TYPE.MAIN_SCENE);
                    break;
                case DEFINE_APP.FILE.RESOURCE_TYPE.CRI_CPK:
                    AddCpk(fileName, CriFileManager.BIND_TYPE.MAIN_SCENE);
                    break;
                default:
                    AddResource(data.resourceType, data.fileName, isOnlyDownLoad, true, true);
                    break;
            }
        }
    }

    public void AddFileList(List<ResourceFileData> fileList, bool isPre = false)
    {
        for (int i = 0; i < fileList.Count; i++)
        {
            ResourceFileData data = fileList[i];
            // Files already present under TEMP_PATH are skipped before any access is created.
            if (AppMgrs.file.LocalFileIsIn(DEFINE_APP.FILE.TEMP_PATH, data.fileName, false))
            {
                continue;
            }
            // Queued as download-only, without background reading and by full name, then marked
            // isMemoryCash false.
            var access = AddResource(data.resourceType, data.fileName, true, false, true);
            access.isMemoryCash = false;
            if (isPre)
            {
                // Replaces the retry-cancel default with a call that cancels this access; the
                // lambda uses the captured access, not its parameter.
                access.errorCallback = (Access _accees) =>
                {
                    access.AccessCancel(true);
                };
            }
        }
    }

    public void AddCharaLoading()
    {
        // Queues CHARA_LOADING images with ids 1 through 6 inclusive.
        for (int i = 1;i <= 6;i++)
        {
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_LOADING, i);
        }
    }

    public void AddFirstDownload()
    {
        // Gathers avatar preload paths across all characters without repeats, so they can be
        // queued as one array after the loop.
        var costumes = new List<string>();

        if (AppMgrs.tutorial.isTutorial)
        {
            foreach (var keyAndValue in Cache.mst.frontTutorialAction)
            {
                for (int i = 0; i < keyAndValue.Value.Count; i++)
                {
                    MstFrontTutorialActionData tutorialAction = keyAndValue.Value[i];
                    string fileName = null;
                    // charaType 10 queues the actor image for the action's actor and pose, and 21,
                    // 22 and 23 queue the adventure icon for charaId; any other type queues
                    // nothing.
                    switch (tutorialAction.charaType)
                    {
                        case 10:
                            fileName = GameImageView.GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER, tutorialAction.charaActorId, tutorialAction.charaActorPoseId);
                            break;
                        // アドベンチャー背景だとリソースロード待たないので、初回DL
                        case 21:
                        case 22:
                        case 23:
                            fileName = GameImageView.GetImageFileName(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_ADV_ICON, tutorialAction.charaId);
                            break;
                    }
                    if(fileName != null)
                    {
                        AddImage(fileName);
                    }
                }
            }
        }
            // This block and the ones after it run whether or not the tutorial is active.
            foreach (var mstFrontOrganizeManga in Cache.mst.frontLogingManga) {
                for (int i = 0; i < mstFrontOrganizeManga.Value.Count; i++) {
                    AddImage(mstFrontOrganizeManga.Value[i].imagePath);
                }
            }
            // バナー
            foreach (var mstBanner in Cache.mst.banner)
            {
                if (string.IsNullOrEmpty(mstBanner.imagePath))
                {
                    continue;
                }
                AddImage(mstBanner.imagePath);
            }

            // フロント演出登場画像
            foreach (var mstFrontExplainData in Cache.mst.frontExplain)
            {
                for (int i = 0; i < mstFrontExplainData.Value.Count; i++)
                {
                    AddImage(mstFrontExplainData.Value[i].imagePath);
                }
            }

        // メインチャプターの画像を事前DL
        foreach (var keyAndValue in Cache.mst.storyMainChapter)
        {
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_MAIN_CHAPTER, keyAndValue.Key);
        }

        // プロフィールプレートの画像ダウンロード
        foreach (var keyAndValue in Cache.mst.plate)
        {
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.PROFILE_PLATE, keyAndValue.Key);
        }

        //アドベンチャー再生時に残っているファイルは消すので、初回分をDLする
        foreach (var keyAndValue in Cache.mst.chara)
        {
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_NAME, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_STAND, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_S, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_PHRASE, keyAndValue.Key);
            // The actor asset and its pose image are queued only for a positive default actor id.
            var defaultCharaActorId = keyAndValue.Value.defaultCharaActorId;
            if (defaultCharaActorId > 0)
            {
                AddUnityAsset(string.Format(DEFINE_APP.FILE.FORMAT_ASSET_ACTOR, defaultCharaActorId));
                AddImage(DEFINE_APP.FILE.IMAGE_TYPE.STORY_ACTOR_CHARACTER, keyAndValue.Value.defaultCharaActorId, keyAndValue.Value.defaultCharaActorPoseId); 
            }
            // Character keys of 500 or more stop here; key 501, for example, gets only the name,
            // stand, small and phrase images and the actor data above.
            if (keyAndValue.Key >= 500)
            {
                continue;
            }
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CHARA_COCKTAIL, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_CHARA, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_CHARA_NAME, keyAndValue.Key);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_CHARA_SELECT, keyAndValue.Key);
            // The trust voice package list is requested again on each pass; names already queued
            // are dropped by the file name check.
            AddAcb(AppMgrs.voice.GetTrustVoicePackageNames().ToArray());
            var costumeId = DEFINE_APP.AVATAR.GetCostumeId(keyAndValue.Key, 1);
            // Preload paths come from the costume id built from the character key and 1.
            var prePaths = RoomResourcesCache.instance.GetPreloadPathsOfAvatar(costumeId);
            if (prePaths != null)
            {
                for (int i = 0; i < prePaths.Count; i++)
                {
                    if (!costumes.Contains(prePaths[i]))
                    {
                        costumes.Add(prePaths[i]);
                    }
                }
            }
        }
        // Each collected path is queued as a plain Unity asset.
        AddUnityAsset(costumes.ToArray());

        AddAcb("v_splash.acb");
        AddAcb("v_maintenance.acb");

        // カードのサムネイルは初回DL
        foreach (var keyAndValue in Cache.mst.card)
        {
            // Two icon variants are queued per card, with sub ids 1 and 2.
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_ICON, keyAndValue.Value.cardId, 1);
            AddImage(DEFINE_APP.FILE.IMAGE_TYPE.CARD_ICON, keyAndValue.Value.cardId, 2);
        }

        // ルームのジョブオブジェクトの画像ダウンロード
        foreach (var keyAndValue in Cache.mst.room.jobObjType)
        {
            // The ROOM_JOB_OBJECT pattern is filled with the job object's image name rather than a
            // numeric id.
            AddImage(string.Format(DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.ROOM_JOB_OBJECT], keyAndValue.Value.image_name));
        }

    }

    /// <summary>
    /// True from the start of Finish until the awaited background reads have ended, just before
    /// base.Finish runs.
    /// </summary>
    public bool isBackgroundDoing { get; private set; }

    public override void Finish()
    {
        // The flag is set before the coroutine starts on AppMgrs.scene, so it already reads true
        // while the wait is pending.
        isBackgroundDoing = true;
        AppMgrs.scene.StartCoroutine(WaitForReadBackground(autoBindResourceTypes, () =>
        {
            isBackgroundDoing = false;
            base.Finish();
        }));
    }

    /// <summary>
    /// 指定したリソースタイプのバックグラウンド読み込みが終わるまで待つ
    /// </summary>
    public IEnumerator WaitForReadBackground(DEFINE_APP.FILE.RESOURCE_TYPE[] resourceTypes, Action cb = null)
    {
        // Starts no reads of its own; for each listed type it checks every access in order and
        // yields one frame at a time while that read is running. Types that were never queued are
        // skipped.
        foreach (var resourceType in resourceTypes)
        {
            if (!resourceTypeList.ContainsKey(resourceType))
            {
                continue;
            }

            var list = resourceTypeList[resourceType];
            foreach (var access in list)
            {
                while (access.isReadFileBackgroundDoing)
                {
                    yield return null;
                }
            }
        }

        // cb is optional and runs only after every listed read has ended.
        if (cb != null)
        {
            cb();
        }
    }

    /// <summary>
    /// Starts each read of the type in list order and waits for it before starting the next, so
    /// this coroutine keeps at most one of that type's reads running; a type never queued ends it
    /// at once.
    /// </summary>
    public static IEnumerator ReadFileBackground(ResourceDownLoad dl, DEFINE_APP.FILE.RESOURCE_TYPE resourceType)
    {
        if (!dl.resourceTypeList.ContainsKey(resourceType))
        {
            yield break;
        }

        var list = dl.resourceTypeList[resourceType];
        foreach (var access in list)
        {
            access.ReadFileBackground();
            while (access.isReadFileBackgroundDoing)
            {
                yield return null;
            }
        }
    }
}
