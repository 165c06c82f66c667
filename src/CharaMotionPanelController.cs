/*
 * Shows a character's avatar next to its list of motion entries. Tapping an entry plays a one-shot
 * animation, after which the avatar returns to a looping neutral pose. ViewActionPrep refreshes
 * the character, costume and room-shift tables on the first display. ViewActionInstantiate locates
 * the character's avatar data and asks the preloader to load its costume, with CreateAvatar as the
 * callback. It then builds the motion list. PlayMotion and SetNeutral share currentAnim,
 * tappedAnim and playingUnlockInfoDataView, which keep one animation and one highlighted entry
 * active at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ・モーション画面
/// </summary>
public class CharaMotionPanelController : PanelController
{
    #region Field

    [SerializeField] private Transform trDataViewParent = null;
    [SerializeField] private Transform trParentAvatar = null;

    private AvatarModelRoot avatarModelRoot = null;
    private AvatarData userAvatarData = null;
    /// <summary>
    /// This holds the animation now playing and is compared in OnDataView to ignore repeat taps. It
    /// keeps the enum's default value until the first set.
    /// </summary>
    private DEFINE_APP.AVATAR.ANIMATION currentAnim;
    /// <summary>
    /// This is the entry whose playing indicator is on, and SetNeutral later finishes that same
    /// entry.
    /// </summary>
    private UnlockInfoDataView playingUnlockInfoDataView = null;
    private DEFINE_APP.AVATAR.ANIMATION tappedAnim;
    #endregion //Field

    #region Override PanelController
    protected override void ViewActionPrep()
    {
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }

        #region サーバー
        var postParams = new Dictionary<object, object>();
        var apiAccess = new ApiAccess("util/blank", postParams,
            ((serverAccess, appData) =>
            {
                base.ViewActionPrep();
            }));

        apiAccess.SetUserTableData("user_chara");
        apiAccess.SetUserTableData("user_chara_costume");
        apiAccess.SetUserTableData("user_room_shift");
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);

        #endregion
    }


    protected override void ViewActionInstantiate()
    {
        UserCharaData userCharaData = this.GetOption<CharaMotionPanelDisplayOption>().userCharaData;

        userAvatarData = null;
        // Searches every room for the first avatar of the selected character; the break only leaves
        // the inner loop, so a later room's match overwrites an earlier one. A character in no room
        // is shown in its own costume.
        foreach (var roomNo in Cache.user.room.avatar)
        {
            foreach (AvatarData avatarData in roomNo.Value)
            {
                if (avatarData.charaId == userCharaData.charaId)
                {
                    userAvatarData = avatarData;
                    break;
                }
            }
        }
        if (userAvatarData == null)
        {
            userAvatarData = new AvatarData(0, userCharaData);
        }

        // The avatar is built in CreateAvatar once the preloader has the costume ready. Until then
        // avatarModelRoot stays null.
        RoomResourcesPreload.instance.SetAvatar(userAvatarData.costumeId
            , CreateAvatar
            , true);

        var listUserCharaMotion = Cache.user.GetUserCharaMotionList(userCharaData.charaId);
        for (int i = 0; i < listUserCharaMotion.Count; i++)
        {
            UnlockInfoDataView unlockInfoDataView = PrefabBehaviour.Load<UnlockInfoDataView>("Prefabs/Parts/Common/UnlockInfoDataView", trDataViewParent);
            unlockInfoDataView.Init(listUserCharaMotion[i],
                                OnDataView, true);
            unlockInfoDataView.Show();
            // Each motion's badge is marked read as its entry is shown.
            AppMgrs.badge.ReadUserBadgeData(listUserCharaMotion[i]);
        }

        base.ViewActionInstantiate();
    }

    #region Private Function

    // アバター作成
    private void CreateAvatar()
    {
        avatarModelRoot = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", trParentAvatar);
        avatarModelRoot.Show();
        avatarModelRoot.Prepare(userAvatarData.costumeId);

        // The avatar starts in a looping neutral pose facing left-front, the same state SetNeutral
        // returns to.
        var avatarAnimationUnit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
        avatarAnimationUnit.isLoop = true;

        avatarModelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, avatarAnimationUnit);
        //レイヤー変更
        UtilComponent.SetLayer(avatarModelRoot.gameObject, DEFINE_APP.LAYERS.UI);
        //ソーティングレイヤー変更
        avatarModelRoot.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Main2D.ToString());
        avatarModelRoot.SetDrawOrder(1);
    }

    private void OnDataView(BaseDataView baseDataView)
    {
        // Every tap requests WALK no matter which entry was tapped. While WALK is playing, further
        // taps return early, so they neither restart it nor change the highlighted entry.
        tappedAnim = DEFINE_APP.AVATAR.ANIMATION.WALK;
        if (currentAnim == tappedAnim)
        {
            return;
        }

        playingUnlockInfoDataView = baseDataView as UnlockInfoDataView;
        PlayMotion();
    }

    //アニメーション再生
    private void PlayMotion()
    {
        var avatarAnimationUnit = new AvatarAnimationUnit(tappedAnim);
        // The animation does not loop, so onAnimationEnded fires and SetNeutral restores the idle
        // pose.
        avatarAnimationUnit.isLoop = false;
        avatarAnimationUnit.onAnimationEnded = SetNeutral;

        avatarModelRoot.SetAnimation(avatarAnimationUnit);

        playingUnlockInfoDataView.StartPlaying();

        // This is recorded so that OnDataView's guard blocks new taps until SetNeutral sets it
        // back to NEUTRAL.
        currentAnim = tappedAnim;
    }

    private void SetNeutral()
    {
        var avatarAnimationUnit = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
        avatarAnimationUnit.isLoop = true;
        avatarModelRoot.SetAnimation(avatarAnimationUnit);

        // Resetting to NEUTRAL lets the next tap through the guard in OnDataView.
        currentAnim = DEFINE_APP.AVATAR.ANIMATION.NEUTRAL;

        playingUnlockInfoDataView.FinishPlaying();
    }

    #endregion Private Function

    #endregion //Override PanelController
}
