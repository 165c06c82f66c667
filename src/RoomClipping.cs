/*
 * While enabled, hides floor and wall furniture in front of a clip point, and that point is this
 * object's local position. Begin shows the grids, hides avatars and job objects, and activates
 * this object so that Update runs. Update recomputes the hidden set when the point moves, a grid
 * manager commits, or isUpdate is set. It first re-shows everything it hid, then uses cross
 * products against floor-grid edges to pick which rows and columns to hide. End re-shows all
 * hidden content and restores the managers, then one frame later re-shows grids for the selected
 * furniture and deactivates this object.
 */
using static DEFINE_APP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// クリッピング
/// </summary>
public class RoomClipping : ContentsBehaviour
{
    private RoomContext context = null;
    /// <summary>
    /// Contents this component has hidden. Each path that clears the list first reactivates every
    /// entry.
    /// </summary>
    private List<RoomContentBase> clippingContentList = null;

    /// <summary>
    /// クリッピングモードフラグ
    /// </summary>
    public bool isEnabled { get; private set; }


    /// <summary>
    /// 準備
    /// </summary>
    /// <param name="context">コンテキストデータ</param>
    public void Prepare(RoomContext context)
    {
        this.context = context;

        isEnabled = false;

        clippingContentList = new List<RoomContentBase>();

        // Kept inactive until Begin, so Update does not run.
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Clip point used in the last recompute. Begin zeroes it, so a point away from the origin
    /// triggers a recompute right away.
    /// </summary>
    private Vector2 beforeClipPoint;


    /// <summary>
    /// クリッピングを実行
    /// </summary>
    public void Begin()
    {
        isEnabled = true;
        beforeClipPoint = Vector2.zero;
        gameObject.SetActive(isEnabled);

        // Floor grid height is set to 0 while clipping; Execute highlights grids only at focus
        // height 0.
        context.gridFloorManager.SetHeight(0);
        context.gridFloorManager.SetActive(true);
        context.gridWallManager.SetActive(true);
        context.avatarManager.SetActive(false);
        context.jobObjectManager.SetDisplay(false);
    }


    /// <summary>
    /// クリッピングを終了
    /// </summary>
    public void End()
    {
        for (int i = 0; i < clippingContentList.Count; i++)
        {
            clippingContentList[i].entity.gameObject.SetActive(true);
        }
        clippingContentList.Clear();

        isEnabled = false;

        context.gridFloorManager.SetActive(false);
        context.gridWallManager.SetActive(false);
        context.avatarManager.SetActive(true);
        context.jobObjectManager.SetDisplay(true);
        StartCoroutine(Terminate());
    }


    private IEnumerator Terminate()
    {
        // After one frame, only the grid matching the selected furniture's kind is shown again.
        // The object's state follows isEnabled, so a Begin within that frame keeps it active.
        yield return null;

        RoomFurnitureBase selectItem = context.furnitureManager.selectItem;
        if (RoomUtility.IsFurnitureFloor(selectItem))
        {
            context.gridFloorManager.SetActive(true);
            selectItem.OnUpdateFloorGrid();
        }
        if (RoomUtility.IsFurnitureWall(selectItem))
        {
            context.gridWallManager.SetActive(true);
            selectItem.OnUpdateWallGrid();
        }
        gameObject.SetActive(isEnabled);
    }


    /// <summary>
    /// 強制リフレッシュ
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < clippingContentList.Count; i++)
        {
            clippingContentList[i].entity.gameObject.SetActive(true);
        }
        clippingContentList.Clear();

        // Forces a recompute on the next Update even if the point has not moved.
        isUpdate = true;
    }


    /// <summary>
    /// 強制更新
    /// </summary>
    public bool isUpdate { get; set; }


    private void Update()
    {
        if (isEnabled == false)
        {
            return;
        }

        Vector2 clipPoint = context.MoveToRoomOffsetFromCanvas(transform.localPosition);

        bool isChange = false;
        // The distance is truncated to an int, so it must reach 2: 1.9 becomes 1 and triggers
        // nothing, while 2.0 triggers.
        isChange |= (int)Vector2.Distance(clipPoint, beforeClipPoint) > 1;
        isChange |= context.gridFloorManager.isCommit == true;
        isChange |= context.gridWallManager.isCommit == true;

        if (isChange == false && isUpdate == false)
        {
            return;
        }

        // Consumed before recomputing, so a forced update runs once.
        isUpdate = false;
        beforeClipPoint = clipPoint;

        // Everything is re-shown before the new set is chosen, so contents that leave the clip
        // area reappear.
        for (int i = 0; i < clippingContentList.Count; i++)
        {
            clippingContentList[i].entity.gameObject.SetActive(true);
        }
        clippingContentList.Clear();

        RoomGridFloorManager gridFloorManager = context.gridFloorManager;
        int maxZ = context.roomSize.depth  - 1;
        int maxX = context.roomSize.width - 1;

        Vector2 f, t, a, b;

        bool isAllClipArea = false;

        // A positive cross product against either room edge through the grid tops, from (maxZ,0)
        // to (maxZ,maxX) or from (maxZ,maxX) to (0,maxX), clips every floor and wall content.
        f = gridFloorManager.GetGrid(maxZ, 0).GetTop();
        t = gridFloorManager.GetGrid(maxZ, maxX).GetTop();
        a = f - t;
        b = f - clipPoint;
        isAllClipArea |= (RoomUtility.Vector2Cross(a, b) > 0);

        f = gridFloorManager.GetGrid(maxZ, maxX).GetTop();
        t = gridFloorManager.GetGrid(0, maxX).GetTop();
        a = f - t;
        b = f - clipPoint;
        isAllClipArea |= (RoomUtility.Vector2Cross(a, b) > 0);

        if (isAllClipArea == true)
        {
            GetClippingGridAll();
        }
        else
        {
            int z, x;
            // Scans rows from z 0 and stops at the first row whose bottom-edge line, from column
            // maxX to column 0, gives a positive cross. zIndex is that row, or depth when no row
            // matches; the column scan below works the same way for xIndex.
            for (z = 0; z < context.roomSize.depth; z++)
            {
                f = gridFloorManager.GetGrid(z, maxX).GetBottom();
                t = gridFloorManager.GetGrid(z, 0).GetBottom();
                a = f - t;
                b = f - clipPoint;
                if (RoomUtility.Vector2Cross(a, b) > 0)
                {
                    break;
                }
            }
            int zIndex = z;

            for (x = 0; x < context.roomSize.width; x++)
            {
                f = gridFloorManager.GetGrid(0, x).GetBottom();
                t = gridFloorManager.GetGrid(maxZ, x).GetBottom();
                a = f - t;
                b = f - clipPoint;
                if (RoomUtility.Vector2Cross(a, b) > 0)
                {
                    break;
                }
            }
            int xIndex = x;

            SearchClippingGrid(zIndex, xIndex);
        }

        Execute();
    }


    /// <summary>
    /// Collects linked contents from every floor cell and every wall cell.
    /// </summary>
    private void GetClippingGridAll()
    {
        RoomSize roomSize = context.roomSize;
        for (int z = 0; z < roomSize.depth; z++)
        {
            for (int x = 0; x < roomSize.width; x++)
            {
                RoomGridBase grid = context.gridFloorManager.GetGrid(z, x);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }
        for (int x = 0; x < context.wallWidth; x++)
        {
            for (int y = 0; y < roomSize.height; y++)
            {
                RoomGridBase grid = context.gridWallManager.GetGrid(x, y);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }
    }


    /// <summary>
    /// Clips floor columns below xClipCount in every row, rows below zClipCount in the remaining
    /// columns, wall columns below xClipCount, and the last zClipCount wall columns. Example:
    /// wallWidth 16 and zClipCount 3 give wall columns 13 to 15.
    /// </summary>
    private void SearchClippingGrid(int zClipCount, int xClipCount)
    {
        RoomSize roomSize = context.roomSize;
        for (int x = 0; x < xClipCount; x++)
        {
            for (int z = 0; z < roomSize.depth; z++)
            {
                RoomGridBase grid = context.gridFloorManager.GetGrid(z, x);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }

        for (int z = 0; z < zClipCount; z++)
        {
            for (int x = xClipCount; x < roomSize.width; x++)
            {
                RoomGridBase grid = context.gridFloorManager.GetGrid(z, x);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }

        for (int x = 0; x < xClipCount; x++)
        {
            for (int y = 0; y < roomSize.height; y++)
            {
                RoomGridBase grid = context.gridWallManager.GetGrid(x, y);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }

        for (int z = (context.wallWidth - zClipCount); z < context.wallWidth; z++)
        {
            for (int y = 0; y < roomSize.height; y++)
            {
                RoomGridBase grid = context.gridWallManager.GetGrid(z, y);
                for (int j = 0; j < grid.linkContents.Count; j++)
                {
                    AddClippingContent(grid.linkContents[j]);
                }
            }
        }
    }


    private void AddClippingContent(RoomContentBase content)
    {
        bool isClipping = true;
        isClipping &= content.isPrepared;
        isClipping &= !clippingContentList.Contains(content);
        // Only prepared floor or wall furniture is hidden, and each content only once even when it
        // is linked to several cells.
        isClipping &= RoomUtility.IsFurnitureFloor(content) || RoomUtility.IsFurnitureWall(content);

        if (isClipping == true)
        {
            clippingContentList.Add(content);
        }
    }


    private void Execute()
    {
        if (clippingContentList.Count > 0)
        {
            for (int j = 0; j < clippingContentList.Count; j++)
            {
                clippingContentList[j].entity.gameObject.SetActive(false);
                var gridList = clippingContentList[j].entity.GetGridsFromRect(true);
                // The grids under hidden content are tinted with the clip colour and highlighted
                // only at floor focus height 0.
                if (gridList != null && context.gridFloorManager.focusHeight == 0)
                {
                    for (int i = 0; i < gridList.Count; i++)
                    {
                        gridList[i].SetColor(context.gridColor.clip);
                        gridList[i].SetHighlight();
                    }
                }
            }
        }

        // Both managers are committed even when nothing was clipped.
        context.gridFloorManager.Commit();
        context.gridWallManager.Commit();
    }
}
