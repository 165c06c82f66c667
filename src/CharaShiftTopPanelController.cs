/*
 * Shows the five shift slots of the player's main room. The slots are filled in order with the
 * characters whose avatars are in that room, and any remaining slots are left empty.
 * ViewActionPrep refreshes the character and costume tables on the first display.
 * ViewActionWillAppear then rebuilds all slots each time the panel appears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents the Chara shift panel.
/// </summary>
public class CharaShiftTopPanelController : PanelController
{
    #region Field

    /// <summary>Parent of the views</summary>
    [SerializeField] private Transform trParent = null;

    private int mainRoomId;
    #endregion //Field

    #region Override PanelController

    /// <summary>
    /// APIを扱う時はここを使う.
    /// </summary>
    protected override void ViewActionPrep()
    {
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }

        #region サーバー
        var postParams = new Dictionary<object, object>();
        var apiAccess = new ApiAccess("util/blank"
                                , postParams
                                , (serverAccess, appData) =>
                                    {
                                        base.ViewActionPrep();
                                    }
                                );

        apiAccess.SetUserTableData("user_chara");
        apiAccess.SetUserTableData("user_chara_costume");
        AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
        #endregion API
    }

    /// <summary>
    /// Called when view appears.
    /// </summary>
    protected override void ViewActionWillAppear()
    {
        // The previous slots are removed so that reappearing does not stack a second row.
        UtilComponent.DestroyChildren(trParent);

        mainRoomId = Cache.user.param.mainRoomId;
        var avatarDataList = Cache.user.room.GetMainRoomAvatarData() as List<AvatarData>;
        UserCharaData userCharaData = null;

        // Exactly five slots are created. For example, three avatars fill indices 0 to 2, and
        // slots 3 and 4 get null to show as empty.
        for (int i = 0; i < 5; i++)
        {
            // This is reset for each slot so that an empty slot never inherits the previous slot's
            // character.
            userCharaData = null;

            if (avatarDataList.Count > i)
            {
                userCharaData = avatarDataList[i].userCharaData;
            }

            CharaShiftComponent charaShiftComponent = PrefabBehaviour.Load<CharaShiftComponent>("Prefabs/Parts/Card/CharaShiftComponent", trParent);
            charaShiftComponent.Init(i, userCharaData);
            charaShiftComponent.Show();
        }

        // ViewDidAppear is called only after all five slots have been built.
        ViewDidAppear();
    }
    #endregion //Override PanelController

    /// <summary>
    /// Called on destroy.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
