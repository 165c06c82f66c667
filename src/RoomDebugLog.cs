/*
 * Keeps a debug text label updated with frame rate, the selected avatar, floor grid usage, item
 * and cache counts, and memory totals. Nothing happens until Prepare supplies the room context and
 * resets the counters. After that, Update calls UpdateStatus every frame, and UpdateStatus does
 * nothing while the label is missing or inactive. The frame counter advances every active frame.
 * The other texts are rebuilt, and the label rewritten, only each time the half-second timer
 * fills.
 */
using System.Collections.Generic;
using Profiling = UnityEngine.Profiling;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルームデバッグ表示管理
/// </summary>
public class RoomDebugLog : ContentsBehaviour
{
    /// <summary>
    /// ログ表示用のテキスト
    /// </summary>
    [SerializeField]
    private Text txtLog;

    /// <summary>
    /// ログの更新インターバル
    /// </summary>
    const float LOG_UPDATE_INTERVAL = 0.5f;

    /// <summary>
    /// 準備終了しているかどうか
    /// </summary>
    public bool isPrepared { get; private set; }

    /// <summary>
    /// ルームのコンテキスト
    /// </summary>
    private RoomContext context;

    /// <summary>
    /// FPS表示用のフレームカウント
    /// </summary>
    int frameCount;

    /// <summary>
    /// FPS表示用の前回時間
    /// </summary>
    float prevTime;

    /// <summary>
    /// ログの更新タイマー
    /// </summary>
    float logUpdateTimer;

    /// <summary>
    /// FPS表示する文字列
    /// </summary>
    string fpsText;

    /// <summary>
    /// アバター選択している文字列
    /// </summary>
    string avatarSelectText;

    /// <summary>
    /// 配置上限数を表示する文字列
    /// </summary>
    string placementLimitText;

    /// <summary>
    /// その他表示する文字列
    /// </summary>
    string otherText;

    /// <summary>
    /// 有効化時の表示初期化
    /// </summary>
	public override void OnEnable()
    {
        // Clears the label whenever the object is enabled, so old readings are not shown until the
        // next refresh.
        UtilComponent.SetLabel(this.txtLog, string.Empty);
    }

    /// <summary>
    /// 時間更新
    /// </summary>
    private void Update()
    {
        if (this.isPrepared)
        {
            this.UpdateStatus();
        }
    }

    /// <summary>
    /// 表示の準備
    /// </summary>
    /// <param name="context">ルームのコンテキスト</param>
    public void Prepare(RoomContext context)
    {
        this.isPrepared = true;
        this.context = context;
        this.frameCount = 0;
        this.prevTime = 0.0f;
        this.logUpdateTimer = 0.0f;
        this.fpsText = string.Empty;
        this.placementLimitText = string.Empty;
        this.avatarSelectText = string.Empty;
        this.otherText = string.Empty;
    }

    /// <summary>
    /// 状態の更新
    /// </summary>
    public void UpdateStatus()
    {
        if (this.txtLog != null && this.txtLog.IsActive())
        {
            this.UpdateFpsText();
            // The timer uses scaled deltaTime while FPS uses realtimeSinceStartup, so the time
            // scale changes how often the label refreshes but not the FPS measurement.
            this.logUpdateTimer += Time.deltaTime;
            if (this.logUpdateTimer >= LOG_UPDATE_INTERVAL)
            {
                // Resetting to zero drops any overshoot past the interval.
                this.logUpdateTimer = 0.0f;
                this.UpdateSelectAvatarText();
                this.UpdatePlacementLimitText();
                this.UpdateOtherText();
                string message = string.Empty;
                // The lines are joined in a fixed order: FPS, avatar, placement, then the
                // multi-line other text.
                message += this.fpsText + '\n';
                message += this.avatarSelectText + '\n';
                message += this.placementLimitText + '\n';
                message += this.otherText;
                UtilComponent.SetLabel(this.txtLog, message);
            }
        }
    }

    /// <summary>
    /// FPS更新
    /// </summary>
    private void UpdateFpsText()
    {
        ++this.frameCount;
        float time = Time.realtimeSinceStartup - this.prevTime;
        if (time >= LOG_UPDATE_INTERVAL)
        {
            // The rate is frames divided by the real seconds elapsed; for example, 30 frames over
            // 0.5 s gives "FPS : 60.00".
            string fps = string.Format("FPS : {0:f2}", (this.frameCount / time));
            this.fpsText = fps;
            this.frameCount = 0;
            this.prevTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 配置上限情報の更新
    /// </summary>
    private void UpdatePlacementLimitText()
    {
        RoomFurnitureBase editingFurniture = this.context.furnitureManager.selectItem;

        int editingFurnitureGridCount = 0;
        // Counts the still-empty floor cells under the selected floor furniture and adds them to
        // the manager's used count.
        if (RoomUtility.IsFurnitureFloor(editingFurniture))
        {
            List<RoomGridBase> grids = editingFurniture.GetGridsFromRect(false);
            for (int i = 0; i < grids.Count; ++i)
            {
                if ((grids[i] is RoomGridFloor) && grids[i].IsEmpty())
                {
                    ++editingFurnitureGridCount;
                }
            }
        }

        int useGridCount = this.context.gridFloorManager.useGridCount + editingFurnitureGridCount;
        int gridLimit = this.context.gridFloorManager.useGridLimit;
        // For example, 45 of 180 cells gives 25.00 %. Float division means a limit of 0 yields
        // Infinity or NaN rather than an exception.
        float useRate = (float)useGridCount / (float)gridLimit * 100;
        string text = "Item Placement : ";
        text += useGridCount + " / " + gridLimit;
        text += string.Format(" ({0:f2} %)", useRate);
        this.placementLimitText = text;
    }

    /// <summary>
    /// 選択中アバター情報の更新
    /// </summary>
    private void UpdateSelectAvatarText()
    {
        string text = "NULL";

        // Shows "NULL" when the selection cursor has no content.
        if (this.context.avatarManager.selectCursor.content != null)
        {
            text = this.context.avatarManager.selectCursor.content.contentName;
        }

        this.avatarSelectText = "Select Avatar : " + text;
    }

    /// <summary>
    /// その他情報の更新
    /// </summary>
    private void UpdateOtherText()
    {
        uint monoUsed = Profiling.Profiler.GetMonoUsedSize();
        uint monoHeap = Profiling.Profiler.GetMonoHeapSize();
        uint alloc = Profiling.Profiler.GetTotalAllocatedMemory();
        uint reserved = Profiling.Profiler.GetTotalReservedMemory();
        RoomResourcesCache cache = RoomResourcesCache.instance;
        this.otherText = string.Empty;
        this.otherText += "Item Placement Count : " + this.context.furnitureManager.itemList.Count + '\n';
        this.otherText += "Resources Cache Count : AssetBundle(" + cache.count + ") Assets(" + cache.assetsCount + ")\n";
        // Integer division converts bytes to whole kilobytes. The float percentage compares
        // allocated to reserved, so 512 MB of 1024 MB shows 50.0%.
        this.otherText += string.Format("total : {0}/{1} kb ({2:f1}%)", (alloc / 1024), (reserved / 1024), (100f * alloc / reserved));
    }
}
