/*
 * Owns the wall grid as a two-dimensional array of wall cells, indexed by column and then row,
 * built in Prepare from the floor cells along the room's back edges. Columns 0 to roomSize.width -
 * 1 make the left (L) wall and the following columns up to wallWidth - 1 make the right (R) wall.
 * Showing the grid is deferred: SetActive and Commit raise flags, and LateUpdate acts on them a
 * frame later, either revealing all cells or only re-applying them, and hides everything after
 * deactivation. The remaining members map positions and rectangles onto cells, pick empty or
 * nearest cells, and attach or detach contents across the cells a content's rect covers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomGridWallManager : ContentsBehaviour
{
    public bool isCommit { get; private set; }
        
    private RoomContext context;
    private RoomGridWall[,] gridMap;
    private bool isActive;
    private bool isApplyGrid;
    /// <summary>
    /// One shared list serves as Deployment's return value and as scratch space in GetEmptyGrid. A
    /// list returned by Deployment is therefore overwritten by the next call to either method.
    /// </summary>
    private List<RoomGridWall> tempGridList;

    public void Prepare(RoomContext context)
    {
        this.context = context;

        var roomSize = this.context.roomSize;

        // 一時グリッドリスト
        tempGridList = new List<RoomGridWall>();

        // 壁グリッドの生成
        gridMap = new RoomGridWall[this.context.wallWidth, roomSize.height];

        int x, y;
        // The left wall uses floor cells with first index depth - 1 and second index 0 to width -
        // 1. The right wall uses second index width - 1 with first index running from depth - 1
        // down to 0. With width 3 and depth 2 that gives (1,0), (1,1), (1,2), then (1,2), (0,2),
        // so the corner floor cell backs both the last left column and the first right column.
        var match = new List<RoomGridFloor>();

        // 左壁
        var leftX = roomSize.depth - 1;
        for (x = 0; x < roomSize.width; x++)
        {
            match.Add(this.context.gridFloorManager.GetGrid(leftX, x));
        }

        // 右壁
        var rightX = roomSize.width - 1;
        for (y = roomSize.depth - 1; y >= 0; y--)
        {
            match.Add(this.context.gridFloorManager.GetGrid(y, rightX));
        }

        // Each matched floor cell becomes one column of roomSize.height cells, numbered in match
        // order, so the number of matches has to fit within wallWidth.
        x = 0;
        for (int i = 0; i < match.Count; i++)
        {
            for (y = 0; y < roomSize.height; y++)
            {
                var gridWall =  PrefabBehaviour.Load<RoomGridWall>("Prefabs/Parts/Room/RoomGridWall", transform, true);
                gridWall.Prepare(this.context, x, y, match[i]);
                gridWall.Show();

                gridMap[x, y] = gridWall;
            }

            x++;
        }

        // SetActive(false) only clears the flag; the actual hiding of the object and its cells
        // happens in LateUpdate.
        isApplyGrid = false;
        SetActive(false);
    }

    /// <summary>
    /// Turning on activates the object and commits at once. Turning off only clears isActive and
    /// leaves the hiding to LateUpdate. An object that is already active is not recommitted here.
    /// </summary>
    public void SetActive(bool isActive)
    {
        this.isActive = isActive;

        if(this.isActive && !this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
            Commit();
        }
    }

    /// <summary>
    /// Several commits made before LateUpdate handles them collapse into a single refresh.
    /// </summary>
    public void Commit()
    {
        isCommit = true;
    }

    /// <summary>
    /// Unity stops calling LateUpdate once the object is inactive, so the hide branch runs once per
    /// deactivation.
    /// </summary>
    private void LateUpdate()
    {
        if(!isActive)
        {
            this.gameObject.SetActive(false);
            isCommit = isApplyGrid = false;
            SetActiveGridAll(false);
            return;
        }

        // The first LateUpdate after a commit only arms isApplyGrid and the next one does the
        // work, so the refresh lands one frame after the commit is seen.
        if(isCommit && !isApplyGrid)
        {
            isApplyGrid = true;
            return;
        }
        
        if(isApplyGrid)
        {
            isCommit = isApplyGrid = false;

            var selectFurniture = context.furnitureManager.selectItem;

            // In clipping mode the cells stay hidden and are only re-applied, unless a wall
            // furniture item is selected and moving. In every other case all cells are shown,
            // which also re-applies them.
            if(context.sideMenu.isClippingMode)
            {
                if(!RoomUtility.IsFurnitureWall(selectFurniture) || !selectFurniture.isMoving)
                {
                    ApplyGrid();
                    return;
                }
            }

            SetActiveGridAll(true);
        }
    }

    /// <summary>
    /// The selected wall furniture is notified of the grid update before every cell's Apply runs.
    /// </summary>
    private void ApplyGrid()
    {
        var selectFurniture = context.furnitureManager.selectItem;
        if(RoomUtility.IsFurnitureWall(selectFurniture))
            selectFurniture.OnUpdateWallGrid();

        for (int x = 0; x < context.wallWidth; x++)
            for (int y = 0; y < context.roomSize.height; y++)
                gridMap[x, y].Apply();
    }

    private void SetActiveGridAll(bool isActive)
    {
        for(int x = 0; x < context.wallWidth; x++)
            for (int y = 0; y < context.roomSize.height; y++)
                gridMap[x, y].SetActive(isActive);
        
        // Every visibility change is followed by a full re-apply of all cells.
        ApplyGrid();
    }

    /// <summary>
    /// 特定のグリッドを返す
    /// </summary>
    public RoomGridWall GetGrid(int x, int y)
    {
        // Any column or row outside the grid returns null instead of indexing the array.
        if (!IsInsideOfRoomWall(x, y))
            return null;

        return gridMap[x, y];
    }

    /// <summary>
    /// 空いている壁グリッドを取得する
    /// </summary>
    public RoomGridWall GetEmptyGrid()
    {
        // Collects every cell whose IsEmpty holds and picks one uniformly, since the int overload
        // of Random.Range excludes its upper bound. Returns null when every cell holds wall
        // furniture.
        RoomGridWall result = null;

        tempGridList.Clear();

        for (int x = 0; x < context.wallWidth; x++)
            for (int y = 0; y < context.roomSize.height; y++)
                if(gridMap[x,y].IsEmpty())
                    tempGridList.Add(gridMap[x,y]);

        if(tempGridList.Count > 0)
        {
            var index = Random.Range(0, tempGridList.Count);
            result = tempGridList[index];
        }

        return result;
    }

    /// <summary>
    /// 一番近い壁グリッドを返す
    /// </summary>
    public RoomGridWall GetNearGrid(Vector2 pos, bool isIgnoreOutside)
    {
        // With isIgnoreOutside set, a point outside both wall quadrilaterals gives null. Otherwise
        // every cell is scanned for the smallest distance to GetCenter. On a tie the first cell
        // met, lowest column and then lowest row, wins because the comparison is strict.
        RoomGridWall result = null;
        var distance = float.MaxValue;

        if(isIgnoreOutside && !IsInsideOfRoomWall(pos))
            return null;

        for(int x = 0; x < context.wallWidth; x++)
        {
            for (int y = 0; y < context.roomSize.height; y++)
            {
                var gridWall = gridMap[x, y];
                var tempDistance = Vector2.Distance(pos, gridWall.GetCenter());
                if(tempDistance < distance)
                {
                    distance = tempDistance;
                    result = gridWall;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Lの外壁グリッドの左上を取得する
    /// </summary>
    public RoomGridWall GetLSideLeftTop()
    {
        // The L-side getters return the corner cells of columns 0 to roomSize.width - 1, and the
        // R-side getters those of columns roomSize.width to wallWidth - 1, with row 0 at the
        // bottom.
        return gridMap[0, context.roomSize.height - 1];
    }

    /// <summary>
    /// Lの外壁グリッドの右上を取得する
    /// </summary>
    public RoomGridWall GetLSideRightTop()
    {
        return gridMap[context.roomSize.width - 1, context.roomSize.height - 1];
    }

    /// <summary>
    /// Lの外壁グリッドの左下を取得する
    /// </summary>
    public RoomGridWall GetLSideLeftBottom()
    {
        return gridMap[0, 0];
    }

    /// <summary>
    /// Lの外壁グリッドの右下を取得する
    /// </summary>
    public RoomGridWall GetLSideRightBottom()
    {
        return gridMap[context.roomSize.width - 1, 0];
    }

    /// <summary>
    /// Rの外壁グリッドの左上を取得する
    /// </summary>
    public RoomGridWall GetRSideLeftTop()
    {
        return gridMap[context.roomSize.width, context.roomSize.height - 1];
    }

    /// <summary>
    /// Rの外壁グリッドの右上を取得する
    /// </summary>
    public RoomGridWall GetRSideRightTop()
    {
        return gridMap[context.wallWidth - 1, context.roomSize.height - 1];
    }

    /// <summary>
    /// Rの外壁グリッドの左下を取得する
    /// </summary>
    public RoomGridWall GetRSideLeftBottom()
    {
        return gridMap[context.roomSize.width, 0];
    }

    /// <summary>
    /// Rの外壁グリッドの右下を取得する
    /// </summary>
    public RoomGridWall GetRSideRightBottom()
    {
        return gridMap[context.wallWidth - 1, 0];
    }
    
    /// <summary>
    /// 壁グリッドに写像する
    /// </summary>
    public List<RoomGridWall> Deployment(RoomRect rect)
    {
        // Clamps the rect to the grid and lists the covered cells column by column, bottom row
        // first. Left and bottom are clamped only from below and right and top only from above, so
        // a rect lying wholly outside yields an empty list. With wallWidth 8 and height 4, a rect
        // of left -1, right 2, bottom 0 and top 5 gives columns 0 to 2 and rows 0 to 3, twelve
        // cells.
        tempGridList.Clear();

        var maxWidth = context.wallWidth - 1;
        var maxHeight = context.roomSize.height - 1;
        
        int leftX, rightX, topY, bottomY;

        leftX = rect.left < 0 ? 0 : rect.left;
        rightX = rect.right > maxWidth ? maxWidth : rect.right;
        topY = rect.top > maxHeight ? maxHeight : rect.top;
        bottomY = rect.bottom < 0 ? 0 : rect.bottom;

        for (int x = leftX ; x <= rightX; x++)
        {
            for (int y = bottomY; y <= topY; y++)
            {
                tempGridList.Add(gridMap[x, y]);
            }
        }

        return tempGridList;
    }

    /// <summary>
    /// コアの位置と質量からの偏移距離をもとに、壁グリッドに補正するを座標を返す
    /// </summary>
    public RoomGridWall AdjustWallByRect(RoomGridBase center, RoomRect rect)
    {
        // Shifts the center cell back by how far the rect overshoots the grid, then clamps the
        // result. With wallWidth 8, a rect whose right is 9 overshoots by 2, so a center in column
        // 6 becomes column 4. A rect whose left is -2 returns -2, so column 1 becomes column 3.
        int outWidth = GetOutRangeWidth(rect);
        int outHeight = GetOutRangeHeight(rect);

        int limitWidth = context.wallWidth - 1;
        int limitHeight = context.roomSize.height - 1;

        int adjustX = Mathf.Clamp(center.cell.x - outWidth, 0, limitWidth);
        int adjustY = Mathf.Clamp(center.cell.y - outHeight, 0, limitHeight);
        
        return gridMap[adjustX, adjustY];
    }

    /// <summary>
    /// 質量による縦の偏移距離を返す
    /// </summary>
    private int GetOutRangeHeight(RoomRect rect)
    {
        // Returns a positive overshoot above the top row or the negative bottom below row 0; when
        // both sides overflow, only the top is used. With height 4 and top 5 it returns 2.
        if(rect.top >= context.roomSize.height)
        {
            return rect.top - context.roomSize.height + 1;
        }
        else if(rect.bottom < 0)
        {
            return rect.bottom;
        }
        return 0;
    }

    /// <summary>
    /// 質量による横の偏移距離を返す
    /// </summary>
    private int GetOutRangeWidth(RoomRect rect)
    {
        // This mirrors the height case, and a negative left takes precedence over an overflowing
        // right.
        if(rect.left < 0)
        {
            return rect.left;
        }
        else if(rect.right >= context.wallWidth)
        {
            return rect.right - context.wallWidth + 1;
        }
        return 0;
    }

    /// <summary>
    /// 部屋壁の中に入っているのか
    /// </summary>
    public bool IsInsideOfRoomWall(RoomAxis cell)
    {
        return IsInsideOfRoomWall(cell.x, cell.y);
    }

    /// <summary>
    /// 部屋壁の中に入っているのか
    /// </summary>
    public bool IsInsideOfRoomWall(int x, int y)
    {
        var isInside = true;
        isInside &= x >= 0 && x < context.wallWidth;
        isInside &= y >= 0 && y < context.roomSize.height;
        return isInside;
    }

    /// <summary>
    /// 部屋壁の中に入っているのか
    /// </summary>
    public bool IsInsideOfRoomWall(Vector2 pos)
    {
        // Tests the point against two quadrilaterals, one per wall. Each is built from the outer
        // corners of that wall's corner cells in the order right top, right bottom, left bottom,
        // left top, so it depends on the slanted corner getters of the wall cells.
        var p1 = (Vector2)GetLSideRightTop().GetRightTop();
        var p2 = (Vector2)GetLSideRightBottom().GetRightBottom();
        var p3 = (Vector2)GetLSideLeftBottom().GetLeftBottom();
        var p4 = (Vector2)GetLSideLeftTop().GetLeftTop();

        if(RoomUtility.IsInsideRect(p1, p2, p3, p4, pos))
            return true;

        p1 = (Vector2)GetRSideRightTop().GetRightTop();
        p2 = (Vector2)GetRSideRightBottom().GetRightBottom();
        p3 = (Vector2)GetRSideLeftBottom().GetLeftBottom();
        p4 = (Vector2)GetRSideLeftTop().GetLeftTop();

        if(RoomUtility.IsInsideRect(p1, p2, p3, p4, pos))
            return true;

        return false;
    }

    /// <summary>
    /// Links the content to every cell its clamped rect covers, and uses Deployment's shared list
    /// before any other call can overwrite it.
    /// </summary>
    public void AttachToWall(RoomContentBase content)
    {
        var rect = Deployment(content.rect);
        if(rect != null)
            for (int i = 0; i < rect.Count; i++)
                rect[i].AttachContent(content);
    }

    /// <summary>
    /// Uses the content's current rect, so it has to run before that rect changes in order to
    /// unlink the same cells that were attached.
    /// </summary>
    public void DetachToWall(RoomContentBase content)
    {
        var rect = Deployment(content.rect);
        if(rect != null)
            for (int i = 0; i < rect.Count; i++)
                rect[i].DetachContent(content);
    }
}
