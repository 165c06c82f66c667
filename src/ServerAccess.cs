/*
 * Sends one API call as a POST with a JSON body, parses the reply and routes it to success,
 * status-error or cancel handling. GetWWW builds headers and a body whose "common" block holds
 * token, device data and the shared stack's pending master tables and badges, and whose "action"
 * block holds the request parameters plus the API name as "cmd". CheckData turns the response into
 * a ServerResult, and its status decides success. On success the local database is updated first,
 * then user data and notices, and the caller's callback runs last, after the shared stack is
 * reset. On a status error, version and maintenance statuses get fixed screens, and the rest go
 * through notices to the reboot or retry dialogs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using System.Text;

/// <summary>
/// サーバーアクセスクラス
/// </summary>
public class ServerAccess : Access {
    /// <summary>
    /// アクセス成功後のコールバック
    /// </summary>
	protected Action<ServerAccess, AppData> accessSuccess = null;
    /// <summary>
    /// ステータスエラー時のコールバック
    /// </summary>
	protected Action<ServerAccess, AppData> statusError = null;
    /// <summary>
    /// リクエストパラメータ
    /// </summary>
	protected IDictionary<object, object> requestParams = null;
    /// <summary>
    /// 結果情報
    /// </summary>
	/// <value>結果情報</value>
	public AppData resultData { get; private set; }
    /// <summary>
    /// お知らせを表示するか
    /// </summary>
	bool isShowNotice = true;
    /// <summary>
    /// ユーザーパラメータを反映させるか
    /// </summary>
	bool isApplyUserParams = true;
    /// <summary>
    /// リクエストに含めるユーザーテーブルデータリスト
    /// </summary>
    protected List<object> userTableList { get; private set; }

    /// <summary>
    /// サーバーエラー時の処理を自動処理しない
    /// </summary>
	public bool isErrorThrough = false;

    /// <summary>
    /// 依存リソースタイプリスト
    /// </summary>
    public string[] needResourceNames = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="apiName">apiファイル名</param>
    /// <param name="argParams">リクエストパラメータ</param>
    /// <param name="accessSuccess">アクセス成功時に呼ばれるコールバック</param>
    /// <param name="giveupCallback">アクセス中止時に呼ばれるコールバック </param>
    /// <param name="statusError">ステータスエラー時に呼ばれるコールバック </param>
    /// <param name="isShowNotice">お知らせを表示するか</param>
    public ServerAccess( string apiName, IDictionary<object, object> argParams, Action<ServerAccess, AppData> accessSuccess, Action<Access> giveupCallback, Action<ServerAccess, AppData> statusError, bool isShowNotice = true ) {
        this.isShowNotice       = isShowNotice;
        this.isApplyUserParams  = true;
        // The API name is stored as fileName; it becomes the cmd value and the key for tutorial
        // steps and debug data.
        fileName                = apiName;
        this.requestParams      = argParams;

        this.accessSuccess      = accessSuccess;
        this.isShowNotice       = isShowNotice;
        this.statusError        = statusError ;
        this.giveupCallback     = giveupCallback;

        // サーバーパス設定
        serverPath              = DEFINE_APP.ACCESS.GetServerPath( this );
        // ユーザーリソースがリモートから取得できない場合は
        // リソースを一括ダウンロードを行うフラグ
        if (needResourceNames == null && Cache.user.isEnableResourceDownload == false)
        {
            // This table list is later passed to UpdateDatabase in OnSuccess.
            needResourceNames = DEFINE_APP.API.FIRST_NEED_MASTER_TABLES;
        }
    }

    /// <summary>
    /// ユーザーテーブルをリクエストに含める
    /// </summary>
    public void SetUserTableData( string table ) {
        // Accepts a comma-separated list; null or empty input adds nothing and leaves
        // userTableList unchanged.
        if (string.IsNullOrEmpty(table)) {
            return;
        }
        if (userTableList == null) {
            userTableList = new List<object>();
        }
        // Example: "user_story_main_episode,user_item" yields user_episode,
        // user_story_main_episode, user_item; names already present are skipped.
        foreach (string _table in table.Split(',')) {
            if (userTableList.Contains(_table)) {
                continue;
            }
            // A name with an entry in debugOldTableName also brings its mapped name, placed before
            // it and only once.
            if (debugOldTableName.ContainsKey(_table) && !userTableList.Contains(debugOldTableName[_table])) {
                userTableList.Add(debugOldTableName[_table]);
            }
            userTableList.Add(_table);
        }
    }
    /// <summary>
    /// リクエストパラメータにユーザーデータを付与するか
    /// </summary>
    public void SetApplyUserParams(bool isApplyUserParams)
    {
        this.isApplyUserParams = isApplyUserParams;
        // Turning off user parameters also turns off notice display; turning them back on does not
        // restore notices.
        if (!this.isApplyUserParams)
        {
            this.isShowNotice = false;
        }
    }
    /// <summary>
    /// 初期設定
    /// </summary>
    protected override void BaseSetting() {
        base.BaseSetting();
        // API calls use their own retry count and timeout, and failures default to the
        // retry/cancel dialog.
        retryCount         = DEFINE_APP.ACCESS.RETRY_COUNT_API;
        timeOut            = DEFINE_APP.ACCESS.TIME_OUT_API;
        errorCallback      = Access.ErrorModalTypeRetryCancel;
    }

    /// <summary>
    /// WWWクラスを取得する
    /// </summary>
    /// <param name="url">URL</param>
    /// <returns>WWWクラス</returns>
    protected override WWW GetWWW( string url ) {
        // A fresh ServerResult without data has isResponse false, so a transport failure before
        // CheckData is handled as no response in OnErrorCommon.
        serverResult = new ServerResult( this );
        var headers = CreateHeaderInfo();
        var data = MakeRequestParamsData();
        byte[] body;
        try {
            string xy2 = MiniJSON.Json.Serialize(data);
            body= Encoding.Default.GetBytes(xy2);
        }catch(System.Exception e){
            // Any serialization failure surfaces as AppException FE21101 wrapping the original
            // exception.
            throw new AppException(DEFINE_APP.ERROR.FE21101,e);
        }

        return new WWW(url, body, headers);
    }
    /// <summary>
    /// Flattens nested dictionaries and lists into URL-style pairs: dictionary keys and list
    /// indices become bracketed path parts, and leaf values are URL-escaped.
    /// </summary>
    List<string> GetParamaeter(object obj, string key = "", List<string> paramList = null)
    {
        if (paramList == null)
        {
            paramList = new List<string>();
        }
        // A null value still produces an entry with an empty value, such as "key=".
        if (obj == null)
        {
            paramList.Add(key + "=");
            return paramList;
        }
        if (obj is System.Collections.IDictionary)
        {
            System.Collections.IDictionary _obj = obj as System.Collections.IDictionary;
            foreach (var objKey in _obj.Keys)
            {
                string _key = key + "[" + objKey.ToString() + "]";
                // Example: {a: [1, 2]} with the default empty key gives "[a][0]=1" and "[a][1]=2".
                paramList = GetParamaeter(_obj[objKey], _key, paramList);
            }
            return paramList;
        }
        if (obj is System.Collections.IList)
        {
            System.Collections.IList _list = obj as System.Collections.IList;
            int cnt = 0;
            foreach (object _obj in _list)
            {
                string _key = key + "[" + cnt + "]";
                cnt++;
                paramList = GetParamaeter(_obj, _key, paramList);
            }
            return paramList;
        }
        else
        {
            string param = key + "=" + WWW.EscapeURL(obj.ToString());
            paramList.Add(param);
            return paramList;
        }
    }
    /// <summary>
    /// Returns null when obj is not a Dictionary of exactly these type arguments; otherwise each
    /// value is flattened under key[entryKey].
    /// </summary>
    List<string> GetParameter<T1, T2>(object obj, string key = "", List<string> paramList = null)
    {
        if (obj is Dictionary<T1, T2>)
        {
            Dictionary<T1, T2> dictionary = obj as Dictionary<T1, T2>;
            foreach (var _obj in dictionary)
            {
                string _key = key + "[" + _obj.Key.ToString() + "]";
                paramList = GetParamaeter(_obj.Value, _key, paramList);
            }
            return paramList;
        }
        return null;
    }
    List<string> GetParameter<T1>(object obj, string key = "", List<string> paramList = null)
    {
        if (obj is List<T1>)
        {
            List<T1> list = obj as List<T1>;
            foreach (var _obj in list)
            {
                // List items use empty brackets, so "k" with [1, 2] gives "k[]=1" and "k[]=2"; a
                // non-matching obj returns null.
                string _key = key + "[]";
                paramList = GetParamaeter(_obj, _key, paramList);
            }
            return paramList;
        }
        return null;
    }

    /// <summary>
    /// ヘッダー情報を作成する
    /// </summary>
    protected Dictionary<string, string> CreateHeaderInfo() {
        // Starts from a WWWForm's default headers, adds the auth key only after login, and adds
        // Env-Name only when a debug environment name is set.
        WWWForm form = new WWWForm();
        Dictionary<string , string> headers = form.headers;

        if( Cache.user.isLogined == true ) {
            headers.Add( "X-AuthKey", Cache.user.authKey );
        }
        headers.Add( "X-AppVersion", DEFINE_APP.APPLICATION.VERSION );
        if( !string.IsNullOrEmpty( DEFINE_APP.ACCESS.serverPathSetting.debugDBEnvName ) ) {
            headers.Add( "Env-Name", DEFINE_APP.ACCESS.serverPathSetting.debugDBEnvName );
        }
        return headers;
    }
    /// <summary>
    /// リクエストパラメータ作成
    /// </summary>
	protected IDictionary<object, object> MakeRequestParamsData() {
        // The step is saved before the request so that UpdateData can tell whether the response
        // changed it.
        beforeTutorialStep = Cache.user.param.tutorialStep;
        IDictionary<object, object> requestData = new Dictionary<object, object>();
		// update_masters and badge carry what the shared stack collected since its last Reset;
		// OnSuccess resets the stack after a successful reply.
		IDictionary<object, object> common      = new Dictionary<object, object>{ 
            { "token"           , token }, 
            { "device_kbn"      , UtilDevice.osTypeName },
            { "device_os"       , SystemInfo.operatingSystem },
            { "device_name"     , SystemInfo.deviceName },
            { "app_version"     , DEFINE_APP.APPLICATION.VERSION },
            { "update_masters"  , AppMgrs.stack.updateTableNameList },
            { "badge"           , AppMgrs.stack.GetReadBadgeList() }
        };
        if (this.userTableList != null && this.userTableList.Count > 0) {
            // user_table is sent only when SetUserTableData added at least one name.
            common.Add("user_table", this.userTableList);
        }
		IDictionary<object, object> action  = new Dictionary<object, object>();

        // チュートリアル時はAPI名まで含めてステップを送るか
        if (this.requestParams != null && this.requestParams.ContainsKey("tutorial_step"))
        {
            // An explicit tutorial_step in the request wins, and it is also copied into action
            // with the other parameters below.
            common.Add("tutorial_step", this.requestParams["tutorial_step"]);
        }
        else
        if ( Cache.user.isLogined && Cache.user.param.isTutorial ) {
            // Otherwise, during the tutorial, the next step for this API is sent only when it is
            // above zero.
            int nextTutorialStep = AppMgrs.tutorial.GetNextTutorialStep( this.fileName, Cache.user.param.tutorialStep );
            if( nextTutorialStep > 0 ) {
                common.Add( "tutorial_step", nextTutorialStep );
            }
        }

        if ( requestParams != null ) {
            foreach ( var requestParam in requestParams ) {
                action.Add( requestParam.Key, requestParam.Value );
            }
        }
        // Dictionary.Add throws if the request parameters already contain a cmd key.
        action.Add( "cmd", this.fileName );
        // Resulting shape: {common: {...}, action: {request parameters..., cmd: API name}}.
        requestData.Add( "common", common );
        requestData.Add( "action", action );
        return requestData;
    }

    /// <summary>
    /// サーバー結果情報
    /// </summary>
    public ServerResult serverResult { get; private set; }

    /// <summary>
    /// データチェック
    /// </summary>
    /// <param name="www">WWW</param>
    protected override bool CheckData( WWW www ) {
        return CheckData( www.bytes );
    }
    /// <summary>
    /// レスポンスを解析して結果を確認する
    /// </summary>
    protected override bool CheckData( byte[] bytes, string text = null ) {
        try {
            // A non-null debug result replaces the real response entirely.
            AppData debugResult = DebugApi.GetDebugApiResultAll( fileName );
            if ( debugResult != null ) {
                resultData = debugResult;
            } else {
                // Bytes are decoded as UTF-8 only when no text was given.
                if ( string.IsNullOrEmpty( text ) && bytes != null ) {
                    text = Encoding.UTF8.GetString( bytes );
                }
                resultData = MiniJsonData.Deserialize( text );
            }
            LogDump( resultData );
            // Any exception here, including one thrown while building ServerResult, is caught
            // below and marks the access as a system error.
            serverResult = new ServerResult( resultData, this );
            // Success means status 200 in the common block.
            return serverResult.isOk;
        } catch ( System.Exception e ) {
            AppDebug.LogError( e.Message + "\n" + e.StackTrace, "Async" );
            resultStatus = Access.ResultStatus.ErrorSystem;
            return false;
        }
    }

    /// <summary>
    /// サーバー結果
    /// </summary>
    public class ServerResult {
        private ServerAccess accees;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accees">アクセスクラス</param>
        public ServerResult( ServerAccess accees ) {
            // This constructor leaves every flag at its Init default, so isResponse stays false.
            Init();
            this.accees = accees;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data">レスポンス</param>
        /// <param name="accees">アクセスクラス</param>
        public ServerResult( AppData data, ServerAccess accees ) {
            this.accees = accees;

            // Init runs before the checks, so each early return keeps the defaults: isResponse
            // false, isOk false, status -1.
            Init();

            this.data = data;

            AppDataDump.DumpData( data, "ServerResult", "Develop" );
            // A null reply, or one without common or common.status, is only logged and is then
            // treated like no response.
            if ( data == null ) {
                AppDebug.LogError( "api result is null", "Async" );
                return;
            }
            if ( data.ContainsKey( "common" ) == false ) {
                AppDebug.LogError( "api result don't have common parameter!", "Async" );
                return;
            }
            this.common = data[ "common" ];
            if ( this.common.ContainsKey( "status" ) == false ) {
                AppDebug.LogError( "api result don't have common.status parameter!", "Async" );
                return;
            }
            // The applying flag is applied whenever it is present as an int, before success is
            // decided.
            if ( this.common.IsInt( "applying_flg" ) ) {
                MST_CONFIG.SetApplying( (int)this.common[ "applying_flg" ] == 1 );
            }

            isResponse = true;
            status     = (int)data[ "common" ][ "status" ];
            if ( common.ContainsKey( "error_type" ) ) {
                // error_type 0 means reboot; any other value leaves isReboot false.
                isReboot = (int)this.common[ "error_type" ] == 0;  // 0 || 1
            }
            if ( common.ContainsKey( "retry_flg" ) ) {
                // retry_flg 1 means retry; any other present value turns off the default of true.
                isRetry  = (int)this.common[ "retry_flg" ] == 1;   // 0 || 1
            }
            if ( common.ContainsKey( "message" ) ) {
                message  = (string)this.common[ "message" ];
            }
            if( common.ContainsKey("code") ) {
                string str = (string)this.common["code"];
                if (string.IsNullOrEmpty(str) == false) {
                    // code arrives as a string; a non-numeric value makes int.Parse throw, which
                    // CheckData catches as a system error.
                    code     = int.Parse(str);
                }
            }

            // Example: status 210 gives isOk false even though isResponse is true.
            isOk       = status.Equals(200);
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        /// <value>data as AppData</value>
        public AppData data { get; private set; }
        /// <summary>
        /// commonパラメータ
        /// </summary>
        /// <value>data["common"] as AppData</value>
        public AppData common { get; private set; }

        /// <summary>
        /// 処理が正常だったか
        /// </summary>
        /// <value>if status == 200 is true</value>
        public bool isOk { get; private set; }
        /// <summary>
        /// レスポンスが帰ってきたかどうか
        /// </summary>
        /// <value>if data is not null is true</value>
        public bool isResponse { get; private set; }
        /// <summary>
        /// リトライの設定（この項目はインスタンス時に変更する事があるので、他のvalueは参照渡しではなく、値渡しでいい）
        /// </summary>
        /// <value>リトライの設定（暫定）</value>
        public bool isRetry { get; set; }
        /// <summary>
        /// アプリを終了するかどうか
        /// </summary>
        /// <value>reboot flg</value>
        public bool isReboot { get; set; }

        /// <summary>
        /// スプラッシュからしか実行できないような場合はこちらを有効にする
        /// </summary>
        public bool isForceReboot { get; set; }

        /// <summary>
        /// 処理結果メッセージ
        /// </summary>
        /// <value>エラー時のメッセージ</value>
        public string message { get; private set; }
        /// <summary>
        /// レスポンスステータス
        /// </summary>
        /// <value>処理結果のステータス</value>
        public int status { get; private set; }
        /// <summary>
        /// エラーコード
        /// </summary>
        public int code { get; private set; }

        /// <summary>
        /// お知らせ情報取得
        /// </summary>
        public void ApplyNotice() {
            AppData notice = null;
            // A notice in the response takes precedence; otherwise the debug notice for this API
            // is used.
            if ( this.common.ContainsKey( "notice" ) ) {
                notice = this.common[ "notice" ];
			} else {
                notice = DebugApi.GetDebugNotice( accees.fileName );
			}

            AppDataDump.DumpData( notice, "notice" );
            if ( notice != null ) {
                AppMgrs.notice.AddServerNotice( notice );
            }
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void Init() {
            this.isOk           = false;
            this.isResponse     = false;
            // Retry is allowed by default, and -1 marks status and code as not received.
            this.isRetry        = true;
            this.isReboot       = false;
            this.message        = string.Empty;
            isForceReboot       = false;
            this.status         = -1;
            this.code           = -1;
        }
    }


    /// <summary>
    /// 通信成功時処理
    /// </summary>
    protected override void OnSuccess() {
        // Version info from the common block is stored before the database update starts.
        AppMgrs.file.SetVersion(resultData["common"]);

        // The rest runs in the callback after the database update; an error reported there is
        // rethrown as AppException.
        AppMgrs.file.UpdateDatabase( error => {
            if (error != null) {
                throw new AppException(error);
            }
            UpdateData();
            Action showNoticeCompleteAction = () => {
                try {
                    // The stack is cleared only after the reply has been applied, just before the
                    // caller's callback, so tables and badges already reported are not sent again.
                    AppMgrs.stack.Reset();
                    accessSuccess( this, resultData );
                } catch( AppException e ){
                    AppDebug.LogError(e.Message, "Develop");
                    AppDebug.LogError(e.StackTrace, "Develop");
                }catch( System.Exception e ) {
                    if( giveupCallback != null ) {
                        giveupCallback( this );
                        throw new AppException(DEFINE_APP.ERROR.FE21110,e);
                    } else {
                        throw new AppException(DEFINE_APP.ERROR.FE21111,e);
                    }
                }
            };

            // Server notices are queued before deciding whether to show them; when display is off
            // they are stopped and the completion runs at once.
            serverResult.ApplyNotice();
            if ( isShowNotice ) {
                ShowNotice( showNoticeCompleteAction );
            }else{
                AppMgrs.notice.StopNotice();
                showNoticeCompleteAction();
            }
        }, loaderType, needResourceNames);
    }
    /// <summary>
    /// 通信エラー時処理（通信に失敗している場合や、それ以外の原因）
    /// </summary>
    protected override void OnErrorCommon() {
        // Without a parsed response, such as after a network failure or a reply missing common or
        // status, the base error handling applies.
        if( !this.serverResult.isResponse ) {
            base.OnErrorCommon();
            return;
        }

        // The version (211) and maintenance (210) statuses end handling here with their own
        // screens.
        if( CheckErrorVertion() ) {
            return;
        }

        if( CheckErrorMaintenance() ) {
            return;
        }

        serverResult.isForceReboot = CheckErrorReboot();
        this.ShowNotice(() =>
        {
            // The error message is built before branching so that each handler below can use it.
            _errMsg = GetErrorMessage(this);
            // A forced reboot skips the caller's statusError unless isErrorThrough is set; retry
            // is switched off so that only cancel is offered.
            if (this.serverResult.isForceReboot && !this.isErrorThrough)
            {
                serverResult.isRetry = false;
                ErrorModalTypeCancel(this, null);
            }
            else if ( statusError != null ) {
                // The caller's statusError gets the parsed reply; without one, the default dialogs
                // follow.
                statusError( this, resultData );
            }
            else {
                DoneStatusErrorDefault();
            }
        });
    }
    /// <summary>
    /// デフォルトのステータスエラー処理
    /// <para>StatusErrorを実装したがOnErrorCommon内で処理が終了する場合は、この関数を呼び出すと共通のエラー処理に切り替えられる</para>
    /// </summary>
    public void DoneStatusErrorDefault() {
        // isRetry comes from retry_flg and defaults to true when the key is absent.
        if ( this.serverResult.isRetry ) {
            ErrorModalTypeRetryCancel(this);
        } else {
            ErrorModalTypeCancel( this, null );
        }
    }
    /// <summary>
    /// バージョンエラーのチェック
    /// </summary>
    /// <returns>バージョンエラーの場合はtrue</returns>
    private bool CheckErrorVertion() {
        if( !this.serverResult.status.Equals( 211 ) ) {
            return false;
        }

        AppMgrs.audio.PlayVoice( "v_sys_02_panel_version" );

        // Only the android entry of common.url is read.
        string url = (string)this.serverResult.common[ "url" ][ "android" ];

        ModalDisplayOption modalDispOption = new ModalDisplayOption( "Prefabs/Modal/Common/OneBtnModal", true );
        modalDispOption.option[ "buttonType" ] = DEFINE_APP.MODAL.BUTTON_TYPE.ONE;
        modalDispOption.option[ "message" ] = this.serverResult.message;
        // The single button hides the modal, opens the URL, then replays the voice and shows the
        // same modal again, so the dialog keeps returning.
        modalDispOption.action[ BTN_TYPE.CANCEL ] = new ModalBtnOption( "閉じる", DEFINE_APP.SE_ID.CANCEL, ( _modalDispOpt ) => {
            Application.OpenURL( url );

            AppMgrs.audio.PlayVoice( "v_sys_02_panel_version" );
            AppMgrs.scene.ShowModal(_modalDispOpt);
        }, isAutoHide : true);

        AppMgrs.scene.ShowModal( modalDispOption );
        return true;
    }
    /// <summary>
    /// メンテナンスエラーのチェック
    /// </summary>
    /// <returns>メンテナンスエラーの場合はtrue</returns>
    private bool CheckErrorMaintenance() {
        if( !this.serverResult.status.Equals( 210 ) ) {
            return false;
        }

        // 立ち絵特別メンテ対応
        int charaId = -1;
        int actorId = -1;
        int actorPoseId = -1;
        // Character, actor and pose IDs come from common.chara_info when present; each one that is
        // absent stays -1.
        if (   this.serverResult.data.ContainsKey("common")
            && this.serverResult.data["common"].ContainsKey("chara_info"))
        {
            if (this.serverResult.data["common"]["chara_info"].ContainsKey( "chara_id" ))
            {
                charaId = (int)this.serverResult.data["common"]["chara_info"]["chara_id"];
            }

            if (this.serverResult.data["common"]["chara_info"].ContainsKey("chara_actor_id"))
            {
                actorId = (int)this.serverResult.data["common"]["chara_info"]["chara_actor_id"];
            }

            if (this.serverResult.data["common"]["chara_info"].ContainsKey("chara_actor_pose_id"))
            {
                actorPoseId = (int)this.serverResult.data["common"]["chara_info"]["chara_actor_pose_id"];
            }
        }

        MainSceneDisplayOption sceneOpt = new MainSceneDisplayOption( new MaintenancePageDisplayOption( this.serverResult.message, charaId, actorId, actorPoseId ) );
        // Loads the maintenance page scene with the server message and these IDs.
        AppMgrs.app.LoadLevel( sceneOpt, false );
        return true;
    }
    /// <summary>
    /// 再起動の需要があるかのチェック
    /// </summary>
    private bool CheckErrorReboot() {
        // Example: status 404 falls to default and returns true; only 500, and 230 or 240 for a
        // LoginAccess, return false.
        switch (this.serverResult.status)
        {
            case 500:
                return false;

            case 230:
            case 240:
                //ログイン処理(LoginAccess)はリブートしたらいけないので
                if ( this is LoginAccess ) {
                    return false;
                }
                return true;

            case 400:
                return true;

            case 220:
            default:
                return true;
        }
    }
    /// <summary>
    /// アクセス中止処理
    /// </summary>
    protected override void OnCancel() {
        // Order matters: a forced reboot overrides giveupCallback, and without a callback both
        // isReboot branches end in GiveupReboot.
        if( serverResult.isForceReboot ) {
            GiveupReboot( this );
            return;
        }
        // Giveup時の処理はサービスが決めるのでそれを使用する（再送処理等判定のため）
        if( giveupCallback != null ) {
            giveupCallback( this );
            return;
        }

        // finallyでCancel時の処理が記述されていなくても、リブートにする
        if ( serverResult.isReboot ) {
            GiveupReboot( this );
        } else {
            // アクセス時にリトライ・リブートの設定が存在していないので
            // リトライ・リブートどちらに転んでもいいように、リブート時に処理にする
            GiveupReboot( this );
        }
    }

    /// <summary>
    /// サーバーアクセス時の共通お知らせ表示処理
    /// </summary>
    /// <param name="callback">全てのお知らせ表示後に呼ばれるコールバック</param>
    /// <param name="tagList">表示対象とするお知らせタグのリスト</param>
    /// <param name="tagIsShowList">タグリストによるお知らせ表示のパターンを切り替える</param>
    public void ShowNotice( Action callback, List<string> tagList = null, bool tagIsShowList = false ) {
        AppMgrs.notice.ShowNotice( callback, tagList );
    }
    /// <summary>
    /// お知らせ仕様したい時用
    /// <para>Accessを使わないで表示する場合とかに使う</para>
    /// </summary>
    public static void ShowNotice( AppData notice, Action callback, List<string> tagList = null, bool tagIsShowList = false ) {
        // Notices are shown through a new ModalHandler only when notice is an array; otherwise the
        // callback, if any, runs at once.
        if ( tagList == null ) {
            tagList = new List<string>();
        }
        if( notice != null && notice.isArray ) {
            if ( tagList == null ) {
                tagList = new List<string>();
            }
            ModalHandler modalHandler = new ModalHandler( callback, true );
            modalHandler.AddServerNotice( notice, tagList, tagIsShowList );
            modalHandler.NextModal();
        }
        else {
            if( callback != null ) {
                callback();
            }
        }
    }
    /// <summary>
    /// 中身を更新する
    /// </summary>
    void UpdateData() {
        // common is null when the reply had no usable common block, and nothing is applied then.
        var common = serverResult.common;

        if (common == null)
        {
            return;
        }

        // Each block is applied only when its key is present; user data is saved according to
        // isApplyUserParams.
        if (common.ContainsKey("badge"))
        {
            // 非表示にするバッジをセット
            AppMgrs.badge.SetServerBadge(common["badge"]);
        }
        if ( common.ContainsKey( "user_data" ) ) {
            // ユーザーデータ保存
            Cache.user.UpdateUserData( common[ "user_data" ] , isApplyUserParams);
        }
        if ( common.ContainsKey( "user_table_data" ) ) {
            // ユーザーテーブルデータ保存
            Cache.user.UpdateUserTableData( common[ "user_table_data" ] );
        }
        if ( common.ContainsKey( "server_date_time" ) ) {
            // サーバー時間設定
            AppDateTime.ResetAppDateTime( (DateTime)common[ "server_date_time" ] );
        }
        // Example: step 1010 before the request and 1020 after, still in the tutorial, reports the
        // step to analytics; a step at or below 1000 before the request is never reported here.
        if (beforeTutorialStep > 1000 && 
            Cache.user.param.isTutorial && 
            beforeTutorialStep != Cache.user.param.tutorialStep) {
            AppAnalysis.UpdateTutorialStep();
        }
    }


    public static string GetErrorMessage( ServerAccess access ) {
        string errorMsg = "通信エラーが発生しました。";
        // Example: message "X" with code 3 gives "X\n（エラーコード：3）", code -1 gives just "X", and an
        // empty message gives the generic text.
        if ( string.IsNullOrEmpty( access.serverResult.message ) ) {
            return errorMsg;

        }
        if( access.serverResult.code.Equals(-1) == true ) {
            return access.serverResult.message;
        }
        return string.Format( "{0}\n（エラーコード：{1}）", access.serverResult.message, access.serverResult.code );
    }

    /// <summary>
    /// Maps current user table names to the names that SetUserTableData sends along with them.
    /// </summary>
    Dictionary<string, string> debugOldTableName = new Dictionary<string, string>{
        {"user_story_main_episode", "user_episode"}, 
        {"user_story_chara_episode", "user_chara_episode"}, 
        {"user_story_event_episode", "user_event_episode"}, 
    };

    /// <summary>
    /// The tutorial step captured in MakeRequestParamsData and compared in UpdateData.
    /// </summary>
    private int beforeTutorialStep;

    /// <summary>
    /// デバッグ用ログ
    /// </summary>
    /// <param name="appData"></param>
    /// <param name="tag"></param>
    static void LogDump(AppData appData, string tag = null) {
        // Recursion stops past depth 5; each level indents four spaces, and only key names are
        // logged, not leaf values.
        int depth = appData.Depth;
        if (depth > 5) {
			return;
        }
        System.Collections.Generic.List<object> keys = appData.keys;
        if (keys == null) {
			return;
        }
        foreach (object _key in keys) {
            string t = string.Empty;
            int cnt = 0;
            while (cnt < depth) {
                t = t + "    ";
                cnt++;
            }
            t = t + _key.ToString();
            if (appData[_key] is AppData) {
                LogDump(appData[_key], t);
            } else {
                AppDebug.Log(t, "Develop");
            }
        }
    }

	static Action<Access> pv;
}



/// <summary>
/// アプリのレスポンスデータを取得する
/// デバッグモード時はモックに切り替える
/// </summary>
public class DebugApi
{

    /// <summary>
    /// APIレスポンスデータを全て作成して返却する
    /// </summary>
    /// <param name="apiName">apiファイル名</param>
    public static AppData GetDebugApiResultAll( string apiName )
    {
        // Returning null makes CheckData parse the real response; GetDebugNotice also returns
        // null, so ApplyNotice then adds no notice.
        AppData sampleJsonData = null;
        return sampleJsonData;
    }



    public static AppData GetDebugNotice(string apiName) {
        return null;
    }


}
