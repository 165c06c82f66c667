/*
 * Links the app to Twitter through the Fabric plugin and posts tweets. A singleton, created on
 * first use and kept across scene loads, holds one pending login callback and one pending post
 * callback. A login that opens a new session does not report success at once: LoginComplete sends
 * the session token and secret to a reward API, and the callback gets true only when that call
 * succeeds, while LoginFailure passes false. Posting needs an existing session; without one it
 * starts a login and drops the post.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric.Twitter;
using UnityEngine;

public class FabricTwitterLoginManager : MonoBehaviour
{
	#region クラス

	private static FabricTwitterLoginManager _instance;
	public static FabricTwitterLoginManager instance
	{
		get
		{
			// The first access creates a GameObject that carries this component and keeps it
			// across scene loads; later accesses reuse it.
			if (_instance == null)
			{
				GameObject obj = new GameObject("twitterObj");
				_instance = obj.AddComponent<FabricTwitterLoginManager>();
				DontDestroyOnLoad(obj);
			}

			return _instance;
		}
	}
	#endregion

	#region プロパティ

	// ログインコールバック
	private Action<bool> callback;

	// 投稿コールバック
	private Action<string> postCallback;

	public string token = "YOUR_TWITTER_ACCESS_TOKEN";
	public string tokenSecret = "YOUR_TWITTER_ACCESS_TOKEN_SECRET";
	public string userId = "YOUR_TWITTER_USER_ID";
	public string screenName = "sample_user";
	#endregion

	#region メソッド

	// セッションのトークンが存在するのかを確認するメソッド
	public bool CheckLogin()
	{
		// True only when a session exists with a non-empty token and secret.
		return Twitter.Session != null
			//トークンが空でなく
			&& Twitter.Session.authToken != null
			//Null文字でない
			&& !string.IsNullOrEmpty(Twitter.Session.authToken.token)
			//トークンシークレットがNullでなかったら
			&& !string.IsNullOrEmpty(Twitter.Session.authToken.secret);
	}

	// ログインする処理
	public void LogIn(Action<bool> callback = null)
	{
		// The callback is stored; when a session already exists it runs at once, otherwise it
		// runs after a login attempt finishes.
		this.callback = callback;

		// アカウントにログインしていなければ
		TwitterSession twSession = Twitter.Session;
		if (twSession == null)
		{
			/// ログインする
			Twitter.LogIn(this.LoginComplete, this.LoginFailure);

		}
		else if (this.callback != null)
		{
			Action<bool> cb = this.callback;
			this.callback = null;
			// The field is cleared before the call, so a LogIn made from inside the callback keeps
			// its own new callback.
			cb(true);
		}
	}

	// システムからログアウトするメソッド
	public void LogoutFromTwitter(Action<bool> callback = null)
	{
		// The callback runs only after the user closes the one-button modal, and it always
		// receives true.
		Twitter.LogOut();
		/// モーダル出力
		AppMgrs.modal.ShowOneBtnModal("Twitter連携","ログアウトしました。", () =>
		{
			if (callback != null)
			{
				callback(true);
			}
			return;
		}, ModalDisplayOption.MODAL_TYPE.NORMAL);
	}

	// ログイン処理に成功した処理
	public void LoginComplete(TwitterSession session)
	{
		// The session argument is not used; the reward request reads the token from
		// Twitter.Session.
		ApiAccessRewardTwitter();
	}

	/// <summary>
	/// Twitter報酬を獲得するAPIアクセス
	/// </summary>
	private void ApiAccessRewardTwitter()
	{
		string url = "portal/manage/recieve_twitter_reward";

		IDictionary<object, object> param = new Dictionary<object, object>();

		// トークンリストを追加
		param.Add("token", Twitter.Session.authToken.token);
		param.Add("secret", Twitter.Session.authToken.secret);

		// Only a success handler is passed, so the stored login callback runs only when this
		// request succeeds.
		ApiAccess apiAccess = new ApiAccess(url, param, ApiAccessSuccess);

		AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// APIアクセスが成功した時の処理
	/// </summary>
	/// <param name="access"></param>
	/// <param name="data"></param>
	private void ApiAccessSuccess(ServerAccess access, AppData data)
	{
		if (callback != null)
		{
			callback(true);
		}
		// Clearing the field after the call means a stored callback fires no more than once.
		callback = null;
	}

	// ログイン処理に失敗した時の処理
	public void LoginFailure(ApiError error)
	{
		//NGの場合のコールバックを実行
		if (callback != null)
		{
			callback(false);
		}
		callback = null;
	}

	#region ツイッター投稿処理

	private TwitterPlugin.AccessTokenResponse twitterSession
	{
		get
		{
			// Builds a new token response from the current session on each read, or returns null
			// when there is no session.
			if (Twitter.Session == null)
			{
				return null;
			}

			TwitterPlugin.AccessTokenResponse response = new TwitterPlugin.AccessTokenResponse
			{
				Token = Twitter.Session.authToken.token,
				TokenSecret = Twitter.Session.authToken.secret,
				UserId = Twitter.Session.id.ToString(),
				ScreenName = Twitter.Session.userName
			};
			return response;
		}
	}

	private static readonly string CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	private static readonly string CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

	private void PostCallBack(bool result, string message)
	{
		if (!result)
		{
			/// モーダル出力
			AppMgrs.modal.ShowOneBtnModal("投稿失敗","Twitter連携がされているか確認してください", null,  ModalDisplayOption.MODAL_TYPE.NORMAL);
		}
		else
		{
			// On failure a modal is shown and postCallback is not called; on success the returned
			// message goes to the most recently stored postCallback.
			postCallback(message);
		}
	}

	public void PostTweet(Action<string> callback ,string tweet)
	{
		// With no session, LogIn is called without a callback, which also clears any pending login
		// callback; the tweet is neither sent nor reported.
		if (twitterSession == null)
		{
			LogIn();
			return;
		}

		// Only one post callback is held, so a second post started before the first returns
		// replaces it for both results.
		this.postCallback = callback;

		StartCoroutine(TwitterPlugin.API.PostTweet(tweet, CONSUMER_KEY, CONSUMER_SECRET, this.twitterSession, this.PostCallBack));
	}

	public void PostTweetWithImage(Action<string> callback,byte[] media ,string tweet)
	{
		if (twitterSession == null)
		{
			LogIn();
			return;
		}

		this.postCallback = callback;

		// Same flow as PostTweet, with the image bytes added to the request.
		StartCoroutine(TwitterPlugin.API.PostTweetWithImage(tweet, CONSUMER_KEY, CONSUMER_SECRET, this.twitterSession, this.PostCallBack, media));
	}
	#endregion

	#endregion
}
