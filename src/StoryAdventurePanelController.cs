/*
 * Runs a story episode panel from start to finish. ViewActionPrep shows the loader and calls the
 * episode start API. Its success handler builds the scene list, hands it to the viewer and queues
 * resources for download before marking the panel prepared. On appearing, the panel plays the
 * opening animation or goes straight to the viewer. When the viewer reports the end, the matching
 * result API is called and the app moves to the return page and panels, or to the next tutorial
 * page. status records these stages and guards the end handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP;

public class StoryAdventurePanelController : PanelController {

	public enum STATUS
	{
		PREP,		// 各種情報のロードを開始する
		OPENING,	// 起動アニメーション中
		PLAYING,	// 再生中（会話やエフェクトの実行）
		END_API,	// 終了APIを呼び出した
		END,		// 終了処理へ遷移した
	}
    
    public STATUS status { get; private set; }
    [SerializeField] private GameImageView storyImage;

	[SerializeField] private AdventureViewer viewer;
	[SerializeField] private StoryOpeningAnimation openingAnimation;

	private EPISODE.TYPE episodeType;
	private IMstStoryData storyData;
	private AdventurePanelDisplayOption displayOption;
    
    protected override void ViewActionPrep()
    {
        status = STATUS.PREP;
        AppMgrs.access.ShowLoader(panelDispOpt.baseLoaderType);

        this.displayOption = GetOption<AdventurePanelDisplayOption>();
        
        this.episodeType = this.displayOption.episodeType;
        this.storyData = this.displayOption.storyData;

		this.StartApi();
    }
    
	private void StartApi() {
		
		var parameters = new Dictionary<object, object>();
        string apiName = null;
        
        // In debug mode the test endpoint is called with no parameters, whatever the episode type.
        if (this.displayOption.isDebug)
        {
	        apiName = "debug/notice/episode_test";
        }
        else
        {
	        switch (episodeType) {
	        
	        case EPISODE.TYPE.MAIN:
		        apiName = "episode/start/index";
		        // Main episodes send the episode id under both keys.
		        parameters.Add("story_id", storyData.episodeId);
		        parameters.Add("main_episode_id", storyData.episodeId);
		        break;
	        
	        case EPISODE.TYPE.CHARACTER:
		        apiName = "episode/chara/start/index";
		        parameters.Add("chara_episode_id", storyData.episodeId);
		        break;
	        
	        case EPISODE.TYPE.EVENT:
		        apiName = "episode/event/start/index";
		        parameters.Add("event_episode_id", storyData.episodeId);
		        break;
	        }
        }

		var request = new ApiAccess(apiName, parameters, SuccessStartApi);
		AppMgrs.access.AccessSet(request, panelDispOpt.baseLoaderType);
	}

	private void SuccessStartApi(Access access, AppData resultData)
	{
		// epsode view data 作成
		List<MstEpisodeSceneData> sceneData = new List<MstEpisodeSceneData>();
		// Scenes are added in the order in which the story_scene collection enumerates them.
		foreach (KeyValuePair<object, object> update in resultData["action"]["story_scene"])
		{
			MstEpisodeSceneData data = new MstEpisodeSceneData(update.Value as AppData);
			sceneData.Add(data);
		}

		viewer.InitAdvInfoMgr (sceneData);

        // 演出中に利用するリソースの先行DownLoad
        this.ApplayResourceDownLoad();
        this.ViewPreped();
	}

    public void ApplayResourceDownLoad()
    {
        // story側
        if (!string.IsNullOrEmpty(this.storyData.chapterImageName))
        {
            this.preDownLoad.AddImage(this.storyData.chapterImageName);
        }

        // audioFileNames must not be null, since its Length is read directly.
        for (int i = 0; i < this.storyData.audioFileNames.Length; i++)
        {
            this.preDownLoad.AddAcb(this.storyData.audioFileNames[i], AppCriAtom.BIND_TYPE.TEMP);
        }

        // 演出シーン側

        for (int i = 0; i < this.viewer.advInfoMgr.sceneData.Count; i++)
        {
            var sceneData = this.viewer.advInfoMgr.sceneData[i];

            if (!string.IsNullOrEmpty(sceneData.voiceFileName))
            {
                this.preDownLoad.AddAcb(sceneData.voiceFileName, AppCriAtom.BIND_TYPE.TEMP);
            }

            if (!string.IsNullOrEmpty(sceneData.imageName))
            {
                this.preDownLoad.AddImage(sceneData.imageName);
            }

            // キャラに必要なAssetのDownLoad
            if (sceneData.charaActorId == 0) continue;

            // pose_idが存在しない場合は、固定で1のデータもってくる
            var poseId = sceneData.charaActorPoseId > 0 ? sceneData.charaActorPoseId : 1;
            AdvActorCharaDataView.AddResourceDownload(this.preDownLoad, sceneData.charaActorId, poseId);
        }
    }

	protected override void ViewActionInstantiate()
	{
		if (!string.IsNullOrEmpty(this.storyData.chapterImageName))
		{
			this.storyImage.LoadImageName(this.storyData.chapterImageName);
		}

		UtilComponent.SetActive(viewer, false);
		UtilComponent.SetActive(openingAnimation, false);

		// ここで、ADVのviewerを整形・更新する必要がある。
		viewer.Init (storyData.episodeId, ResultIndexApi, this.episodeType, this.displayOption);
		
		base.ViewActionInstantiate();
	}

    protected override void ViewActionWillAppear()
    {
	    // With the opening skipped, the BGM fades over 0.5 s and playback starts at once;
	    // otherwise it fades over 1 s and StartViewer runs when the animation calls back.
	    if (this.displayOption.isSkipOpeningAnim)
	    {
		    this.StartViewer();
		    AppMgrs.audio.sourceBgm.FadeOut(0.5f);
	    }
	    else
	    {
		    AppMgrs.audio.sourceBgm.FadeOut(1f);
		    UtilComponent.SetActive(openingAnimation, true);
		    this.status = STATUS.OPENING;
		    openingAnimation.StartAnimation(this.storyData, this.StartViewer);
	    }

        // The loader is hidden here in both branches, without waiting for the animation to finish.
        AppMgrs.access.HideLoader(panelDispOpt.baseLoaderType);
        ViewDidAppear();
    }

	private void StartViewer()
	{
		// PLAYING must be set before the viewer runs, or ResultIndexApi would ignore the end
		// callback.
		this.status = STATUS.PLAYING;
		UtilComponent.SetActive(viewer, true);
		viewer.ViewWillAppear();
	}

	private void ResultIndexApi()
	{
		// Only a playing viewer may end the episode; setting END_API right away makes any repeated
		// callback return here.
		if (this.status != STATUS.PLAYING) return;

		status = STATUS.END_API;
		switch (episodeType)
		{
		case EPISODE.TYPE.CHARACTER:
			this.CharaResultIndexApi(storyData.episodeId);
			break;
		
		case EPISODE.TYPE.EVENT:
			this.EventResultIndexApi(storyData.episodeId);
			break;
		
		case EPISODE.TYPE.MAIN:
		// Any type other than character or event goes to the main result API.
		default:
			this.MainResultIndexApi(storyData.episodeId);
			break;
		}
	}

	private void MainResultIndexApi(int storyId)
	{
		IDictionary<object, object> parameters = new Dictionary<object,object>()
		{
			{ "story_id", storyId },
			{ "main_episode_id", storyId }
		};
		
		var request = new ApiAccess("episode/result/index", parameters, ResultIndexApiSuccess);
        request.SetUserTableData("user_chara");
        request.SetUserTableData("user_story_main_episode");
        request.SetUserTableData("user_photo");


        AppMgrs.access.AccessSet(request);
	}
    
	private void CharaResultIndexApi(int storyId)
	{
		IDictionary<object, object> parameters = new Dictionary<object,object>()
		{
			{ "chara_episode_id", storyId }
		};
		
		var request = new ApiAccess("episode/chara/result/index", parameters, ResultIndexApiSuccess);
        request.SetUserTableData("user_chara");
        request.SetUserTableData("user_story_chara_episode");
        request.SetUserTableData("user_photo");
        AppMgrs.access.AccessSet(request);
	}
    
	private void EventResultIndexApi(int storyId)
	{
		IDictionary<object, object> parameters = new Dictionary<object,object>()
		{
			{ "event_episode_id", storyId }
		};
		
		var request = new ApiAccess("episode/event/result/index", parameters, ResultIndexApiSuccess);
        request.SetUserTableData("user_chara");
        request.SetUserTableData("user_story_event_episode");
        request.SetUserTableData("user_photo");
        AppMgrs.access.AccessSet(request);
	}
    
	private void ResultIndexApiSuccess(Access access, AppData resultData)
	{
		this.status = STATUS.END;
		AppMgrs.app.ChangeSceneAudioVolume(false);
		
		// During the tutorial, the tutorial manager picks the next page; otherwise the return page
		// and panels saved in the display option are opened.
		if (Cache.user.param.isTutorial)
		{
			AppMgrs.tutorial.NextPage();
		}
		else
		{
			AppMgrs.scene.NextMulti(this.displayOption.backPageOpt, this.displayOption.backPanelOpts, true);
		}
	}
}
