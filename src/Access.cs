/*
 * Downloads one file and reports the outcome. The file comes from the preload memory cache, a
 * local cache file or a remote WWW request, and AES-coded bytes are decrypted. The caller runs
 * AccessIsReady, then AccessStart, then polls isDoing every frame until it returns false. When the
 * WWW finishes, isDoing starts the SetResult coroutine. That coroutine validates the data,
 * decrypts it through GetBytes, writes the local cache and ends with SetResultVirtual. AccessEnd
 * then calls OnSuccess or the error or cancel handling once per start and clears result; status
 * and resultStatus are the state the polling code and subclasses read.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

///	<summary>
/// ウェブアクセスの基礎クラス
/// 動的アイコンnewnewやホーム追いMap画像は、1動作で複数ファイルにアクセスしない仕様で作成しているのでWWW wwwアクセッサはAccessクラスで管理
///	</summary>
public abstract class Access
{
    string _token;
    byte[] _result;

    public string token
    {
        get
        {
            // The token is fetched on first read and reused. A null or empty value makes the next
            // read call Util.GetTokenToken again.
            if (string.IsNullOrEmpty(_token) == false) return _token;
            _token = Util.GetTokenToken();
            return _token;
        }
    }

    public WWW www { get; private set; }
    public byte[] result
    {
        get { return _result; }
        set
        {
            // Assigning null only clears the field. A non-null value is also stored in the preload
            // cache under fileName as PANEL when isMemoryCash is set, so a later CheckPreLoadData
            // finds it without disk or network.
            _result = value;
            if (value == null) return;

            // ファイルがぜったいに存在するものはファイル名をキーにしてメモリに保存しておく
            //ResourceのPanelタイプはゲーム開始と同時に、キャッシュに保存している
            if (isMemoryCash)
                Cache.AddPreLoadResource(fileName, _result, Cache.CACHE_TYPE.PANEL);
        }
    }

    //この関数が呼ばれたときはリモートからダウンロードがあったとき
    protected void GetBytes(byte[] bytes, System.Action<byte[]> callback, bool isUseThread = false)
    {
        //メモリにキャッシュしないものは、すぐCall
        if (isOnlyDownLoad && isMemoryCash == false)
        {
            // Download-only files that are not memory cached get their raw bytes at once, with no
            // decryption, because nothing here uses their content.
            callback(bytes);
            return;
        }

        // Only AES-coded data is transformed. The decrypted array reaches callback from the job's
        // completion handler, and isUseThread is passed to RequestWork, so the caller decides
        // whether decryption runs off the calling thread.
        switch (codeType)
        {
        case DEFINE_APP.FILE.CODE_TYPE.AES:
            //暗号コードを平文に変換
            byte[] decryptBytes = null;
            AppMgrs.thread.RequestWork(() => { decryptBytes = UtilSecurity.DecryptionBytes(bytes, APP_CONFIG.SECURITY.RIJINDAEL_MANAGED); }, (ThreadMonoManager.Job job) => { callback(decryptBytes); }, isUseThread);
            break;
        default:
            //暗号されていないものはそのまま
            callback(bytes);
            break;
        }
    }

    //	進捗状況
    public float progress
    {
        get
        {
            // This reports the WWW's own progress only while a request exists and AccessEnd has
            // not run. Otherwise it is 0, which also covers local reads, where no WWW is created.
            if (www != null)
            if (!isAccessEnd)
                return www.progress;
            return 0.0f;
        }
    } 

    /// <summary>
    /// The usual order is Standby, then IsReady (AccessBefore), then Doing (AccessStart), then
    /// SetResult while the response is processed, then Success. Errror and Cancel are the other
    /// endings. isDoing and AccessComponent.CheckEndAccess branch on these values.
    /// </summary>
    public enum Status
    {
        Standby,    //待機
        IsReady,  //アクセスの準備完了
        Doing,  //ダウンロードなどが実行中
        Cancel, //キャンセル
        Errror, //エラー
        SetResult,  //取得した状態で結果を格納している 結果を判定して次の動作をするとき
        Success,    //アクセス成功
    }

    public Status status { get; protected set; }

    public enum ResultStatus
    {
        None,
        Success,
        ErrorSystem,    //実装されているスクリプトの問題
        ErrorTimeOut,   //タイムアウト
        ErrorWww,       //WWW取得時の問題（システム的な問題やWEBサーバがない、パスがおかしいなど色々)
        ErrorResult,    //取得した結果がない or 変なものが取れている状態（例：サーバがない場合でもHTTPステータスコードが500以上で帰ってくる場合もあるので見なきゃいけなかったり！）
    }
    /// <summary>
    /// This stays None until an outcome is decided. AccessEnd treats every value other than
    /// Success, None included, as failure.
    /// </summary>
    public ResultStatus resultStatus { get; protected set; }

    protected void SetErrorResultStatus(ResultStatus resultStatus, string msg = "")
    {
        // The log entry includes fileName, and the access is marked failed and ended. A caller
        // that calls AccessEnd again afterwards only repeats Dispose, because isAccessEnd is
        // already set.
        errMsgResultStauts = string.Format("[{0}]\t{1}\n{2}", resultStatus, fileName, msg);
        AppDebug.LogError(errMsgResultStauts, "Async");

        status = Status.Errror;
        this.resultStatus = resultStatus;

        Dispose();
        AccessEnd();
    }
    public void Dispose()
    {
        // Nulling www makes progress report 0 and makes isDoing return false for a Doing access. A
        // second call does nothing.
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    //	ダウンロード中かどうか
    string errMsgResultStauts;
    float startTime;
    /// <summary>
    /// This counts seconds since the last remote AccessStart in unscaled real time, so
    /// Time.timeScale does not affect it.
    /// </summary>
    private float doingTime { get { return Time.realtimeSinceStartup - startTime; } }
    public bool isTimeOut
    {
        get
        {
            //リソースは、TimeOutなし
			if (timeOut == 0f)
				return false;

            // A timeOut of 0, the BaseSetting default, disables the check. For example, timeOut 10
            // with startTime 100.0 times out once realtimeSinceStartup passes 110.0.
            return doingTime > timeOut;
        }
    }

    public string fileName { get; protected set; } //	ファイル名(取得URLではない) アクセス先はget用プロパティ
    public float timeOut { get; protected set; }  //	ダウンロード最大待ち時間
    protected string serverPath { get; set; }  //	サーバパス
    protected string localPath { get; set; }  //	ローカルパス
    protected bool isCash { get; set; }  //	キャッシュ利用フラグ
    public bool isMemoryCash { get; set; }  //ファイルのままメモリ上にキャッシュする必要性があるかフラグ アイコンなどの頻度が多いものにはtrue
    protected bool isDeleteCash { get; set; }  //	キャッシュ削除フラグ
    protected string debugLogUrl;   //GetWwwUrl時に作成
    public int retryCount { get; protected set; }   //	リトライ回数
    /// <summary>
    /// This goes up on every AccessStart, retries included. ErrorModalTypeRetry compares it with
    /// retryCount.
    /// </summary>
    public int tryCount { get; private set; }         //リトライカウンタ

    public System.Action<Access> errorCallback { get; set; } //	エラー時のコールバック
    public System.Action<Access> giveupCallback { get; set; } //	DLを諦めた時のコールバック（キャンセル時）
    public DEFINE_APP.ACCESS.LOADER_TYPE loaderType { get; private set; } //ローダータイプ（表示するローダーの種類(グルグル、プログレスバー)）

    public DEFINE_APP.FILE.CODE_TYPE codeType { get; protected set; } // 暗号化されているかどうか
    public bool isReadFileBackground { get; set; }      //アクセスが成功したらファイルを読み込む処理をバックグラウンドで行うか
    /// <summary>
    /// This is true while ReadFileBackground waits for GetBytes to deliver the decrypted result. It
    /// is cleared in that callback, or at once when the read returns null.
    /// </summary>
    public bool isReadFileBackgroundDoing;
    public bool isOnlyDownLoad { get; set; }         //それ自身のファイルの値は必要のないただのダウンロード処理をしたいか。追加データやDBやCSVの例
    public bool isInLocal { get; private set; }       //ローカルにあるか
    protected string _errMsg;
    /// <summary>
    /// This flag makes AccessEnd run its callbacks only once. AccessStart resets it, so each retry
    /// can end again.
    /// </summary>
    bool isAccessEnd;

    /// <summary>
    /// The address is fileName joined to serverPath. GetWWWUrl appends query parameters to it, and
    /// subclasses may override it.
    /// </summary>
    protected virtual string serverUrl { get { return Path.Combine(serverPath, fileName); } }
    protected string localUrl { get { return Path.Combine(localPath, fileName); } }
    //	コンストラクタ
    public Access()
    {
        BaseSetting();
    }
    public Access(System.Action<Access> giveupCallback)
    {
        BaseSetting();

        this.giveupCallback = giveupCallback;
    }

    /// <summary>
    /// アクセスインスタンスを作成
    /// access設定の共通設定
    /// clone設定後に実行して上書き設定できる
    /// </summary>
    protected virtual void BaseSetting()
    {
        // Both constructors run this. Defaults are no timeout, no retries, no disk or memory
        // caching, code type NONE and background reading on.
        status = Status.Standby;
        tryCount = 0;
        retryCount = 0;
        timeOut = 0;
        localPath = string.Empty;
        isCash = false;
        isMemoryCash = false;
        isDeleteCash = false;
        giveupCallback = null;
        errorCallback = null;
        codeType = DEFINE_APP.FILE.CODE_TYPE.NONE;
        isInLocal = false;
        isOnlyDownLoad = false;
        isReadFileBackground = true;
    }

    //初期化
    protected void Init(string url)
    {
        // fileName is the preload cache key and the relative name joined to serverPath and
        // localPath.
        fileName = url;
    }

    public void SetLoaderType(DEFINE_APP.ACCESS.LOADER_TYPE loaderType)
    {
        this.loaderType = loaderType;
    }

    //アクセスの前に実行される準備の処理
    //リモート取得アクセス処理で、GetWwwUrl処理はアクセス直前に行いたいので、アクセス待機中も一瞬実行され、実際にはWWWインスタンスはnull安定
    public void AccessIsReady()
    {
        // AccessBefore moves status to IsReady. AccessComponent.ServerAccess waits while status is
        // still Standby, so an override that leaves it Standby holds back the start.
        AccessBefore();
    }

    protected virtual void AccessBefore() { status = Status.IsReady; }

    //WWW取得開始
    public void AccessStart()
    {
        // Resetting the flag lets AccessEnd fire again after a retry.
        isAccessEnd = false;

        tryCount++;
        status = Status.Doing;

        //プレロードindexファイルを確認
        if (IsInLocal())
        {
            // A local hit skips the network, so no WWW is created and startTime is not updated.
            // When the read fails, SetIsInLocal(false) lets execution fall through to a remote
            // request.
            if (ReadLocalFile())
                return;
        }

        startTime = Time.realtimeSinceStartup;

        // The URL is built right before the request, so its time value matches this attempt.
        www = GetWWW(GetWWWUrl());

        // With Async logging on and no debugLogUrl, the WWW's url is logged; otherwise debugLogUrl
        // is logged, and GetWWWUrl sets it.
        if (AppDebug.IsLog("Async", AppDebug.LogLevel.Log) && string.IsNullOrEmpty(debugLogUrl))
            AppDebug.Log(string.Format("[AccessStart] {0}", www.url), "Async");
        else
            AppDebug.Log(string.Format("[AccessStart] {0}", debugLogUrl), "Async");
    }

    protected virtual string GetWWWUrl() {
        // The seconds elapsed since DateTime.MinValue go in as t, so the URL changes on every
        // call, and format=json is added. For example, serverUrl "a/b" gives
        // "a/b?t=<seconds>&format=json", which is also kept in debugLogUrl.
        const string CACHE_BUST_URL_FORMAT = "{0}?t={1}&format=json";
        var timeSpan = DateTime.Now - DateTime.MinValue;
        var totalSeconds = timeSpan.TotalSeconds;
        var url = string.Format(CACHE_BUST_URL_FORMAT, serverUrl, totalSeconds);
        debugLogUrl = url;

        return url;

    }

    protected virtual WWW GetWWW(string url) { return new WWW(url); }

    //リトライ
    public void Retry()
    {
        // Another attempt runs with the same settings. AccessStart raises tryCount and resets
        // isAccessEnd.
        AccessStart();
    }

    //	ダウンロードアクセスが終わったか
    //	isDoing外のメソッドからの監視がくるのはアクセス待機時間と、アクセス読み込み処理が終了していないときくらい
    public bool isDoing
    {
        get
        {
            // 待機中
            if (status.Equals(Status.Standby))
                return true;

            //設定(暗号処理などの)が終わるまで
            if (status.Equals(Status.SetResult))
                return true;

            if (!status.Equals(Status.Doing))
                return false;

            //エラー:タイムアウト
            if (isTimeOut)
            {
                SetErrorResultStatus(ResultStatus.ErrorTimeOut, doingTime.ToString());
                AccessEnd();
                return false;
            }

            if (www == null)
                return false;

            if (!www.isDone)
                return true;

            //取得された状態
            //staus = SetResult状態の解除まで
            AppMgrs.scene.StartCoroutine(SetResult());
            if (status.Equals(Status.SetResult))
                return true;

            return false;
        }
    }

    //取得した結果を状態を設定すにする処理
    protected IEnumerator SetResult()
    {
        status = Status.SetResult;

        DebugLog(www);

        //エラー:WWW
        if (string.IsNullOrEmpty(www.error) == false)
        {
            //JSONのSyntaxErrorも含まれるけど、想定内のエラーは対応しているので問題ない
            SetErrorResultStatus(ResultStatus.ErrorWww, www.error);
            AccessEnd();
            yield break;
        }

        //結果の検証
        if (CheckData(www) == false)
        {
            // result is cleared before the error is reported, so the result setter caches nothing.
            result = null;
            SetErrorResultStatus(ResultStatus.ErrorResult, string.Empty);
            AccessEnd();
            yield break;
        }
        //暗号化は重い;_;;しかも取得してからの暗号化を固定:GetBytes
        //普通の圧縮は、Unity側で対応済み

        var wwwBytes = www.bytes; //暗号化されているBytesを保存しておく

        // This waits across frames for GetBytes, which may finish in a worker job. result then
        // holds the decrypted bytes, while wwwBytes keeps the raw response for the cache file.
        bool getBytesDone = false;
        GetBytes(wwwBytes, (byte[] _bytes) =>
        {
            result = _bytes; //復号化した値を設定
            getBytesDone = true;
        });
        while (getBytesDone == false) yield return null;


        //キャッシュ処理
        //ここまでをスレッドで書けば、取得後の自身の処理をスレッドで行えるが、現状のスレッド処理はメインスレッドの1/3の処理がある...死ぬ
        if (isCash)
        {
            // The raw, possibly encrypted, response is written to localPath/fileName, and the wait
            // lasts until the write reports completion. ReadLocalFile later decrypts it again
            // through GetBytes.
            bool isTreadDoing = true;
            AppMgrs.file.LocalFileWrite(localPath, fileName, wwwBytes, null, false, () => { isTreadDoing = false; });
            while (isTreadDoing) yield return null;
        }

        //String テキストの場合：AccessからStringに変更するまではフレームなし。ローカルキャッシュに保存してInitで読み直す場合はApp.txtの場合は1フレームかかる
        //今はJsonへの想定なのでフレームスキップなしindex.jsonの想定
        //Png texture 2d read able はCPUで設定している。他の形式でもスレッドになげるとエラー！
        // 1/20ms -> 50fps
        yield return AppMgrs.scene.StartCoroutine(SetResultVirtual());
    }

    /// <summary>
    /// SetResultの最終仕上げの前処理
    /// SetResult処理終了時に結果がSuccessじゃなければ強制終了するので、
    /// こっそりフレームを分散させるなら、AccessEnndを以上に設定する
    /// フレームを分散時はtrueを返す
    /// </summary>
    protected virtual IEnumerator SetResultVirtual()
    {
        // The default marks success. An override that finishes later can leave status at
        // SetResult, and isDoing keeps returning true until a final status is set.
        status = Status.Success;
        resultStatus = ResultStatus.Success;
        yield break;
    }

    //バックグラウンドで、ファイルを裏で読み込む
    public virtual void ReadFileBackground()
    {
        // Only memory-cached files are read. If the preload cache already holds fileName,
        // CheckPreLoadData copies it into _result and no file is read.
        if (isMemoryCash == false)
            return;

        //プレでロードファイルからの大本ある？         //MemoryにPreLoadFileがあればスルー　{Indexファイルのみ}
        if (CheckPreLoadData())
            return;

        // The flag is set before the read so observers can wait on it. Decryption is requested on
        // a thread, and the result setter also puts the bytes into the preload cache.
        isReadFileBackgroundDoing = true;
        var bytes = AppMgrs.file.LocalFileRead(localPath, fileName, false, () => { });
        // If the read fails, isReadFileBackgroundDoing is cleared.
        if (bytes == null)
        {
            isReadFileBackgroundDoing = false;
            return;
        }
        GetBytes(bytes, (byte[] _bytes) =>
                       {
			result = _bytes;
            isReadFileBackgroundDoing = false;
        }, true);
    }

    //キャッシュがあるかの判定
    public bool IsInLocal()
    {
        //キャッシュ対象でない
        if(isCash == false)
            return SetIsInLocal(false);

        //ローカルファイル削除
        if (isDeleteCash)
            return SetIsInLocal(false);

        // The preload memory cache is checked before the file system, and a hit also fills
        // _result. Any hit marks the access Success at once through SetIsInLocal(true).
        if(CheckPreLoadData())
            return SetIsInLocal(true);
        
        //読み込み処理のスレッドと被らないように、ファイルの存在確認の時点で、ファイル保存処理も終わっていることを確認しておく
        if (AppMgrs.file.LocalFileIsIn(localPath, fileName, false))
            return SetIsInLocal(true);

        return SetIsInLocal(false);
        
    }

    //ローカルファイルを読み込んで終了
    private bool ReadLocalFile()
    {
        // A result already filled, for example by CheckPreLoadData in IsInLocal, counts as read.
        if (_result != null) return true;

        if (AppDebug.IsLog("File", AppDebug.LogLevel.Log)) AppDebug.Log("ReadLocalFile:" + fileName, "File");

        var bytes = AppMgrs.file.LocalFileRead(localPath, fileName, false, () => { } );

        // A missing or rejected file returns false, and AccessStart then goes on to a remote
        // request.
        if (bytes == null) return SetIsInLocal(false);
        if ((CheckData(bytes) == false)) return SetIsInLocal(false);

        //GetBytesでスレッド化
        bool isUseThread = true;
        // ResourceAccess images are decrypted on the calling thread; every other file is handed to
        // a worker.
        if (this is ResourceAccess)                                 
        {
            var res = this as ResourceAccess;
            if (res.resourceType.Equals(DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE))
                isUseThread = false;
        }
            
        // Status stays SetResult until the GetBytes callback calls SetIsInLocal(true), so isDoing
        // keeps reporting true during a threaded decrypt.
        status = Status.SetResult;
        GetBytes(bytes, (byte[] _bytes) =>
        {
            result = _bytes;            //暗号化している場合は、平文に変換されたものが入る
			SetIsInLocal(true);
        }, isUseThread);

        return true;
    }
    private bool SetIsInLocal(bool isLocal)
    {
        // The argument is returned so callers can return it directly. false leaves status as it
        // was.
        isInLocal = isLocal;

        if (isInLocal)
        {
            status = Status.Success;
            resultStatus = ResultStatus.Success;
        }

        return isInLocal;
    }
    protected virtual bool CheckPreLoadData()
    {
        // The backing field is written directly, bypassing the result setter, so the entry is not
        // added to the cache again.
        if(Cache.ContainsPreLoadResource(fileName))
        {
            _result = Cache.GetPreLoadResource(fileName);
            return true;
        }

        return false;
    }

    //取得したデータがNGだったら False
    protected virtual bool CheckData(WWW www) { return true; }
    /// <summary>
    /// Both overloads accept everything. Subclasses can reject responses in SetResult or local
    /// files in ReadLocalFile.
    /// </summary>
    protected virtual bool CheckData(byte[] bytes, string text = null){ return true; }
    
    //	Success Or Error
    public void AccessEnd()
    {
        // Dispose runs on every call, but the callbacks run only on the first call after each
        // AccessStart.
        Dispose();

        if (isAccessEnd) return;
        isAccessEnd = true;

        // OnSuccess runs before ResetMemory, so result is readable inside it and null afterwards.
        if (resultStatus.Equals(ResultStatus.Success))
        {
            OnSuccess();        //コールバック処理
            ResetMemory();
        }
        else
        {
            // With an error callback and a status other than Cancel, the error callback runs.
            // Otherwise the access is cancelled, which calls giveupCallback unless it was already
            // cancelled.
            if(errorCallback != null && !status.Equals(Status.Cancel))
			{
				OnErrorCommon ();      //コールバック処理
			}
			else
			{
				AccessCancel ();
			}
            ResetMemory();
        }
    }
    private void ResetMemory()
    {
        // Assigning null through the setter only clears the field; a garbage collection is then
        // requested.
        result = null;

        AppMgrs.app.MemoryGCCollect();
    }

    //	成功時
    protected virtual void OnSuccess() { }

    /// <summary>
    /// キャンセル時の処理（コールバック powだめよ）
    /// </summary>
    /// <param name="isKickCallback">走っていたキック処理で諦める処理を云々カンヌン</param>
    public void AccessCancel(bool isKickCallback = true)
    {
        // A second call returns before notifying anything. With isKickCallback false,
        // giveupCallback is skipped.
        if (status.Equals(Status.Cancel))
            return;

        status = Status.Cancel;
        // The component for this loader type re-checks its running access, so a cancelled current
        // access is ended there.
        AppMgrs.access.accessComponents[loaderType].CheckEndAccess();

        if (isKickCallback)
            OnCancel();
    }

    protected virtual void OnCancel()
    {
        if (giveupCallback != null)
            giveupCallback(this);
    }

    /// <summary>
    /// エラー時の処理（コールバック powだめよ）
    /// </summary>
    protected virtual void OnErrorCommon()
    {
        if (errorCallback != null)
            errorCallback(this);
    }


    protected virtual string errMsg
    {
        get
        {
            // An explicit _errMsg takes precedence. Otherwise a timeout gets its own message, and
            // every other status, None and Success included, gets the generic communication error
            // text.
            if (string.IsNullOrEmpty(_errMsg) == false) return _errMsg;

            string retVal = "通信エラーが発生しました。";
            switch (resultStatus)
            {
            case ResultStatus.ErrorTimeOut:
                retVal = "通信がタイムアウトしました。";
                break;
            case ResultStatus.ErrorWww:
            case ResultStatus.ErrorResult:
            case ResultStatus.ErrorSystem:
                retVal = "通信エラーが発生しました。";
                break;
            default:
                break;
            }
            return retVal;
        }
    }

    public static void ErrorModalTypeRetry(Access access)
    {
        // With the default retryCount 0, the first failure already offers giving up. With
        // retryCount 2, failures at tryCount 1 and 2 show retry only, and tryCount 3 offers retry
        // or give up.
        if (access.tryCount > access.retryCount)
        {
            ErrorModalTypeRetryCancel(access);
            return;
        }

        var modalOption = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal", true);
        modalOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.CANCEL, new ModalBtnOption("リトライ", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption modalDispOpt) => {
                    modalDispOpt.HideModal();
                    access.Retry();
                })
            }
        };
        modalOption.option = new Dictionary<string, object>()
            {
                { "message", access.errMsg},
                { "buttonType", DEFINE_APP.MODAL.BUTTON_TYPE.ONE},
            };
        AppMgrs.scene.ShowModal(modalOption);
    }

    public static void ErrorModalTypeRetryCancel(Access access)
    {
        var modalOption = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal", true);
        modalOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.DONE, new ModalBtnOption("リトライ", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption modalDispOpt) => {
                        modalDispOpt.HideModal();
                        access.Retry();
                    }) },
            { BTN_TYPE.CANCEL, new ModalBtnOption("諦める", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) => {
                        modalDispOpt.HideModal();
                        access.AccessCancel();
                    }) }
        };
        modalOption.option = new Dictionary<string, object>()
            {
                { "message", access.errMsg},
                { "buttonType", DEFINE_APP.MODAL.BUTTON_TYPE.TWO},
            };
        AppMgrs.scene.ShowModal(modalOption);
    }

    /// <summary>
    /// エラー時の処理を設定したいAccessへ
    /// </summary>
    /// <param name="access">Access.</param>
    /// <param name="giveupCallback">ERRORMODALで、戻るのタップ時に呼ばれるコールバック</param>
    public static void ErrorModalTypeCancel(Access access, System.Action giveupCallback = null)
    {
        var modalOption = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal", true);
        modalOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (ModalDisplayOption modalDispOpt) => {
                    modalDispOpt.HideModal();
                    // With a caller callback, the access is cancelled without its own
                    // giveupCallback and the caller's callback runs instead. Without one, the
                    // normal cancel runs and giveupCallback fires.
                    if(giveupCallback != null) //Disableのコールバックがあればいいえ、DisableをKick。なければディスポーズ
                    {
                        access.AccessCancel(false);
                        giveupCallback();
                    }
                    else
                        access.AccessCancel();
                        
                })
            }
        };
        modalOption.option = new Dictionary<string, object>()
            {
                { "message", access.errMsg},
                { "buttonType", DEFINE_APP.MODAL.BUTTON_TYPE.ONE},
            };

        AppMgrs.scene.ShowModal(modalOption);
    }

    public static void ErrorCancel(Access access)
    {
        access.AccessCancel();
    }

    public static void GiveupReboot(Access access)
    {
        AppMgrs.app.Reboot();
    }

    /// <summary>
    /// This giveup handler does nothing when a cancellation needs no follow-up.
    /// </summary>
    public static void GiveupNothing(Access access)
    {}

    protected void DebugLog(WWW www)
    {
        // The text is built only when Async logging is on, because it concatenates every response
        // header.
        if (AppDebug.IsLog("Async", AppDebug.LogLevel.Log) == false) return;

        string strLog = "[AcccessEnd] ";
        if (www == null)
            strLog += "\nnull";
        else
        {
            string headerStr = string.Empty;
            if (www.responseHeaders != null)
            {
                foreach (KeyValuePair<string, string> pair in www.responseHeaders)
                {
                    headerStr += string.Format("{0}\t\t\t: {1}\n", pair.Key, pair.Value);
                }
            }
            strLog += string.Format("{0}\n[filename]{1}\n[time]\n{2}\n\n[header]\n{3}\n\n[error]\n{4}", www.url, fileName, doingTime, www.error, headerStr);
        }

        AppDebug.Log(strLog, "Async");
    }
}
