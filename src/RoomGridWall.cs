/*
 * Builds one cell of the room's wall grid on top of a floor cell. Prepare(context, x, y, floor)
 * stores the column, row and floor cell, and the override then sizes, names and places the cell
 * from that floor cell's position and image size. Columns below roomSize.width form the left wall
 * and the rest the right wall. That flag, isLeft, picks the mirrored art and the slant used by the
 * four corner getters. IsEmpty reports whether any wall furniture is linked to the cell.
 */
using UnityEngine;

public class RoomGridWall : RoomGridBase
{
    public bool isLeft { get; private set; }

    [SerializeField]
    private Transform director;

    private RoomGridFloor baseGridFloor;

    public void Prepare(RoomContext context, int x, int y, RoomGridFloor baseGridFloor)
    {
        cell.x = x;
        cell.y = y;
        cell.z = y;

        size.depth  = 1;
        size.width  = 1;
        size.height = 1;

        this.baseGridFloor = baseGridFloor;

        // The override below reads cell and baseGridFloor, so both are set before it is called.
        Prepare(context);
    }
    
    public override void Prepare(RoomContext context)
    {
        base.Prepare(context);

        var grid = this.context.gridUnit;

        // Width is half the floor image width and height is half the floor image height plus one
        // grid unit, so each side edge is one grid unit tall and the two edges sit offset
        // vertically by half the floor image height.
        imageSize = new Vector2(
            baseGridFloor.imageSize.x * 0.5f,
            baseGridFloor.imageSize.y * 0.5f + grid.height);

        // Index is column-major: with roomSize.height 4, column 2 row 1 gives 1 + 2 * 4 = 9, and
        // the object is named "009_GridWall_y01_x02".
        index = cell.y + cell.x * this.context.roomSize.height;

        var objName = string.Empty;
        objName += index.ToString().PadLeft(3, '0') + "_GridWall";
        objName += "_y" + cell.y.ToString().PadLeft(2, '0');
        objName += "_x" + cell.x.ToString().PadLeft(2, '0');
        gameObject.name = objName;

        // The wall manager builds its first roomSize.width columns from the left-wall floor cells,
        // so those columns are the left wall and every later column the right wall.
        isLeft = cell.x < this.context.roomSize.width;

        var pos = baseGridFloor.transform.localPosition;
        // The cell moves a quarter of the floor image width toward its wall's side, then rises by
        // half its own height plus one grid unit per row.
        pos.x += imageSize.x * 0.5f * (isLeft ? -1 : 1);
        pos.y += imageSize.y * 0.5f + cell.y * grid.height;
        transform.localPosition = pos;

        drawOrder = 1;
        defaultDrawOrder = drawOrder;

        // ディレクターの反転
        if (!isLeft)
        {
            var scale = director.localScale;
            director.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        // The cell starts hidden, and the wall manager later drives its visibility through
        // SetActive.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 左上の座標を取得する
    /// </summary>
    public Vector3 GetLeftTop()
    {
        // The cell is a parallelogram. On the left wall the left edge is the lower one, so its top
        // is the box's bottom raised by one grid unit; on the right wall the left edge is the
        // higher one and its top is the box's top.
        var pos = transform.localPosition;
        if(isLeft)
        {
            pos.x -= imageSize.x * 0.5f;
            pos.y -= imageSize.y * 0.5f;
            pos.y += context.gridUnit.height;
        }
        else
        {
            pos.x -= imageSize.x * 0.5f;
            pos.y += imageSize.y * 0.5f;
        }

        return pos;
    }

    /// <summary>
    /// 右上の座標を取得する
    /// </summary>
	public Vector3 GetRightTop()
    {
        // This mirrors GetLeftTop, because on the right wall the right edge is the lower one.
        var pos = transform.localPosition;
        if(isLeft)
        {
            pos.x += imageSize.x * 0.5f;
            pos.y += imageSize.y * 0.5f;
        }
        else
        {
            pos.x += imageSize.x * 0.5f;
            pos.y -= imageSize.y * 0.5f;
            pos.y += context.gridUnit.height;
        }

        return pos;
    }

    /// <summary>
    /// 左下の座標を取得する
    /// </summary>
	public Vector3 GetLeftBottom()
    {
        // Each bottom corner lies exactly one grid unit below the matching top corner, on both
        // walls.
        var pos = transform.localPosition;
        if(isLeft)
        {
            pos.x -= imageSize.x * 0.5f;
            pos.y -= imageSize.y * 0.5f;
        }
        else
        {
            pos.x -= imageSize.x * 0.5f;
            pos.y += imageSize.y * 0.5f;
            pos.y -= context.gridUnit.height;
        }

        return pos;
    }

    /// <summary>
    /// 右下の座標を取得する
    /// </summary>
	public Vector3 GetRightBottom()
    {
        var pos = transform.localPosition;
        if(isLeft)
        {
            pos.x += imageSize.x * 0.5f;
            pos.y += imageSize.y * 0.5f;
            pos.y -= context.gridUnit.height;
        }
        else
        {
            pos.x += imageSize.x * 0.5f;
            pos.y -= imageSize.y * 0.5f;
        }

        return pos;
    }

    /// <summary>
    /// Only content that RoomUtility.IsFurnitureWall accepts makes the cell occupied, and any other
    /// linked content leaves it empty. The loop continues after a match, but the result can only
    /// stay false once cleared.
    /// </summary>
    public override bool IsEmpty()
    {
        if(linkContents.Count == 0)
            return true;

        var result = true;
        for (int i = 0; i < linkContents.Count; i++)
        {
            result &= !RoomUtility.IsFurnitureWall(linkContents[i]);
        }
        return result;
    }
}
