/*
 * Plays the movies listed in its display option, reveals a skip button after an opening stretch,
 * and leaves when playback ends or skip is tapped. Prep queues each movie file for pre-download
 * and shows the loader. Outside the tutorial the appear step starts PlayMovie; in the tutorial the
 * play_movie action starts it together with a background first download. PlayMovie polls every
 * frame, reading isPushed and isBackgroundLoading, then waits for the page transition, cancels any
 * unfinished background download and hands off to MovieEnd.
 */
using UnityEngine;
using System.Collections;

public class MoviePlayTopPanelController : PanelController
{

	private MoviePlayTopPanelDisplayOption dispOpt;

	private bool isPushed;

	private const bool IS_MOVIE_PLAY_STREAMING = false;

	[SerializeField] private ButtonComponent btnEnd;

	[SerializeField] private CriManaMovieWraper criManaMovieWraper;
	[SerializeField] private GameObject objBackground;

	protected override void ViewActionPrep()
	{
		// Keeps the screen from dimming during playback; ViewDidDisappear restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		dispOpt = GetOption<MoviePlayTopPanelDisplayOption> ();

		// ムービーの事前ダウンロード リストに追加
		for (int i = 0; i < dispOpt.moviePath.Length; i++) 
		{
			preDownLoad.AddUsm (dispOpt.moviePath [i]);
		}

		btnEnd.BtnInit (new BtnOption(OnSkipMovie));
		// Stays hidden until PlayMovie has passed frame 110 with no background loading.
		UtilComponent.SetActive (btnEnd, false);

		AppMgrs.access.ShowLoader (dispOpt.baseLoaderType);

		base.ViewActionPrep ();
	}
	
	protected override void ViewActionWillAppear() 
	{
		if (!Cache.user.param.isTutorial) 
		{
			//再生処理　ここから
			StartCoroutine (PlayMovie ());
		}
		
		base.ViewActionWillAppear ();
	}

	//途中でムービー再生を決定する場合用
	public override void CallTutorialAction (MstFrontTutorialActionData tutorialAction)
	{
		switch (tutorialAction.command) 
		{
		case "play_movie":
			
			// Set before the download starts and cleared by its completion callback; while it is
			// true, PlayMovie keeps the skip button hidden and drops taps.
			isBackgroundLoading = true;
			resourceDownload = new ResourceDownLoad (
				(AccessKeeper _dl) => 
				{
					isBackgroundLoading = false;
				});
			resourceDownload.SetCallback (
				(Access _access) => 
				{});

			resourceDownload.AddFirstDownload ();

			AppMgrs.access.AccessKeeperSet (resourceDownload, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, false);
				
			StartCoroutine (PlayMovie ());
			
			break;
		}
		
		base.CallTutorialAction (tutorialAction);
	}

	//--------------------------------------------------------------------
	//	ムービー再生
	//--------------------------------------------------------------------
	private IEnumerator PlayMovie(){
		
		// ローダーを隠す
		AppMgrs.access.HideLoader(dispOpt.baseLoaderType);

		// 16:9に調整
		criManaMovieWraper.criMovieCtrl.transform.localScale = new Vector3 (AppMgrs.screen.manualSize.x, AppMgrs.screen.manualSize.x * 0.5625f);

		// UpdateStreaming is passed in, so the Normal loader is shown or hidden as the movie
		// reports streaming.
		criManaMovieWraper.Init (dispOpt.moviePath,false, UpdateStreaming);

		// ムービー再生
		bool isPreped = false;
		// The first loop waits on isPreped, which this callback sets once playback is ready; the
		// callback also hides the background.
		criManaMovieWraper.PlayMovie(()=>{
			UtilComponent.SetActive(objBackground, false);
			isPreped = true;
		});
		while (!isPreped) {
			yield return null;
		}
		
		while(true)
		{
			yield return null;

			if (!isPreped) 
			{
				continue;
			}

			// タップスキップは 2秒以降 ユーザーがうっかり抜けないように
			if (criManaMovieWraper.frameNo <= 110) 
			{
				// Taps before frame 111 are cleared so an early press cannot trigger a skip later.
				isPushed = false;
				continue;
			}

			// Because this check sits after the frame gate, the end of playback is only noticed
			// past frame 110.
			if (criManaMovieWraper.criMovieCtrl.player.status.Equals (CriMana.Player.Status.PlayEnd)) 
			{
				// ムービー終了 抜ける
				break;
			}

			if (isBackgroundLoading) 
			{
				isPushed = false;
				continue;
			}
			
			if (!btnEnd.gameObject.activeSelf) 
			{
				UtilComponent.SetActive(btnEnd, true);
			}

			// スキップボタン押下フラグを確認
			if (isPushed) 
			{
				break;
			}
		}
		
		// Waits for any page transition tween to finish before cancelling and moving on.
		while (AppMgrs.page.pageTransition.isTween) {
			yield return null;
		}
		
		CancelDownload();

		// 終了処理
		MovieEnd ();
	}
	
	//ストリーミングUpdate
	private void UpdateStreaming(bool isStreaming)
	{
		if (isStreaming) 
		{
			AppMgrs.access.ShowLoader (DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		} 
		else 
		{
			AppMgrs.access.HideLoader (DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		}
	}

	private bool isBackgroundLoading;

	private ResourceDownLoad resourceDownload;

	public override void ViewDidDisappear()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		criManaMovieWraper.StopMovie ();

		base.ViewDidDisappear ();
	}

	//--------------------------------------------------------------------
	// ムービー終了後処理
	//--------------------------------------------------------------------
	private void MovieEnd()
	{
		// Tutorial users continue to the next tutorial action; everyone else goes to the title
		// page.
		if (Cache.user.param.isTutorial) 
		{
			AppMgrs.tutorial.NextAction ();
		} 
		else 
		{
			// チュートリアル終了で呼ばれた場合は、タイトルへ飛ばす 
			AppMgrs.scene.Next
			(
				new TitlePageDisplayOption(), 
				new TitleTopPanelDisplayOption(), 
				true
			);
		}
	}
	
	//--------------------------------------------------------------------
	// バックグラウンドのキャンセルチェック
	//--------------------------------------------------------------------
	private void CancelDownload()
	{
		// resourceDownload stays null unless a play_movie tutorial action created it.
		if(resourceDownload != null)
		{
			if (resourceDownload.IsDoing ()) 
			{
				resourceDownload.Clear ();
			}
		}
	}

	//--------------------------------------------------------------------
	// スキップボタンをタップで、拒絶するかどうか
	//--------------------------------------------------------------------
	private void OnSkipMovie(){
		isPushed = true;
	}

}
