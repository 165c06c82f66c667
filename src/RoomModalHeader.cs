/*
 * Header for room modals showing the title, gold, crystal, the share of floor grid in use and
 * storage use against capacity. Init stores the context, sets the title, fills the status and
 * wires the optional button; UpdateStatus can be called again when these values change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RoomモーダルのHeader.
/// </summary>
public class RoomModalHeader : PrefabBehaviour
{
    [SerializeField]
    private Text txtTitle;

    [SerializeField]
    private Text txtGold;

    [SerializeField]
    private Text txtCrystal;

    [SerializeField]
    private Text txtSetCount;

    [SerializeField]
    private Text txtStorageCount;

    [SerializeField]
    private ButtonComponent btn;

    /// <summary>
    /// Placement percentage formats; the max one wraps the number in a rich-text color tag.
    /// string.Format ignores the extra argument passed beyond the placeholder.
    /// </summary>
    private string FORMAT_PLACEMENT_COUNT = "{0}%";
    private string FORMAT_PLACEMENT_COUNT_MAX = "<color=#ff2842>{0}%</color>";
    private string FORMAT_STORAGE_COUNT = "{0} / {1}";

    private RoomContext context;

    public void Init(string title, RoomContext context, Action action)
    {
        this.context = context;
        UtilComponent.SetLabel(this.txtTitle, title);
        UpdateStatus();

        // The button is optional; headers without one skip the wiring.
        if (this.btn != null)
        {
            this.btn.BtnInit(
                action,
                ButtonComponent.Trigger.OnClick
            );
        }
    }

    /// <summary>
    /// 経済情報ステータス更新.
    /// </summary>
    public void UpdateStatus()
    {
        UtilComponent.SetLabel(
            this.txtGold,
            ITEM.GetDisplayCount(
                DEFINE_APP.ITEM_TYPE.GAME_COIN,
                Cache.user.param.money,
                DEFINE_APP.ITEM_DISPLAY_TYPE.QTY
            )
        );

        UtilComponent.SetLabel(
            this.txtCrystal,
            ITEM.GetDisplayCount(
                DEFINE_APP.ITEM_TYPE.CRYSTAL,
                Cache.user.param.crystal,
                DEFINE_APP.ITEM_DISPLAY_TYPE.QTY
            )
        );

        var textCnt = string.Empty;

        var nowCnt = this.context.gridFloorManager.useGridCount;
        var maxCnt = this.context.gridFloorManager.useGridLimit;

        // At or over the limit the text is pinned at 100 in the max format. A zero limit also
        // lands here when the count is not negative, so no division by zero happens. Below it, 37
        // of 120 cells gives 30.833…, shown as 30.8%.
        if (nowCnt >= maxCnt)
        {
            textCnt = string.Format(
                this.FORMAT_PLACEMENT_COUNT_MAX,
                100,
                this.context.gridFloorManager.useGridLimit // 配置上限はMAX100%
            );
        }
        else
        {
            textCnt = string.Format(
                this.FORMAT_PLACEMENT_COUNT,
                RoomUtility.ToRoundDown((float)nowCnt / (float)maxCnt * 100f, 1), // 設置割合小数点第2以下切り捨て
                this.context.gridFloorManager.useGridLimit // 配置上限はMAX100%
            );
        }

        UtilComponent.SetLabel(
            this.txtSetCount,
            textCnt
        );

        // Storage use from the context over the box count in the cached room status, for example
        // "12 / 50".
        textCnt = string.Format(
            this.FORMAT_STORAGE_COUNT,
            this.context.storageCount,
            Cache.user.room.status.boxCount
        );
        UtilComponent.SetLabel(
            this.txtStorageCount,
            textCnt
        );
    }
}
