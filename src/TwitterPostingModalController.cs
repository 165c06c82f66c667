/*
 * A modal that shows a prepared tweet's image and body and posts it. The tweet is chosen by a
 * tweet_id in the modal options and read from master data; a missing or unknown id closes the
 * modal and logs the id. The image is queued for download during preparation, then loaded at
 * instantiation, and its bytes are kept for the post. After the post succeeds, the server is
 * notified through a mission API call. Only when that call returns are the caller's callback run
 * and the modal closed.
 */
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Application/Scene/Modal/TwitterPostingModalController")]
public class TwitterPostingModalController : ModalController
{
    [SerializeField]
    private RawImage imgTweet;
    [SerializeField]
    private Text txtBody;

    private MstTweetData mstTweetData;

    private byte[] imgByte;

    private TwitterPostingModalDisplayOption displayOption;

    protected override void ViewActionPrep()
    {
        // With no tweet_id, -1 is looked up, and unless master data holds that key the modal
        // closes.
        int branchId = -1;
        if ( modalDispOpt.option.ContainsKey( "tweet_id" ) )
        {
            branchId = ( int )modalDispOpt.option["tweet_id"];
        }

        if ( !Cache.mst.tweet.ContainsKey( branchId ) )
        {
            HideModal();
            Debug.LogError( branchId );
            return;
        }

        mstTweetData = Cache.mst.tweet[branchId];

        // The DONE button is replaced so that pressing it posts the tweet.
        modalDispOpt.action[BTN_TYPE.DONE] = new ModalBtnOption( "つぶやく", SE_ID.DONE, ( ModalDisplayOption _opt ) =>
        {
            Tweet();
        }, true );

        // 画像のダウンロード追加
        preDownLoad.AddImage( mstTweetData.imagePath );

        base.ViewActionPrep();
    }

    protected override void ViewActionInstantiate()
    {
        // 画像の読み込み
        ImageAccess access = new ImageAccess( mstTweetData.imagePath, LoadSuccess, LoadError, false );
        AppMgrs.access.AccessSet( access, DEFINE_APP.ACCESS.LOADER_TYPE.None );

        UtilComponent.SetLabel( txtBody, mstTweetData.body );

        // オプション取り出していろいろ処理
        displayOption = GetOption<TwitterPostingModalDisplayOption>();

        base.ViewActionInstantiate();
    }

    private void LoadSuccess( ImageAccess access, Texture2D texture )
    {
        UtilComponent.SetRawImage( imgTweet, texture, true );
        // The loaded image's raw bytes are kept for the post; until this runs, imgByte is null.
        imgByte = access.result;
    }

    private void LoadError( Access access )
    {
        LoadError();
    }

    private void LoadError()
    {
    }

    // つぶやき
    private void Tweet()
    {
        FabricTwitterLoginManager.instance.PostTweetWithImage( TweetSuccess, imgByte, mstTweetData.body );
    }

    // つぶやき完了
    private void TweetSuccess( string message )
    {
        // API通信してつぶやきましたとサーバーに送る
        Dictionary<object, object> notSendInfo = new Dictionary<object, object>()
        {
            { "tweet_id", mstTweetData.tweetId }
        };
        Access access = new ApiAccess( "mission/tweet/index", notSendInfo, ApiTweetSuccess );
        AppMgrs.access.AccessSet( access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
    }

    /// <summary>
    /// Runs only after the server accepts the tweet record; displayOption was set at instantiation.
    /// </summary>
    private void ApiTweetSuccess( ServerAccess access, AppData data )
    {
        // コールバック処理呼んであげる
        displayOption.callback();

        // モーダル閉じる
        HideModal();
    }
}
