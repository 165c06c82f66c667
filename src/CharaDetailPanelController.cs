/*
 * Detail panel for one character. Each instantiation re-reads the character from the cache by id,
 * loads the character panel only once, and sets up the trust gauge, the badges and the max-rank
 * markers. Every navigation button first checks isProcess and then opens a sub-panel, most of them
 * passing userCharaData and charaPanel.info. The present modal reports back through
 * UpdateUserCharaData, which blocks input with the process counter while the gauge animates and
 * releases it in the animation's completion callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaDetailPanelController : PanelController
{
	[SerializeField]
    private ButtonComponent btnProfileModal;

	[SerializeField]
	private ButtonComponent btnPresentSelectModal;

	/// <summary>
	/// These objects are shown only while the character is at the maximum trust rank.
	/// </summary>
	[SerializeField]
	private GameObject[] objCharaTrustMax;
	
    [SerializeField]
    private ButtonComponent btnTrustDetailModal;
	
    [SerializeField]
    private ButtonComponent btnVoicePanel;

    [SerializeField]
    private ButtonComponent btnMotionPanel;

    [SerializeField]
    private ButtonComponent btnCostumePanel;

    [SerializeField]
    private ButtonComponent btnEpisodePanel;

    [SerializeField]
    private ButtonComponent btnCharaGalleryPanel;

    [SerializeField]
    private SpriteAtlasUV spriteAtlasUVTrustRank;

    [SerializeField]
    private CharaTrustGaugeComponent gauge;

	private UserCharaData userCharaData;

	/// <summary>
	/// Created in ViewActionInstantiate. ViewActionWillAppear and the navigation handlers read it.
	/// </summary>
	private CharaPanelComponent charaPanel;

	[SerializeField]
	private GameObject objVoiceNewBadge;

	[SerializeField]
	private GameObject objCostumeNewBadge;

	[SerializeField]
	private ParticleSystem heartParticle;
	
    public override void Awake()
    {
        // Every button is optional, and unassigned ones are left unwired.
        if(this.btnVoicePanel != null)
		{
	        this.btnVoicePanel.BtnInit(this.OnVoicePanelButton, ButtonComponent.Trigger.OnClick);
        }
        
        if (this.btnTrustDetailModal != null)
        {
	        this.btnTrustDetailModal.BtnInit(this.OnTrustDetailPanelButton, ButtonComponent.Trigger.OnClick);
        }

        if (this.btnProfileModal != null)
        {
	        this.btnProfileModal.BtnInit(this.OnProfilePanelButton, ButtonComponent.Trigger.OnClick);
        }

		if( this.btnPresentSelectModal != null )
		{
			this.btnPresentSelectModal.BtnInit(this.OnPresentSelectModalButton, ButtonComponent.Trigger.OnClick);
		}

        if (btnMotionPanel != null)
        {
			this.btnMotionPanel.BtnInit(this.OnMotionPanelButton, ButtonComponent.Trigger.OnClick);
        }

		if (btnEpisodePanel != null)
		{
			this.btnEpisodePanel.BtnInit(this.OnEpisodePanelButton, ButtonComponent.Trigger.OnClick);
		}

		if (btnCostumePanel != null)
		{
			this.btnCostumePanel.BtnInit(this.OnCostumePanelButton, ButtonComponent.Trigger.OnClick);
		}

        if (btnCharaGalleryPanel != null)
        {
			this.btnCharaGalleryPanel.BtnInit(this.OnCharaGalleryPanelButton, ButtonComponent.Trigger.OnClick);
        }
        base.Awake ();
    }
	
    protected override void ViewActionWillAppear()
    {
		// charaPanel is created only in ViewActionInstantiate, so this relies on that step having
		// run first. ShowIn plays only on the first appearance.
		if( ! displayed )
		{
			charaPanel.ShowIn();
		}

		//	アクセス解析送信
		AppAnalysis.ViewPanel (panelDispOpt);
		AppAnalysis.ViewPanelCharaDetail (userCharaData.charaId);

		base.ViewActionWillAppear ();
	}

	protected override void ViewActionWillDisappear()
    {
		base.ViewActionWillDisappear();
	}

	protected override void ViewActionInstantiate()
	{
        var option = this.GetOption<CharaDetailPanelDisplayOption>();
        // The character is looked up in the cache by the option's charaId instead of using the
        // option's object, so the panel shows the current cached data.
        userCharaData = Cache.user.chara[option.userCharaData.charaId];

		if( charaPanel == null )
		{
			charaPanel = PrefabBehaviour.Load<CharaPanelComponent>( "Prefabs/Parts/Common/CharaPanelComponent", transform );
            charaPanel.InitChara( userCharaData.charaId );
		}


        gauge.Init(userCharaData);
		
		// UpdateBadge runs again after a present, because that can change which voices and
		// costumes are new.
		this.UpdateBadge();
		
		UtilComponent.SetActive( objCharaTrustMax, userCharaData.isTrustMaxRank() );
		
        base.ViewActionInstantiate ();
    }

	private void UpdateBadge()
	{
		// isNew is reused for both badges. Each badge is skipped when its object is not assigned.
		bool isNew = false;
		if( this.objVoiceNewBadge != null){
        
			isNew = AppMgrs.badge.IsBadgeCharaVoice( userCharaData.charaId );
			UtilComponent.SetActive( this.objVoiceNewBadge , isNew );

		}
		if (this.objCostumeNewBadge != null)
		{
			isNew = AppMgrs.badge.IsBadgeCharaCostume( userCharaData.charaId );
			UtilComponent.SetActive(this.objCostumeNewBadge, isNew);

		}
	}

    private void SetTrust(bool isAnimation)
	{
    }

    private void StartTrustAnimation()
    {
    }

	private void SetPresent( int itemId )
	{
	}

	private void UpdateTrustAccess()
	{
	}

    private void ApiAccessSuccess( ServerAccess access, AppData success )
    {
    }

    private void OnProfilePanelButton()
    {
        if (isProcess)
        {
            return;
        }
		
        AppMgrs.scene.Next(new CharaProfilePanelDisplayOption( userCharaData , charaPanel.info ) );
    }
	
	private void OnPresentSelectModalButton()
	{
		if( this.isProcess )
		{
			return;
		}
		
		// At maximum trust the modal is never opened. A one-button notice is shown instead.
		if( userCharaData.isTrustMaxRank() )
		{
			AppMgrs.modal.ShowOneBtnModal( "キャラ詳細", "親密度が上限に達しています", null);
			return;
		}
		
        // UpdateUserCharaData is passed as the callback that runs after a present is given.
        var option = new CharaPresentSelectModalDisplayOption( "Prefabs/Modal/Card/CharaPresentSelectModal" , userCharaData  , UpdateUserCharaData );
		
		AppMgrs.scene.ShowModal(option);

	}

    /// <summary>
    /// 親密度ランクアップしていたらキャラ詳細でそのイベントを消化する
    /// </summary>
    /// <param name="availableVoice"></param>
    /// <param name="isTrustRankUp"></param>
    private void UpdateUserCharaData(Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice, bool isTrustRankUp)
    {
        // The character is re-read because the present changed its cached trust data.
        this.userCharaData = Cache.user.chara[userCharaData.charaId];

        // The counter goes up before the animation and down only in its completion callback, so
        // every navigation button is ignored until the gauge finishes.
        this.ProcessIncrement();

        this.gauge.PlayTrustRankPointAnimation(userCharaData, availableVoice, () =>
        {
            AppMgrs.notice.ShowNotice();
            this.ShowHeartParticle();
            this.ProcessDecrement();
            this.UpdateBadge();
        });
    }

	private void ShowHeartParticle()
	{
		this.heartParticle.Play();
	}

    private void OnTrustDetailPanelButton()
    {
        if (isProcess)
        {
            return;
        }

        AppMgrs.scene.Next( new CharaTrustDetailPanelDisplayOption( userCharaData , charaPanel.info ) );
    }

    private void OnVoicePanelButton()
    {
        if (isProcess)
        {
            return;
        }
		
        AppMgrs.scene.Next( new CharaVoicePanelDisplayOption( userCharaData , charaPanel.info) );
	}

    private void OnMotionPanelButton()
    {
        if (isProcess)
        {
            return;
        }
		
        AppMgrs.scene.Next( new CharaMotionPanelDisplayOption( userCharaData , charaPanel.info) );
    }

    private void OnCostumePanelButton()
    {
        if (isProcess)
        {
            return;
        }
		
        AppMgrs.scene.Next( new CharaCostumePanelDisplayOption( userCharaData , charaPanel.info ) );
    }


    private void OnEpisodePanelButton()
    {
        if (isProcess)
        {
            return;
        }
		
        // The episode list opens the TRUST episode type for this character.
        AppMgrs.scene.Next( new StoryCharaEpisodeListPanelDisplayOption( userCharaData.charaId , DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST , charaPanel.info) );
    }

    private void OnCharaGalleryPanelButton()
    {
        if (isProcess)
        {
            return;
        }

        AppMgrs.scene.Next(new CharaGalleryPanelDisplayOption( userCharaData ) );
    }
}
