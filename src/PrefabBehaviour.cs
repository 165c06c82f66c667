/*
 * Base for prefab-backed objects. The static Load overloads resolve a prefab, instantiate it and
 * call Initialize, which parents and resets the transform, stores the display option and runs the
 * Initialize and ViewDidLoad hooks. Callers then step the object through the prep, instantiate,
 * appear and disappear phases. Each public phase method stores a one-shot callback keyed by its
 * status, sets baseStatus and calls a virtual action hook whose default finishes the phase at
 * once. Overrides may delay that by calling the matching finishing method later, which advances
 * baseStatus and fires the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Prefabの継承用基底クラス
/// 表示および非表示アニメーションを専用クラスに持たせることを想定
/// </summary>
public class PrefabBehaviour : ContentsBehaviour {

    /// <summary>
    /// Stages held in baseStatus, which starts at WAIT_PREP because that is the enum default of 0.
    /// </summary>
    public enum BASE_STATUS
    {
        /// <summary>
        /// 定義前
        /// </summary>
        WAIT_PREP = 0,

        /// <summary>
        /// 準備中
        /// </summary>
        PREP = 1,

        /// <summary>
        /// 定義済
        /// </summary>
        READY = 2,

        /// <summary>
        /// 初期化中
        /// </summary>
        INSTANTIATE = 3,

        /// <summary>
        /// 初期化完了
        /// </summary>
        DID_INSTANTIATE = 4,

        /// <summary>
        /// 出現中
        /// </summary>
        APPEAR = 5,

        /// <summary>
        /// 出現完了
        /// </summary>
        DID_APPEAR = 6,

        /// <summary>
        /// 消失中
        /// </summary>
        DISAPPEAR = 7,

        /// <summary>
        /// 消失完了
        /// </summary>
        DID_DISAPPEARED = 8,

        /// <summary>
        /// エラー
        /// </summary>
        ERROR = 9
    }

    private ResourceDownLoad _preDownLoad;

    /// <summary>
    /// Holds one pending callback per phase. CallbackAdd replaces an earlier entry for the same
    /// status, and CallbackDone invokes and removes it, so each stored callback fires at most once.
    /// </summary>
    private IDictionary<BASE_STATUS, Action<PrefabBehaviour>> callbackDic = new Dictionary<BASE_STATUS, Action<PrefabBehaviour>>();

    public DisplayOption prefabDispOpt { get; private set; }

    /// <summary>
    /// Overridable. The base getter reads from prefabDispOpt, so it needs Initialize to have run
    /// with a non-null option.
    /// </summary>
    public virtual ResourceDownLoad preDownLoad
    {
        get
        {
            return prefabDispOpt.preDownload;
        }
    }

    /// <summary>
    /// リソースの事前ダウンロード処理
    /// </summary>
    public void ResourcePreLoad(bool isSceneResourceDownload = false)
    {
        // The error callback is registered before the download is handed to the access manager
        // with the option's loader type.
        preDownLoad.SetCallback(ResourceDownLoadError);
        AppMgrs.access.AccessKeeperSet(preDownLoad, prefabDispOpt.baseLoaderType, false);
    }

    /// <summary>
    /// Takes an AccessKeeper, ignores it and finishes the prep phase the same way as the
    /// parameterless ViewPreped.
    /// </summary>
    protected void ViewPreped(AccessKeeper accessKeeper)
    {
        ViewPreped();
    }

    protected void ResourceDownLoadError(Access access)
    {
        ResourceDownLoad.AccessErrorCallbackBase(access);
    }

    public BASE_STATUS baseStatus { get; protected set; }

    public bool isReady { get; protected set; }
    public bool displayed { get; protected set; }
    protected bool isDestory { get; private set; }
    protected bool isAutoInActive { get; set; }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="prefabDispOpt">Prefab display object.</param>
    /// <param name="parentTr">Parent tr.</param>
    /// <param name="nameSufix">Name sufix.</param>
    public void Initialize(DisplayOption prefabDispOpt, Transform parentTr, string nameSufix, bool isForceActive)
    {
        // Resets the display, readiness and destruction flags. isAutoInActive copies
        // isForceActive, so only objects created active are hidden again after disappearing.
        displayed = false;
        isReady = false;
        isDestory = false;

        isAutoInActive = isForceActive;
        this.prefabDispOpt = prefabDispOpt;

        // An object created inactive stays inactive until ViewWillAppear activates it.
        gameObject.SetActive(isForceActive);

        // 親座標をセットする
        tr.SetParent(parentTr);

        // ローカルポジション、サイズ、回転の初期化
        tr.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tr.localRotation = Quaternion.identity;

        // uGUIのRectTransform対策
        RectTransform rect = GetComponent<RectTransform>();
        // A zero sizeDelta makes a uGUI rect exactly the size of the area between its anchors.
        if (rect != null)
        {
            rect.localScale = Vector3.one;
            rect.sizeDelta = Vector2.zero;
        }

        // nameにsufixを加える
        if (string.IsNullOrEmpty(nameSufix) == false)
        {
            // For example, an object named Item with suffix 3 becomes Item_3. A null or empty
            // suffix keeps the name.
            tr.name = string.Format("{0}_{1}", name, nameSufix);
        }

        // Load always passes a non-null option, so this check only matters for direct callers. The
        // two hooks below run after the option and transform are set, so overrides may already
        // call GetOption.
        if (this.prefabDispOpt != null)
        {
            // オプションに自身のインスタンスをセットする
            this.prefabDispOpt.SetBehaviour(this);
        }

        // アサインから呼び出す初期化系処理
        Initialize();

        // configファイルを元に呼び出す処理
        ViewDidLoad();
    }

    /// <summary>
    /// PrefabBehaviour用のパラメータをセットし、外部Assign処理が済んだあとに呼び出される処理
    /// </summary>
    public virtual void ViewDidLoad() { }

    public virtual void Initialize() { }

    /// <summary>
    /// オブジェクトの定義前処理
    /// ローダー処理を行う
    /// </summary>
    public void ViewPrep(Action<PrefabBehaviour> cb = null)
    {
        // The callback is stored before the hook runs because the default hook finishes
        // synchronously and fires it right away; if it were stored afterwards, CallbackDone would
        // find nothing.
        CallbackAdd(BASE_STATUS.PREP, cb);
        baseStatus = BASE_STATUS.PREP;

        ViewActionPrep();
    }

    protected virtual void ViewActionPrep()
    {
        ViewPreped();
    }

    /// <summary>
    /// Finishing method for the prep phase. An override of ViewActionPrep must eventually call
    /// this, or the AccessKeeper overload, to reach READY and fire the PREP callback.
    /// </summary>
    protected virtual void ViewPreped()
    {
        baseStatus = BASE_STATUS.READY;

        CallbackDone(BASE_STATUS.PREP);
    }

    /// <summary>
    /// 定義後の処理
    /// オブジェクトを各種初期化する処理を行う
    /// </summary>
    public void ViewWillInstantiate(Action<PrefabBehaviour> cb = null)
    {
        // Same pattern for the instantiate phase. Overrides of ViewActionInstantiate finish by
        // calling ViewInstantiated, which sets DID_INSTANTIATE.
        CallbackAdd(BASE_STATUS.INSTANTIATE, cb);
        baseStatus = BASE_STATUS.INSTANTIATE;

        ViewActionInstantiate();
    }

    protected virtual void ViewActionInstantiate()
    {
        ViewInstantiated();
    }

    protected void ViewInstantiated()
    {
        baseStatus = BASE_STATUS.DID_INSTANTIATE;

        CallbackDone(BASE_STATUS.INSTANTIATE);
    }

    /// <summary>
    /// 被参照用出現処理
    /// </summary>
    /// <param name="cb">Cb.</param> 
    public void Show(Action<PrefabBehaviour> cb = null)
    {
        ViewWillAppear(cb);
    }

    /// <summary>
    /// 出現前の処理
    /// </summary>
    /// <param name="cb">Cb.</param>
    public void ViewWillAppear(Action<PrefabBehaviour> cb = null)
    {
        CallbackAdd(BASE_STATUS.APPEAR, cb);
        baseStatus = BASE_STATUS.APPEAR;

        // GameObjectをアクテブにする監視が必要
        gameObject.SetActive(true);

        ViewActionWillAppear();
    }

    /// <summary>
    /// 出現前の専用アニメーション処理
    /// </summary>
    protected virtual void ViewActionWillAppear()
    {
        ViewDidAppear();
    }

    /// <summary>
    /// 出現後の処理
    /// </summary>
    protected void ViewDidAppear()
    {
        // displayed becomes true before the APPEAR callback runs, and ViewActionDidAppear runs
        // after it. The callback therefore sees DID_APPEAR and a displayed object.
        baseStatus = BASE_STATUS.DID_APPEAR;

        displayed = true;
        CallbackDone(BASE_STATUS.APPEAR);

        ViewActionDidAppear();
    }

    /// <summary>
    /// 出現後の専用アニメーション処理
    /// </summary>
    protected virtual void ViewActionDidAppear()
    {

    }

    /// <summary>
    /// PrefabBehaviourを利用した木目わが描画を行う際に呼び出す処理
    /// オプションのエラー基本はアプリの再起動だが、変更が可能
    /// </summary>
    public virtual void ViewErrorAppear()
    {
        AppMgrs.app.Reboot();
    }

    /// <summary>
    /// 消える前の応用処理
    /// </summary>
    /// <param name="cb">Cb.</param>
    public void ViewWillDestroy(Action<PrefabBehaviour> cb = null)
    {
        // Marks the object so the shared disappear path ends by destroying it instead of just
        // hiding it.
        isDestory = true;
        ViewWillDisappear(cb);
    }

    /// <summary>
    /// 消える前の処理
    /// </summary>
    /// <param name="cb">Cb.</param>
    public void ViewWillDisappear(Action<PrefabBehaviour> cb = null)
    {
        CallbackAdd(BASE_STATUS.DISAPPEAR, cb);
        baseStatus = BASE_STATUS.DISAPPEAR;

        ViewActionWillDisappear();
    }

    /// <summary>
    /// 消える前の専用アニメーション処理
    /// </summary>
    protected virtual void ViewActionWillDisappear()
    {
        ViewDidDisappear();
    }

    /// <summary>
    /// 消えたあとの処理
    /// </summary>
    public virtual void ViewDidDisappear()
    {
        // For example, an object created with isForceActive true and closed through
        // ViewWillDisappear is deactivated. Closed through ViewWillDestroy, it is destroyed
        // instead. An object created inactive stays active after disappearing.
        baseStatus = BASE_STATUS.DID_DISAPPEARED;

        if (isAutoInActive == true)
        {
            if (isDestory == false)
            {
                // 勝手に非表示にする設定なので
                gameObject.SetActive(false);
            }
        }

        if (isDestory == true)
        {
            UtilComponent.DestroyObj(gameObject);
        }

        // The DISAPPEAR callback fires last, after the object has been hidden or handed to
        // UtilComponent.DestroyObj.
        CallbackDone(BASE_STATUS.DISAPPEAR);
    }

    private void CallbackAdd(BASE_STATUS status, Action<PrefabBehaviour> cb)
    {
        // An existing entry for this status is removed first, so starting the same phase again
        // before it finishes drops the earlier callback.
        if (callbackDic.ContainsKey(status))
        {
            callbackDic.Remove(status);
        }

        callbackDic.Add(status, cb);
    }

    /// <summary>
    /// Does nothing when no entry was stored. A stored null entry is removed without being called.
    /// </summary>
    private void CallbackDone(BASE_STATUS status)
    {
        if (callbackDic.ContainsKey(status) == false)
        {
            return;
        }

        if (callbackDic[status] != null)
        {
            callbackDic[status](this);
        }
        callbackDic.Remove(status);
    }

    protected T GetOption<T>() where T : DisplayOption
    {
        return DisplayOption.CastDisplayOption<T>(prefabDispOpt);
    }

    /// <summary>
    /// Loads the file.
    /// アプリケーション内Prefabオブジェクトから新規にインスタンスを生成
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="prefabDispOpt">Prefab display opt.</param>
    /// <param name="parentTr">Parent tr.</param>
    /// <param name="isForceActive">If set to <c>true</c> is force active.</param>
    /// <param name="nameSufix">Name sufix.</param>
    /// <typeparam name="tParent">The 1st type parameter.</typeparam>
    public static T Load<T>(DisplayOption prefabDispOpt, Transform parentTr, bool isForceActive = true, string nameSufix = null) where T : PrefabBehaviour
    {
        GameObject prefab;

        // Any exception from the prefab lookup is wrapped in an AppException with FE12201 before
        // delegating to the GameObject overload with the same option.
        try
        {
            prefab = UtilApp.GetPreLoadPrefab(prefabDispOpt.prefabPath);
        }
        catch (Exception e)
        {
            throw new AppException(DEFINE_APP.ERROR.FE12201, e);
        }

        return Load<T>(prefab, parentTr, isForceActive, nameSufix, prefabDispOpt);
    }

    /// <summary>
    /// アプリケーション内Prefabオブジェクトから新規にインスタンスを生成
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="prefabPath">Prefab path.</param>
    /// <param name="parentTr">Parent tr.</param>
    /// <param name="isForceActive">If set to <c>true</c> is force active.</param>
    /// <param name="nameSufix">Name sufix.</param>
    /// <typeparam name="tParent">The 1st type parameter.</typeparam>
    public static T Load<T>(string prefabPath, Transform parentTr, bool isForceActive = true, string nameSufix = null) where T : PrefabBehaviour
    {
        // Wraps the path in a new DisplayOption and goes through the option-based overload.
        return Load<T>(new DisplayOption(prefabPath), parentTr, isForceActive, nameSufix);
    }

    /// <summary>
    /// GameObjectから新規にインスタンスを生成
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="prefabDispOpt">Prefab display opt.</param>
    /// <param name="parentTr">Parent tr.</param>
    /// <param name="isForceActive">If set to <c>true</c> is force active.</param>
    /// <param name="nameSufix">Name sufix.</param>
    /// <typeparam name="tParent">The 1st type parameter.</typeparam>
    public static T Load<T>(GameObject prefab, Transform parentTr, bool isForceActive = true, string nameSufix = null, DisplayOption prefabDispOpt = null) where T : PrefabBehaviour
    {
        // A missing prefab raises the same FE12201 error, so callers get one code whether the
        // lookup threw or returned null.
        if (prefab == null)
        {
            throw new AppException(DEFINE_APP.ERROR.FE12201);
        }

        // Without an option a default DisplayOption is created, so Initialize always receives a
        // non-null option from Load.
        if (prefabDispOpt == null)
        {
            prefabDispOpt = new DisplayOption();
        }

        // インスタンス化
        GameObject obj = (GameObject)Instantiate(prefab);
        // Copies the prefab's name, which replaces the "(Clone)" suffix Unity appends to
        // instantiated objects. Initialize may then add nameSufix.
        obj.name = prefab.name;

        // 自信のクラスを取得
        T behaviour = obj.GetComponent<T>();

        // If the prefab has no T component, the instance is still created, but null is returned
        // and the instance is never initialized.
        if (behaviour != null)
        {
            // 初期化処理
            behaviour.Initialize(prefabDispOpt, parentTr, nameSufix, isForceActive);
        }

        return behaviour;
    }

    /// <summary>
    /// Returns null for a null input or one that is not a T, instead of throwing the way a direct
    /// cast would.
    /// </summary>
    public static T CastPrefabBehaviour<T>(PrefabBehaviour behaviour) where T : PrefabBehaviour
    {
        if (behaviour == null)
        {
            return null;
        }

        if (!(behaviour is T))
        {
            return null;
        }

        return behaviour as T;
    }
}
