/*
 * Downloads one resource file and hands its verified bytes to a callback. SetPath picks the server
 * path, the temporary local path, the file name under the resource type's folder and the code
 * type. GetWWWUrl then uses the CDN URL built from the hashed file name, or falls back to the base
 * URL. CheckData accepts the bytes only when the file manager's checksum for the file name
 * matches, and OnSuccess passes this object and the result bytes to the success callback.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.IO;

/// <summary>
/// リソースファイルアクセスクラス
/// </summary>
public class ResourceAccess : Access {
    /// <summary>
    /// アクセス成功後のコールバック
    /// </summary>
	protected Action<ResourceAccess, byte[]> resourceAccessSuccess = null;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="resourceType"></param>
    /// <param name="fileName"></param>
    /// <param name="accessSuccess"></param>
    /// <param name="giveupCallback"></param>
    /// <param name="isDeleteCash"></param>
    /// <param name="isFullName"></param>
	public ResourceAccess( DEFINE_APP.FILE.RESOURCE_TYPE resourceType, string fileName, Action<ResourceAccess, byte[]> accessSuccess, Action<Access> giveupCallback = null, bool isDeleteCash = false, bool isFullName = false ) : base( giveupCallback ) {
        // With isFullName the given name is used as is; otherwise it is joined under the resource
        // type's directory.
        SetPath( resourceType, fileName, isFullName );
        this.resourceAccessSuccess = accessSuccess;
        this.isDeleteCash = isDeleteCash;
    }
    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
	protected ResourceAccess() {}


    /// <summary>
    /// リソースタイプ
    /// </summary>
    /// <value>リソースタイプ</value>
	public DEFINE_APP.FILE.RESOURCE_TYPE resourceType { get; private set; }
    /// <summary>
    /// サーバーURL
    /// </summary>
    /// <value>サーバー URL</value>
    protected override string serverUrl {
        get {
            // The file name is hashed before it is appended to the server path.
            return serverPath + AppMgrs.file.HashFilename( fileName, false );
        }
    }
    /// <summary>
    /// パス等の初期化
    /// </summary>
    /// <returns></returns>
    protected override void BaseSetting() {
        base.BaseSetting();
        timeOut = DEFINE_APP.ACCESS.TIME_OUT_RESOURCE;
        // Resource downloads use their own timeout and turn caching on.
        isCash = true;
    }
    /// <summary>
    /// ダウンロード用のパスを作成
    /// </summary>
    protected void SetPath( DEFINE_APP.FILE.RESOURCE_TYPE resourceType, string fileName, bool isFullName = false ) {
        this.resourceType = resourceType;
        // resourceType is assigned before this object is passed to GetServerPath.
        serverPath        = DEFINE_APP.ACCESS.GetServerPath( this );
        localPath         = DEFINE_APP.FILE.TEMP_PATH;
        if (isFullName) {
            this.fileName = fileName;
        } else {
            this.fileName     = Path.Combine( DEFINE_APP.FILE.RESOURCE_DIRS[ resourceType ], fileName );
        }
        codeType          = DEFINE_APP.FILE.GetResourceCodeType( resourceType );

        switch ( resourceType ) {
        case DEFINE_APP.FILE.RESOURCE_TYPE.IMAGE:
        case DEFINE_APP.FILE.RESOURCE_TYPE.MUSIC_JSON:
            // Only images and music JSON are also flagged for memory caching; other types leave
            // isMemoryCash unchanged.
            isMemoryCash = true;
            break;
        }
    }
    /// <summary>
    /// URLを取得する
    /// </summary>
    protected override string GetWWWUrl() {
        // CDNにアクセス
        if ( DEFINE_APP.ACCESS.serverPathSetting.isCDNServer ) {
            return serverUrl;
        }
        // 端末キャッシュにアクセス
        return base.GetWWWUrl();
    }

    /// <summary>
    /// データチェック
    /// </summary>
    /// <param name="www">WWW</param>
	protected override bool CheckData( WWW www ) {
        return CheckData( www.bytes );
    }
    protected override bool CheckData( byte[] bytes, string text = null ) {
        // The text argument is ignored; only the checksum over the bytes decides.
        return AppMgrs.file.CheckSum( fileName, bytes );
    }
	/// <summary>
	/// アクセス成功時
	/// </summary>
    protected override void OnSuccess() {
        // アクセス成功時のコールバック
        if ( resourceAccessSuccess != null ) {
            // A null callback is skipped, and the result bytes are then not handed anywhere.
            resourceAccessSuccess( this, result );
        }
    }
}
