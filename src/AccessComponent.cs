/*
 * Runs the accesses for one loader type strictly one at a time. Accesses are grouped into
 * AccessKeeper queues, and the current keeper (accessKeeper) hands out the next access.
 * ServerAccess polls that access each frame, and AccessEnd removes it and calls AccessHandler to
 * take the next one. Further keepers wait in stackKeeper and become current when the current
 * keeper is exhausted or cancelled. AccessHandler is the re-entry point after every change, and
 * through LoaderHandler it keeps a loader shown while a keeper is current or ShowLoader calls
 * outnumber HideLoader calls.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AccessComponent : ContentsBehaviour
{
    /// <summary>
    /// Keepers wait here for their turn. CheckStackKeeper takes the front one when no keeper is
    /// current.
    /// </summary>
    private LinkedList<AccessKeeper> stackKeeper = new LinkedList<AccessKeeper>();

    public DEFINE_APP.ACCESS.LOADER_TYPE loaderType;
    public Transform parentLoader;

    private AccessMonoManager accessMgr;
    private bool isLoaderKeep = false;
    private LoadingProgressView loaderView;
    private AccessKeeper accessKeeper;
    /// <summary>
    /// This is the single access being polled. ServerAccess stops once this no longer refers to its
    /// access.
    /// </summary>
    private Access doingAccess;
    private bool isLoader;
    private AccessKeeper currentLoaderAccessKeeper;

    private bool _isEnabled = true;

    /// <summary>
    /// Access監視処理の有効な設定
    /// </summary>
    /// <value></value>
    public bool isEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            // Disabling stops AccessHandler from starting anything and hides the loader view. A
            // ServerAccess coroutine that is already running keeps polling.
            _isEnabled = value;
            //loaderViewは、AccessComponent持ち
            UtilComponent.SetActive(loaderView, value);
        }
    }

	/// <summary>
	/// インスタンス生成時に、setAcceesKeeper処理をして監視処理をスルー
	/// </summary>
	/// <value>AccessKeeperの値もしくは 現在のリストの設定にあるかをみる</value>
    public override bool isProcess
    {
        get
        {
            // このフレームで取らないといけない値
            if (doingAccess != null)
                return true;

            // まだ取ってない場合
            if (stackKeeper.Count.Equals(0))
                return false;

            foreach (AccessKeeper elem in stackKeeper)
            {
                if((elem.totalCount - elem.finishCount) > 0)
                {
                    return true;
                }

            }

            return false;
        }
    }

    // 非同期でクラスのパブリック変数を使う時用の初期化メソッド
    public void Init(AccessMonoManager accessMgr, DEFINE_APP.ACCESS.LOADER_TYPE loaderType, Transform parentLoader)
    {
        this.accessMgr = accessMgr;
        this.loaderType = loaderType;
        this.parentLoader = parentLoader;
    }

    //アクセスKEEPERをセットする ※下記の処理コールすることで取得処理を分ける
	//アクセスKeeperのサウンドとアイコンの値がセットされ、処理が分かれて、重複する中身が取れる
    public void AccessKeeperSet(ResourceDownLoad dl, bool isForce = false)
    {
        //ResourceDownLodでロードを実行する
        StartCoroutine(dl.Commit());

        dl.SetLoaderType(loaderType);

        // When a keeper is current, a normal call appends dl unless it is already stacked, then
        // returns. A forced call takes dl out of the stack, puts the current keeper at the front
        // to resume later, and makes dl current.
        if (accessKeeper != null)
        {
            if (isForce)
            {
                stackKeeper.Remove(dl);
				stackKeeper.AddFirst(accessKeeper);
            }
            else
            {
                //リストのにまだあるものについては無視
                if (!stackKeeper.Contains(dl))
					stackKeeper.AddLast(dl);

                return;
            }
        }

        accessKeeper = dl;
        AccessHandler();
    }
    private IEnumerator ResourceDownLoadCommit(ResourceDownLoad dl)
    {
        // A temporary Normal loader is shown only when no loader view exists. Once Commit
        // finishes, dl becomes current in place of any existing keeper, without the old keeper
        // being stacked.
        LoadingProgressView loader = null;
        if (loaderView == null)
        {
            loader = PrefabBehaviour.Load<LoadingProgressView>(DEFINE_PREFAB.LOADER[DEFINE_APP.ACCESS.LOADER_TYPE.Normal], parentLoader, true, null);
            loader.ViewWillAppear(null);
        }

        yield return StartCoroutine(dl.Commit());
  
        if (loader != null)
        {
            loader.ViewWillDestroy(null);
        }
        dl.SetLoaderType(loaderType);
        accessKeeper = dl;
        AccessHandler();
    }


    //	ダウンロード中断
    public void CancelAll()
    {
        // Waiting keepers are cleared first, so the AccessHandler call inside Cancel finds none to
        // promote.
        stackKeeper.Clear();
        Cancel();
    }

    //	ダウンロード中断
    public void Cancel()
    {
        if (accessKeeper == null) return;

        // Clear cancels the keeper's running access before the references are dropped. Nulling
        // doingAccess also makes that access's ServerAccess loop stop on its next check.
        accessKeeper.Clear();
        accessKeeper = null;
        doingAccess = null;

        AccessHandler();
    }

    // ダウンロードコンポーネントに新しいアクセス関数の追加
    public void AccessSet(Access access)
    {
        //Loader制御管理クラスはAccessKeeperを持つ
        if (accessKeeper == null)
        {
            // A single access joins the current keeper, or a new one if none is current, so it
            // runs after anything already queued there.
            accessKeeper = new AccessKeeper();
            accessKeeper.SetLoaderType(loaderType);
        }

        access.SetLoaderType(loaderType);
        accessKeeper.AddAccess(access);

        //アクションを1フレームだけスルーしたくない時は1フレームスルーにしないと他の処理でアクセスが重複する危険性や、
        AccessHandler();
    }

    //	アクセス完了時
    private void AccessEnd(Access access, bool isSuccess)
    {
        if (accessKeeper == null) return;

        // Removal comes before access.AccessEnd, so finishCount already counts this access when
        // its callbacks run.
        accessKeeper.RemoveAccess(access);

        if (access.Equals(doingAccess))
            doingAccess = null;
        else
            AppDebug.LogError(string.Format("but access! doing:{0}, end:{1}", doingAccess.fileName, access.fileName), "Async");

        //アクセス終了時に終了させる必要のある処理を設定
        access.AccessEnd();

        //次のダウンロードハンドラー呼び出し
        AccessHandler();
    }
    //	ダウンロードハンドラ.非同期以外
    public void AccessHandler()
    {
        if (!this.isEnabled) return;

        #region 処理するAccessKeeperの状態を監視することの主要処理

        // A stacked keeper is promoted only when no keeper is current.
        CheckStackKeeper();

        //取得中
        if (doingAccess != null) return;

        Access access = null;

        //ロードするものがあるか
        if (accessKeeper != null)
        {
            // An exhausted keeper is dropped before Finish runs. AccessHandler then recurses to
            // promote the next stacked keeper, and the recursion ends when none remains.
            access = accessKeeper.GetNextAccess();
            if (access == null)
            {
                var temp = accessKeeper;
                accessKeeper = null;

                //Finish処理に辿りついていない通常のケースをチェック。辿りついいればFinishする
                temp.Finish();

                //辿り着いていない通常のケースを対応
                AccessHandler();
            }
            else
            {
                //アクセスだったら
                //タイムアウトモニタリング動作開始
                StartCoroutine(ServerAccess(access));
            }
        }
        #endregion

        //ロード演出
        LoaderHandler();
    }
    //リストに、KEEPERがない場合
    void CheckStackKeeper()
    {
        if (accessKeeper != null) return;
        if (stackKeeper == null) return;
        if (stackKeeper.Count.Equals(0)) return;

        accessKeeper = stackKeeper.First.Value;
        stackKeeper.RemoveFirst();
    }
    public IEnumerator ServerAccess(Access access)
    {
        // The component is claimed before the access is ready, so isProcess reports true and
        // AccessHandler starts nothing else.
        doingAccess = access;
        access.AccessIsReady();

        while (access.status == Access.Status.Standby)
            yield return null;

        // ServerAccess instances also wait while a notice is active. global:: is needed because
        // this method has the same name as that type.
        if (access is global::ServerAccess)
        {
            while (AppMgrs.notice.IsActiveNotice())
                yield return null;
        }

        access.AccessStart();
        bool isEnd = false;
        // The loop ends only through the two yield breaks: the access stops being current, or
        // CheckEndAccess accepts its end.
        while (!isEnd)
        {
            //	キャンセルされていたら諦める
            if (doingAccess != access)
                yield break;

            if (CheckEndAccess())
            {
                yield break;
            }
                
            yield return null;
        }
    }
    

    /// <summary>
    /// ダウンロードの終了検査
    /// </summary>
    public bool CheckEndAccess()
    {
        //現状のケース。。。判定処理はサブにつけたい
        //ダウンロードの終了検査ロジック中にAccessKeeperのNoneStatusCallbackが取れるので、Call前にnullチェック
        if (doingAccess == null)
            return true;

        // An access counts as ended only when isDoing is false and status is Success or Cancel.
        // Reading isDoing can itself start SetResult. An access in Errror is not ended here; it
        // stays current until a retry sets Doing or a cancel sets Cancel.
        Access access = doingAccess;
        bool isEndChk = !access.isDoing;
        var isSuccess = access.status.Equals(Access.Status.Success);
        var isCancel = access.status.Equals(Access.Status.Cancel);
        isEndChk &= isSuccess || isCancel;

        if (isEndChk)
            AccessEnd(access, isSuccess);

        return isEndChk;
    }

	#region ロードアニメーション管理

	void LoaderHandler()
	{
		if (isLoaderKeep) return;

        // A loader is needed while a keeper is current or ShowLoader holds it. A change of keeper
        // shows it again even if one is already up, and the view is re-initialised with the
        // current keeper, possibly null, on every call.
        bool isLoading = accessKeeper != null || loaderCounter > 0;

        // ローダー表示
        if (isLoading)
        {
            // まだ表示がない場合は表示開始
            if (isLoader == false || currentLoaderAccessKeeper != accessKeeper)
            {
                AddLoader();
            }
        }

        // ローダー非表示
        if (!isLoading && isLoader)
        {
            RemoveLoader();
        }

        if(loaderView != null)
        {
            loaderView.Init(accessKeeper);
        }
    }

    /// <summary>
    /// ローダを非表示にさせないカウンタ
    /// </summary>
    private int loaderCounter = 0;

    /// <summary>
    /// ローダを表示した状態を保つ
    /// </summary>
    public void ShowLoader()
    {
        loaderCounter++;

        LoaderHandler();
    }

    /// <summary>
    /// ローダを非表示にする条件を増やす
    /// </summary>
    public void HideLoader()
    {
        // Each ShowLoader pairs with one HideLoader. The count is clamped at 0 so extra hides
        // cannot go negative.
        loaderCounter--;

        // マイナスは無いはずだけど安全策
        if (loaderCounter < 0) loaderCounter = 0;

        LoaderHandler();
    }



    private void AddLoader()
    {
        // The keeper is remembered so LoaderHandler can tell when the current keeper changes.
        accessMgr.AddLoader(loaderType, accessKeeper);
        isLoader = true;
        currentLoaderAccessKeeper = accessKeeper;
    }

	private void RemoveLoader()
	{
        accessMgr.RemoveLoader(loaderType);
		isLoader = false;
        currentLoaderAccessKeeper = null;
    }
    #endregion
}
