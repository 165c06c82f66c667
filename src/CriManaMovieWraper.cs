/*
 * Wraps a CriMana movie player so that a stalled stream shows a loader instead of a black frame.
 * Init sets the file or playlist, hides the movie by scaling it to zero, shows the loader and
 * calls Prepare. PlayMovie then starts a coroutine that waits for Ready, reveals and starts the
 * movie, and checks the frame number every frame to switch the loader on or off. UpdateStreaming
 * is the one place that changes isStreaming, the loader's visibility and the optional callback.
 * StopMovie, which OnDestroy also runs, ends that checking and stops playback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 動画再生するラッパークラス
/// 問題点：再生ストリームが読めない時に黒い画像が表示されるので
///         それを避けるために、ストリームを判別して前回の最終フレームにとどめて、ロード画面を出す
///         
/// </summary>
public class CriManaMovieWraper : ContentsBehaviour
{
	#region SerializeFields

	[SerializeField]
	private Transform objMovie;

	[SerializeField]
	private Transform objLoader;

	[SerializeField]
	private CriManaMovieController criMovie;

	[SerializeField]
	public string sortingLayerName;
	[SerializeField]
	public int sortingOrder;

	#endregion

	#region Private Fields

	/// <summary>
	/// Tracks whether the loader is shown; it starts false so the UpdateStreaming(true) call in
	/// Init counts as a change.
	/// </summary>
	private bool isStreaming = false;

	#endregion

	// ストリームの状態を取る処理をSet
	private Action<bool> actUpdateStreaming;

	// 再生対象のムービークラス
	public CriManaMovieController criMovieCtrl
	{
		get
		{
			return criMovie;
		}
	}

	// 現在のフレームNo属性
	public int frameNo
	{
		get
		{
			// Returns -1 while there is no player or no current frame info, for example before
			// playback starts.
			if (criMovie.player != null
				//かつCurrent情報のフレーム情報がNullでなかったら
				&& criMovie.player.frameInfo != null)
			{
				return criMovie.player.frameInfo.frameNo;
			}

			return -1;
		}
	}

	// 総フレーム属性
	public uint totalFrames
	{
		get
		{
			// Returns 0 until the player has movie info.
			if (criMovie.player != null
				//かつムービー情報がNullでなかったら
				&& criMovie.player.movieInfo != null)
			{
				return criMovie.player.movieInfo.totalFrames;
			}

			return 0;
		}
	}

	private CriFsBinder binder;

	void Update()
	{
		// Re-applies the sorting layer and order every frame, and only when a layer name is set;
		// with an empty name the renderer keeps its own settings.
		Renderer rend = criMovie.GetComponent<Renderer>();
		if (rend != null && !string.IsNullOrEmpty(sortingLayerName))
		{
			rend.sortingLayerName = sortingLayerName;
			rend.sortingOrder = sortingOrder;
		}
	}

	#region Public Method

	/// <summary>
	/// 動画を再生する前に必須な初期化処理（引数：再生する動画配列（リストになってるけどCri的にはなってない, ストリーミングして再生する動画かどうか）
	/// </summary>
	/// <param name="movieNames"></param>
	public void Init(string[] movieNames, bool isMoviePlayStreaming, Action<bool> actUpdateStreaming = null)
	{
		this.actUpdateStreaming = actUpdateStreaming;
		// Showing the loader here covers the time until the first frame appears; the callback
		// fires only if the state actually changes.
		this.UpdateStreaming(true);

		// オブジェクトを非表示
		this.objMovie.localScale = Vector3.zero;

		// The first name replaces the player's file list with SetMode.New and each later name is
		// appended, so the names play back to back as one sequence; streaming names resolve to the
		// resource server and the others to the local temp folder.
		string movieFilePath = null;

		//全てのムービー動画ファイルに対して
		for (int i = 0; i < movieNames.Length; i++)
		{
			//ムービーの文字列を一時的に変数へ渡す
			string movieName = movieNames[i];

			if (isMoviePlayStreaming)
			{
				//パスを結合
				movieFilePath = DEFINE_APP.ACCESS.serverPathSetting.resourcePahBase + DEFINE_APP.FILE.GetFilePath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, movieName, true);
			}
			else
			{
				//パスを結合
				movieFilePath = DEFINE_APP.FILE.GetTempPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, movieName);
			}

			//ファイルを設定
			criMovie.player.SetFile(binder, movieFilePath, i == 0 ? CriMana.Player.SetMode.New : CriMana.Player.SetMode.Append);
		}

		//再生準備開始（原因はわからないけどParepareするとシーン間を移動した時に黒い画面でムービーを流し続ける不具合がなくなる）
		this.criMovie.player.Prepare();
		Renderer rend = criMovie.GetComponent<Renderer>();
		if (rend != null && !string.IsNullOrEmpty(sortingLayerName))
		{
			rend.sortingLayerName = sortingLayerName;
			rend.sortingOrder = sortingOrder;
		}
	}

	/// <summary>
	/// Single-file form of Init; SetMode.New replaces any file list set earlier.
	/// </summary>
	public void Init(string movieName, bool isMoviePlayStreaming, Action<bool> actUpdateStreaming = null)
	{
		this.actUpdateStreaming = actUpdateStreaming;
		this.UpdateStreaming(true);

		// オブジェクトを非表示
		this.objMovie.localScale = Vector3.zero;

		string movieFilePath = null;

		if (isMoviePlayStreaming)
		{
			//パスを結合
			movieFilePath = DEFINE_APP.ACCESS.serverPathSetting.resourcePahBase + DEFINE_APP.FILE.GetFilePath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, movieName, true);
		}
		else
		{
			//パスを結合
			movieFilePath = DEFINE_APP.FILE.GetTempPath(DEFINE_APP.FILE.RESOURCE_TYPE.CRI_USM, movieName);
		}

		//ファイルを設定
		criMovie.player.SetFile(binder, movieFilePath, CriMana.Player.SetMode.New);

		//再生準備開始（原因はわからないけどParepareするとシーン間を移動した時に黒い画面でムービーを流し続ける不具合がなくなる）
		this.criMovie.player.Prepare();

		Renderer rend = criMovie.GetComponent<Renderer>();
		if (rend != null && !string.IsNullOrEmpty(sortingLayerName))
		{
			rend.sortingLayerName = sortingLayerName;
			rend.sortingOrder = sortingOrder;
		}
	}

	/// <summary>
	/// 動画を再生（ビルド情報読み込まれて再生したいときに再生する）
	/// </summary>
	/// <param name="actIsReady"></param>
	public void PlayMovie(Action actIsReady = null)
	{
		// Returns at once; playback begins inside the coroutine when the player is ready, and
		// actIsReady runs right after Start.
		this.StartCoroutine(PlayingMovie(actIsReady));
	}

	#endregion

	/// <summary>
	/// ストリーミング状態を更新する
	/// </summary>
	private void UpdateStreaming(bool isStreaming)
	{
		// Repeated calls with the same state do nothing, so the loader and the callback change
		// only on transitions.
		if (this.isStreaming == isStreaming)
		{
			return;
		}

		this.isStreaming = isStreaming;
		UtilComponent.SetActive(this.objLoader, isStreaming);
		if(this.actUpdateStreaming != null)
		{
			this.actUpdateStreaming(this.isStreaming);
		}
	}

	/// <summary>
	/// 再生中に実行するコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayingMovie(Action actIsReady)
	{
		//きちんと動画再生する準備ができるまでループ
		while (this.criMovie.player.status != CriMana.Player.Status.Ready)
		{
			// Checks once per frame with no timeout, so a player that never reaches Ready keeps
			// the movie hidden.
			yield return null;
		}

		// オブジェクトを表示
		this.objMovie.localScale = Vector3.one;

		// 動画を再生
		criMovie.player.Start();

		if (actIsReady != null)
		{
			actIsReady();
		}

		// currentFrameNo starts at -1, the value frameNo reports before any frame exists, so reads
		// taken before playback has a frame also count as repeats.
		int currentFrameNo = -1;
		int sameFrameCount = 0;

		/// 動画再生中はストリーミング判定を繰り返します
		while (true)
		{
			// もし一つ前のフレームと同じ状態が
			// 10回を超えて続いていたらストリーミング中と判定する処理
			bool isSameFrameNo = this.frameNo == currentFrameNo;
			if (isSameFrameNo)
			{
				sameFrameCount++;
			}
			else
			{
				sameFrameCount = 0;
			}

			// Example: if frameNo stays at 42, each later check finds it equal and raises
			// sameFrameCount; on the 11th repeat the count reaches 11, passes 10 and the loader
			// appears. Any new frame number resets the count to 0 and hides the loader.
			bool isStreaming = isSameFrameNo && sameFrameCount > 10;

			this.UpdateStreaming(isStreaming);

			// 現在のフレームを端子しておく
			currentFrameNo = this.frameNo;

			// The loop never ends by itself; only StopAllCoroutines in StopMovie ends it.
			yield return null;
		}
	}

	// 再生を止めるメソッド
	public void StopMovie()
	{
		// The coroutines stop first, so the checking loop cannot show the loader again after it is
		// hidden below.
		StopAllCoroutines();

		this.UpdateStreaming(false);

		//Nullチェックとステータスが再生中の時、
		if (this.criMovie != null
			&& criMovie.player != null
			&& criMovie.player.status == CriMana.Player.Status.Playing)
		{
			//再生を停止する
			criMovie.player.Stop();
		}
	}

	/// <summary>
	/// Destroying the object stops playback and hides the loader before the base cleanup runs.
	/// </summary>
	public override void OnDestroy()
	{
		this.StopMovie();
		base.OnDestroy();
	}
}
