/*
 * Costume preview for one character, which runs in four stages. Prep reads the character from the
 * display option, requests a refresh of three user tables from the server, and queues each
 * costume's avatar assets for predownload. Instantiate builds one list entry per owned costume,
 * marks each costume's badge as read, and makes the first entry the playing one. Will-appear loads
 * the playing costume's avatar and then builds the model. After that, tapping an entry either
 * switches the costume or plays a random motion, and each one-shot motion returns to a looping
 * neutral pose. The `displayed` checks skip this setup when the view is shown again.
 */
using UnityEngine;
using ToJ;
using System.Collections.Generic;

public class CharaCostumePanelController : PanelController {

    [SerializeField]
    private Transform trDataViewParent;

    [SerializeField]
    private Transform trParentAvatar;

    [SerializeField]
    private GameImageView imgViewName;

    [SerializeField]
    private ButtonComponent btnAvater;

	private AvatarModelRoot avatarModelRoot;
	private UserCharaData userCharaData;
    /// <summary>
    /// playingUnlockInfoDataView and playingCostumeData always change together and describe the
    /// same selected costume.
    /// </summary>
    private UnlockInfoDataView playingUnlockInfoDataView;
    private UserCharaCostumeData playingCostumeData;
    /// <summary>
    /// The motion played last. PlayMotion rerolls instead of repeating it.
    /// </summary>
    private DEFINE_APP.AVATAR.ANIMATION preAnim;

    /// <summary>
    /// The pool of one-shot motions that PlayMotion picks from.
    /// </summary>
    private DEFINE_APP.AVATAR.ANIMATION[] anims = DEFINE_APP.AVATAR.COSTUME_PLAY;

    [SerializeField]
    private Mask maskList;

    public override void Awake()
    {
        if (this.btnAvater != null)
        {
            this.btnAvater.BtnInit(this.PlayMotion, ButtonComponent.Trigger.OnClick);

        }
        base.Awake();
    }

	protected override void ViewActionPrep()
	{
        // The character is read from the option even when the view is already displayed.
        userCharaData = this.GetOption<CharaCostumePanelDisplayOption>().userCharaData;

        if (displayed)
        {
			base.ViewActionPrep();
            return;
        }

		// base.ViewActionPrep runs only in the callback after the server responds, so the panel
		// flow waits for the user_chara, user_chara_costume and user_room_shift tables to refresh.
		var access = new ApiAccess( "util/blank", new Dictionary<object, object>() , ( ServerAccess serverAccess, AppData appData ) =>
		{
			base.ViewActionPrep();
		} );

		access.SetUserTableData( "user_chara" );
        access.SetUserTableData("user_chara_costume");
		access.SetUserTableData("user_room_shift");
		AppMgrs.access.AccessSet( access ,DEFINE_APP.ACCESS.LOADER_TYPE.Normal);

		var avatarPresetPaths = new List<string> ();
		// Preload paths from every costume of this character are merged, and the Contains check
		// removes duplicates.
		foreach (KeyValuePair<int, UserCharaCostumeData> userCostume in Cache.user.charaCostume[userCharaData.charaId]) {

			var paths = RoomResourcesCache.instance.GetPreloadPathsOfAvatar (userCostume.Value.charaCostumeId);
            for (int i = 0; i < paths.Count; i++)
            {
                if (!avatarPresetPaths.Contains(paths[i]))
                {
                    avatarPresetPaths.Add(paths[i]);
                }
                
            }
        }
		panelDispOpt.preDownload.AddUnityAsset(avatarPresetPaths.ToArray());
	}

	protected override void ViewActionInstantiate()
	{
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        imgViewName.LoadImage( DEFINE_APP.FILE.IMAGE_TYPE.CHARA_NAME , userCharaData.charaId );
        
        var userCharaCostumeList = Cache.user.GetUserCharaCostumeList( userCharaData.charaId );
        // Entries follow the order of GetUserCharaCostumeList, and the first one becomes the
        // playing costume.
        for( int i = 0 ; i < userCharaCostumeList.Count ; i++ )
        {
            var unlock = PrefabBehaviour.Load<UnlockInfoCostumeDataView>( "Prefabs/Parts/Common/UnlockInfoCostumeDataView", trDataViewParent );
            unlock.InitCostume( userCharaCostumeList[i] , OnDataView);
            unlock.Show();

			// Each costume shown here is marked as read for badge purposes.
			AppMgrs.badge.ReadUserBadgeData(userCharaCostumeList[i]);

            if (i == 0)
            {
                playingUnlockInfoDataView = unlock;
                playingCostumeData = userCharaCostumeList[i];
                playingUnlockInfoDataView.StartPlaying();
            }
        }

        if (this.maskList != null)
        {
            this.maskList.SetMaterial(this.trDataViewParent);
        }
        base.ViewActionInstantiate();
    }

	protected override void ViewActionWillAppear()
	{
        if (displayed)
        {
            base.ViewActionWillAppear();
            return;
        }

        // Loads the avatar for the first costume. CreateAvatar runs as the completion callback.
        RoomResourcesPreload.instance.SetAvatar(this.playingCostumeData.charaCostumeId, CreateAvatar ,true);

		base.ViewActionWillAppear ();
	}

    private void CreateAvatar()
    {
        // The model is loaded once and reused across costume changes.
        if (avatarModelRoot == null)
        {
            avatarModelRoot = PrefabBehaviour.Load<AvatarModelRoot>( "Prefabs/Parts/Avatar/AvatarModelRoot", this.trParentAvatar );
        }
        avatarModelRoot.Show();

        avatarModelRoot.Prepare( playingCostumeData.charaCostumeId );

        UtilComponent.SetLayer(avatarModelRoot.gameObject, DEFINE_APP.LAYERS.UI);
        avatarModelRoot.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Main2D.ToString());
        avatarModelRoot.SetDrawOrder( 1 );

        // The avatar starts in the looping neutral pose, facing left-front.
        var neArm = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
        neArm.isLoop = true;
        avatarModelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, neArm);
    }


    #region DataView
    /// <summary>
    /// Tapping a different costume stops the old entry's playing state, switches the selection and
    /// loads the new avatar. Tapping the same costume again only plays a motion.
    /// </summary>
    private void OnDataView(BaseDataView baseDataView)
    {
        var data = baseDataView as UnlockInfoDataView;
        var userCostumeData = data.userUnlockInfo as UserCharaCostumeData;

        //  別のものをプレビューを押した
        if (playingCostumeData.charaCostumeId != userCostumeData.charaCostumeId)
        {
            playingUnlockInfoDataView.FinishPlaying();
            playingUnlockInfoDataView = data;
            playingCostumeData = userCostumeData;

            ChangeCostume(userCostumeData.charaCostumeId);
        }
        else
        {
            PlayMotion();
        }
    }

    private void ChangeCostume(int charaCostumeId)
    {
        // LoadEnd runs after the load and re-prepares the existing model with playingCostumeData,
        // which has already been switched.
        RoomResourcesPreload.instance.SetAvatar( charaCostumeId, LoadEnd , true );

    }

    private void LoadEnd()
    {
        avatarModelRoot.Prepare( playingCostumeData.charaCostumeId );

        PlayMotion();
    }
    #endregion

    /// <summary>
    /// PlayMotion is also the avatar button handler.
    /// </summary>
    private void PlayMotion()
    {
        // The int overload of Random.Range excludes its maximum, so the index is in 0..Length-1.
        var arrayLeng = Random.Range(0, anims.Length);

        // If the roll matches the previous motion, the method calls itself to roll again. For
        // example, with three motions and index 1 played last, rolling 1 again triggers a reroll.
        if (preAnim == anims[arrayLeng])
        {
            this.PlayMotion();
            return;
        }
        
        var animUnit = new AvatarAnimationUnit(anims[arrayLeng]);
        animUnit.isLoop = false;
        // When the one-shot motion ends, SetNeutral restores the looping neutral pose.
        animUnit.onAnimationEnded = this.SetNeutral;
        avatarModelRoot.SetAnimation(animUnit);
        playingUnlockInfoDataView.StartPlaying();
        preAnim = anims[arrayLeng];
    }


    /// <summary>
    /// アニメーション終了時ニュートラルモーションに戻す
    /// </summary>
    private void SetNeutral()
    {
        var neArm = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
        neArm.isLoop = true;
        avatarModelRoot.SetAnimation(neArm);
    }
}
