/*
 * Holds the shared state and helpers for one room screen: inspector references to canvases, grids,
 * managers and size settings, plus runtime flags that other room code reads and writes. Helper
 * objects such as the history, connecter, lottery, balloon pool and collider builder are created
 * on first property access and then reused for the life of the context. Methods convert points
 * between the room view offset and the static canvas, size the room to the screen, and open menus,
 * modals and scene transitions through AppMgrs.scene. Ownership is decided by comparing
 * ownerUserId with the cached user id, so ownerUserId must be set before story is assigned or
 * read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoomContext
{
    [Header("### Debug")]
    [SerializeField] ButtonComponent btnDebug = null;
    [SerializeField] ButtonComponent btnDebugVisit = null;

    [Header("### Other Component")]
    [SerializeField] RoomDebugLog _debugLog = null;
    [SerializeField] RoomContentDrawOrder _drawOrder = null;

    [SerializeField] Transform _canvasStatic = null;
    [SerializeField] Transform _canvasDynamic = null;
    [SerializeField] Transform _canvasRegular = null;

    [SerializeField] RoomSideMenu _sideMenu = null;
    [SerializeField] RoomContentChaser _contentChaser = null;
    [SerializeField] RoomCreateThumbnail _thumbnail = null;
    

    [SerializeField] Transform _temporary = null; // 一時的なオブジェクト置き場

    public class Pivot
    {
        /// <summary>
        /// Normalized pivots: center is the middle of a rect, and bottom is the middle of its lower
        /// edge.
        /// </summary>
        public Vector2 center = new Vector2(0.5f, 0.5f);
        public Vector2 bottom = new Vector2(0.5f, 0.0f);
    }
    Pivot _pivot = null;
    RoomFurnitureHistory _history = null;
    RoomConnecter _connecter = null;
    RoomLottery _lottery = null;
    RoomContentCreateCollider _createCollider = null;

    [Serializable]
    public class GridColor
    {
        public Color normal;
        public Color permit;
        public Color reject;
        public Color ride;
        public Color clip;

        /// <summary>
        /// Returns reject whenever the grid is not empty. On an empty grid, floor furniture gets
        /// ride if its cell.y is 1 or more and permit if it is at 0, and all other content gets
        /// permit. For example, a floor item with cell.y 2 over an empty grid gives ride.
        /// </summary>
        public Color GetProper(RoomContentBase content, bool isEmptyGrid = true)
        {
            Color color = this.reject;
            if (isEmptyGrid)
            {
                if (RoomUtility.IsFurnitureFloor(content))
                {
                    color = content.cell.y >= 1 ? this.ride : this.permit;
                }
                else
                {
                    color = this.permit;
                }
            }

            return color;
        }
    }

    public Transform roomScreenScaler;
    public Transform roomViewOffset;
    public RoomDisplayScale displayScale;
    public RoomGrid gridUnit;

    [NonSerialized] public int storageCount;
    [NonSerialized] public bool isLaunched;
    [NonSerialized] public bool isSmoothItemEntry;
    [NonSerialized] public bool isChangedRoomScale; // ルーム全体の拡大縮小したかどうか
    [NonSerialized] public bool isGesture; // ジェスチャーが発生したか
    [NonSerialized] public bool isMultipleSelect; // 複数選択したか
    [NonSerialized] public string ownerUserId;
    [NonSerialized] public Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> charaVoices;
    [NonSerialized] public ReceptionContext receptionContext; // 受付でルーム経由の場合、受付情報を保持
    [NonSerialized] public bool isTransitionToRoomDeckEdit; // 受付ルーム経由での編成画面遷移フラグ
    [NonSerialized] public bool isKeepCommonCustomerModal; // 共通依頼モーダルをルーム復元時に保存しておくかのフラグ
    [NonSerialized] public bool isKeepSpecialCustomerModal; // 特別依頼モーダルをルーム復元時に保存しておくかのフラグ

    [Header("### Room Size")] public RoomSize roomSizeMin;
    public RoomSize roomSizeMax;
    public RoomSize roomSize;

    [Header("### Grid")] public GridColor gridColor;

    [Header("### Avatar")] public AvatarActionRate avatarActionRate;

    [Header("### Manager")]
    public RoomGridFloorManager gridFloorManager;
    public RoomGridWallManager gridWallManager;
    public RoomFurnitureManager furnitureManager;
    public RoomAvatarManager avatarManager;
    public RoomPlaneManager planeManager;
    public RoomJobObjectManager jobObjectManager;
    public RoomIndicatorManager indicatorManager;
    public RoomBackground background;

    /// <summary>
    /// 10e-2f equals 0.1, so the inspector slider runs from 0.1 to 1.
    /// </summary>
    [Range(10e-2f, 1f)] public float itemPlacementLimit = 0.9f;

    // Room全体の拡大率
    public float roomScale = 1f;

    public float longPressTime = 0.5f; // ロングタップの時間

    public RoomDebugLog debugLog
    {
        // Prepare runs only while the log reports that it is not prepared, and it receives this
        // context, so the first read does the setup.
        get
        {
            if (!_debugLog.isPrepared)
            {
                _debugLog.Prepare(this);
            }

            return _debugLog;
        }
    }

    public Pivot pivot
    {
        // Created on first access. This getter and the history, connecter and lottery getters
        // below follow the same pattern, so each context owns one instance of each helper.
        get
        {
            if (_pivot == null)
            {
                _pivot = new Pivot();
            }

            return _pivot;
        }
    }

    public RoomFurnitureHistory history
    {
        get
        {
            if (_history == null)
            {
                _history = new RoomFurnitureHistory();
            }

            return _history;
        }
    }

    public RoomConnecter connecter
    {
        get
        {
            if (_connecter == null)
            {
                _connecter = new RoomConnecter();
            }

            return _connecter;
        }
    }

    public RoomLottery lottery
    {
        get
        {
            if (_lottery == null)
            {
                _lottery = new RoomLottery();
            }

            return _lottery;
        }
    }

    public Transform temporary
    {
        get { return _temporary; }
    }

    public RoomContentDrawOrder drawOrder
    {
        get { return _drawOrder; }
    }

    public RoomSideMenu sideMenu
    {
        get { return _sideMenu; }
    }

    public Transform canvasStatic
    {
        get { return _canvasStatic; }
    }

    public Transform canvasDynamic
    {
        get { return _canvasDynamic; }
    }

    public Transform canvasRegular
    {
        get { return _canvasRegular; }
    }

    public RoomContentChaser contentChaser
    {
        get { return _contentChaser; }
    }

    public RoomCreateThumbnail thumbnail
    {
        get { return _thumbnail; }
    }

    /// <summary>
    /// 床のマス数を計算 / count = width x depth
    /// </summary>
    public int floorCount
    {
        // A room 4 wide and 3 deep has 12 floor cells.
        get { return roomSize.width * roomSize.depth; }
    }

    /// <summary>
    /// 壁ハメを格納できるマス数 / count = width + depth
    /// </summary>
    public int wallWidth
    {
        // For the same 4 by 3 room this gives 7.
        get { return roomSize.width + roomSize.depth; }
    }

    /// <summary>
    /// 床のサイズからセンターの値を導く
    /// </summary>
    public float floorSize
    {
        // The sum is divided as integers before it becomes a float, so odd sums round down: width
        // 5 and depth 6 give 5, not 5.5.
        get { return (roomSize.depth + roomSize.width) / 2; }
    }

    /// <summary>
    /// ローカルで開いた場合true、ルーム訪問先ならfalse
    /// </summary>
    public bool isOwner
    {
        // True only when the room being shown belongs to the logged-in user. A null or different
        // ownerUserId means a visited room.
        get { return ownerUserId == Cache.user.param.userId; }
    }

    MstRoomStoryData _story = null;
    public MstRoomStoryData story
    {
        // When the room is not the user's own, the getter returns null and the setter stores null.
        // Setting ownerUserId after story therefore does not bring back a value assigned earlier.
        get { return isOwner ? _story : null; }
        set { _story = isOwner ? value : null; }
    }

    Pool<RoomBalloonIndicator> _balloonIndicatorPool = null;
    public Pool<RoomBalloonIndicator> balloonIndicatorPool
    {
        // The pool is built on first access. Its create delegate makes balloon indicators through
        // indicatorManager, and its delete delegate hands them back to indicatorManager.Delete, so
        // indicatorManager must be assigned before the first read.
        get
        {
            if (_balloonIndicatorPool == null)
            {
                _balloonIndicatorPool = new Pool<RoomBalloonIndicator>(10);
                _balloonIndicatorPool.SetDelegateOfCreate((int index) =>
                {
                    return indicatorManager.Create<RoomBalloonIndicator>(DEFINE_APP.ROOM.INDICATOR.BALLOON);
                });

                _balloonIndicatorPool.SetDelegateOfDelete((poolInstance) =>
                {
                    indicatorManager.Delete(poolInstance);
                });
            }

            return _balloonIndicatorPool;
        }
    }

    public RoomContentCreateCollider createCollider
    {
        get
        {
            // On first use this makes a child transform under temporary, adds the collider builder
            // to it and prepares it. Later reads return the same component.
            if (_createCollider == null)
            {
                var container = UtilComponent.MakeTransform("RoomFurnitureCreateCollider", temporary);
                _createCollider = container.gameObject.AddComponent<RoomContentCreateCollider>();
                _createCollider.Prepare();
            }

            return _createCollider;
        }
    }

    public void SetupDebugMode()
    {
        // This only removes the debug buttons. Unlike DisabledDebugMode, it leaves the static flag
        // unchanged.
        DestroyDebugButton();
    }

    public void DisabledDebugMode()
    {
        // デバッグモードを無効にする
        RoomStaticData.isDisabledDebugMode = true;
        DestroyDebugButton();
    }

    /// <summary>
    /// デバッグボタンを破壊
    /// </summary>
    void DestroyDebugButton()
    {
        // Each field is cleared after its object is destroyed, so repeated calls are harmless.
        if (btnDebug != null)
        {
            UtilComponent.DestroyObj(btnDebug);
            btnDebug = null;
        }

        if (btnDebugVisit != null)
        {
            UtilComponent.DestroyObj(btnDebugVisit);
            btnDebugVisit = null;
        }
    }

    void ShowDebugPanel()
    {
    }

    public void SetDefaultRoomScale()
    {
        // With floorSize 5 and a grid image height of 100, currentSize is 600. roomScale then
        // becomes the minimum content height divided by 600, which makes the room fit the screen
        // vertically.
        float currentSize = (floorSize + 1) * gridUnit.imageSize.y;
        roomScale = DEFINE_APP.SCREEN.CONTENT_MIN.y / currentSize;
    }

    public Vector2 ApplyRoomOffset(Vector2 pos)
    {
        // Undoes the offset's translation and then its scale. Rotation is ignored. For example,
        // pos (300, 200) with offset position (100, 0) and scale 2 becomes (100, 100).
        pos.x -= roomViewOffset.localPosition.x;
        pos.y -= roomViewOffset.localPosition.y;
        pos.x /= roomViewOffset.localScale.x;
        pos.y /= roomViewOffset.localScale.y;
        return pos;
    }

    /// <summary>
    /// RoomViewOffset->Canvasへ変換
    /// </summary>
    public Vector2 MoveToCanvasFromRoomOffset(Vector3 pos)
    {
        // Goes from the offset's local space to world space and then into canvasStatic's local
        // space. Casting the world point to Vector2 resets its z to 0 before the inverse
        // transform.
        var worldPos = (Vector2)roomViewOffset.TransformPoint(pos);
        return (Vector2)canvasStatic.InverseTransformPoint(worldPos);
    }

    public Vector2 MoveToRoomOffsetFromCanvas(Vector2 uiPos)
    {
        // This is the reverse path of MoveToCanvasFromRoomOffset. The Vector2 input is treated as
        // z 0 in canvas space.
        var worldPos = canvasStatic.TransformPoint(uiPos);
        return (Vector2)roomViewOffset.InverseTransformPoint(worldPos);
    }

    public RoomContentMenu OpenContentMenu(List<RoomContentMenuItem> items, string menuTitle, bool isMarquee = true)
    {
        // A new menu is loaded under canvasStatic on every call. It must be shown before Open
        // fills in its items, and the caller gets it back to manage.
        var menu = PrefabBehaviour.Load<RoomContentMenu>("Prefabs/Parts/Room/RoomContentMenu", canvasStatic, true, null);
        menu.Show(null);
        menu.Open(items, menuTitle, isMarquee);
        return menu;
    }

    public void Visit(string userId)
    {
        AppMgrs.scene.Next(new RoomPageDisplayOption(userId));
    }

    public void OpenMyRoom(bool isExtendRoomSize = false)
    {
        AppMgrs.scene.Next(new RoomPageDisplayOption(isExtendRoomSize: isExtendRoomSize));
    }

    public void PlayRoomStory()
    {
        // story is null for visited rooms, so only the owner can start a room story.
        if (story != null)
        {
            int chara_episode_id = story.chara_episode_id;

            if (Cache.mst.storyCharaEpisode.ContainsKey(chara_episode_id))
            {
                // The saved room story is cleared before moving to the adventure scene. If the
                // episode id is missing from the master data, an error is logged and the scene
                // does not change.
                RoomStaticData.saveRoomStoryData = null;

                var mst = Cache.mst.storyCharaEpisode[chara_episode_id];
                AppMgrs.scene.Next(new AdventurePageDsiplayOption(),
                    new AdventurePanelDisplayOption(mst, DEFINE_APP.EPISODE.STATE.BAR));
            }
            else
            {
                AppDebug.LogError("[RoomContext] m_story_chara_episodeに存在しないキー chara_episode_id -> " + chara_episode_id,
                    "Develop");
            }
        }
    }


    public void UpdateUserRoomData()
    {
        // Reset to zero before counting, so each call recounts from the cached room items instead
        // of adding to the old total.
        storageCount = 0;

        foreach (var item in Cache.user.room.item.Values)
        {
            if (item.is_storaged)
                storageCount += 1;
        }
    }

    public void PopOkModal(string title, string message)
    {
        var option = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal");
        // The single button is registered as CANCEL with an empty callback, so pressing it only
        // closes the modal.
        option.action = new Dictionary<BTN_TYPE, ModalBtnOption>(){{
                BTN_TYPE.CANCEL,
                new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.DONE, (ModalDisplayOption o) => { })
            }
        };
        option.option["title"] = title;
        option.option["message"] = message;
        AppMgrs.scene.ShowModal(option);
    }

    public void PopFullStorageModal()
    {
        var displayOption = new RoomFullStorageModalDisplayOption("Prefabs/Modal/Room/Shop/RoomFullStorageModal", this);

        // The add-limit choice chains into the storage extension modal.
        displayOption.callbackAddStorageLimit = () => { PopExtendStorageModal(); };

        displayOption.callbackOrderStorage = () =>
        {
            // The current furniture selection is cleared before the side menu's storage view
            // opens.
            furnitureManager.Deselect();
            sideMenu.main.OpenStorage();
        };

        AppMgrs.scene.ShowModal(displayOption);
    }

    public void PopExtendStorageModal()
    {
        // Opens the shared consume-item modal for extending storage, with crystal as the item
        // type.
        var displayOption = new ConsumeItemCommonModalDisplayOption("Prefabs/Modal/Shop/ConsumeItemCommonModal",
            DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY, DEFINE_APP.ITEM_TYPE.CRYSTAL);

        AppMgrs.scene.ShowModal(displayOption);
    }
}
