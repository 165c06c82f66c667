/*
 * Represents one cell of an isometric room floor. It places its own GameObject from its z/x cell,
 * links to its four neighbours, and keeps the contents standing on it sorted by top height. It
 * also answers stacking questions, such as how high a new item would rest. Prepare(context, z, x)
 * must run first, because it creates the node and the neighbour array. SetAdjacency can only run
 * after every cell in the room has been prepared, because it fetches neighbours through the grid
 * manager. FloorNode holds per-cell scratch state for the manager's route searches.
 */
using System;
using UnityEngine;

public class RoomGridFloor : RoomGridBase
{
    /// <summary>
    /// Per-cell scratch data for the manager's depth-first searches. Initialize must run on every
    /// cell before a search, because the searches prune on these values.
    /// </summary>
    public class FloorNode
    {
        public float distance;
        public bool isPass;
        public int minStep;


        public FloorNode()
        {
        }

        public void Initialize()
        {
            // -1 marks a distance not yet computed; the nearest-cell search fills it in lazily.
            this.distance = -1f;
            // True only while the cell lies on the current recursion path, which stops a search
            // from looping back on itself.
            this.isPass = false;
            // int.MaxValue means not yet reached, so any real step count is smaller and replaces
            // it.
            this.minStep = 2147483647;
        }
    }

    public RoomGridFloor.FloorNode node
    {
        get;
        private set;
    }

    /// <summary>
    /// Holds four slots in the order up (z+1), down (z-1), left (x-1), right (x+1). A slot is null
    /// where that neighbour would fall outside the room.
    /// </summary>
    public RoomGridFloor[] nextFloor
    {
        get;
        private set;
    }

    public RoomGridFloor up
    {
        get
        {
            return this.nextFloor[0];
        }
        private set
        {
            this.nextFloor[0] = value;
        }
    }

    public RoomGridFloor down
    {
        get
        {
            return this.nextFloor[1];
        }
        private set
        {
            this.nextFloor[1] = value;
        }
    }

    public RoomGridFloor left
    {
        get
        {
            return this.nextFloor[2];
        }
        private set
        {
            this.nextFloor[2] = value;
        }
    }

    public RoomGridFloor right
    {
        get
        {
            return this.nextFloor[3];
        }
        private set
        {
            this.nextFloor[3] = value;
        }
    }

    /// <summary>
    /// Relies on linkContents being kept sorted by ascending topHeight. Scanning from the end
    /// therefore yields the furniture with the highest top, or null when no furniture is linked.
    /// </summary>
    public RoomContentBase topContent
    {
        get
        {
            for (int i = this.linkContents.Count - 1; i >= 0; i--)
            {
                if (RoomUtility.IsFurniture(this.linkContents[i]))
                {
                    return this.linkContents[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Same sorted order scanned from the front, so this gives the furniture with the lowest top.
    /// </summary>
    public RoomContentBase lowContent
    {
        get
        {
            for (int i = 0; i < this.linkContents.Count; i++)
            {
                if (RoomUtility.IsFurniture(this.linkContents[i]))
                {
                    return this.linkContents[i];
                }
            }
            return null;
        }
    }

    public void Prepare(RoomContext context, int z, int x)
    {
        this.cell.z = z;
        this.cell.x = x;
        this.cell.y = 0;
        this.size.depth = 1;
        this.size.width = 1;
        this.size.height = 0;
        this.Prepare(context);
    }

    public override void Prepare(RoomContext context)
    {
        base.Prepare(context);
        this.imageSize = this.context.gridUnit.imageSize;
        // Row-major index: cell z=2, x=3 in a room 6 wide gives 3 + 2*6 = 15, and the name becomes
        // 015_GridFloor_z02_x03.
        this.index = this.cell.x + this.cell.z * this.context.roomSize.width;
        string text = string.Empty;
        text = text + this.index.ToString().PadLeft(3, '0') + "_GridFloor";
        text = text + "_z" + this.cell.z.ToString().PadLeft(2, '0');
        text = text + "_x" + this.cell.x.ToString().PadLeft(2, '0');
        base.gameObject.name = text;
        Vector2 vector = this.imageSize * 0.5f;
        Vector3 localPosition = base.transform.localPosition;
        // Isometric projection: raising x moves the tile right and up, and raising z moves it left
        // and up, each by half the tile image.
        localPosition.x = -vector.x * this.cell.z + vector.x * this.cell.x;
        localPosition.y = vector.y * this.cell.z + vector.y * this.cell.x;
        RoomSize roomSize = this.context.roomSize;
        // Centres the diamond horizontally by half the difference between the depth and width
        // extents; with equal depth and width this adds nothing.
        localPosition.x = localPosition.x + (roomSize.depth * 0.5f * this.imageSize.x - roomSize.width * 0.5f * this.imageSize.x) * 0.5f;
        // Lowers the grid by half a tile height for each floor unit beyond the first in floorSize.
        localPosition.y -= (this.context.floorSize - 1f) * (this.imageSize.y * 0.5f);
        base.transform.localPosition = localPosition;
        this.drawOrder = 100;
        this.defaultDrawOrder = this.drawOrder;
        this.node = new RoomGridFloor.FloorNode();
        this.nextFloor = new RoomGridFloor[4];
        // Cells start hidden; the manager's grid refresh decides which ones to show.
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Neighbours are fetched from the manager, so every cell must already exist. Cells on an edge
    /// get a null neighbour there.
    /// </summary>
    public void SetAdjacency()
    {
        RoomGridFloorManager gridFloorManager = this.context.gridFloorManager;
        this.left = gridFloorManager.GetGrid(this.cell.z, this.cell.x - 1);
        this.right = gridFloorManager.GetGrid(this.cell.z, this.cell.x + 1);
        this.up = gridFloorManager.GetGrid(this.cell.z + 1, this.cell.x);
        this.down = gridFloorManager.GetGrid(this.cell.z - 1, this.cell.x);
    }

    /// <summary>
    /// Returns the first linked content whose base height equals the given height, or null.
    /// </summary>
    public RoomContentBase GetContent(int height)
    {
        RoomContentBase result = null;
        for (int i = 0; i < this.linkContents.Count; i++)
        {
            if (this.linkContents[i].cell.y == height)
            {
                result = this.linkContents[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the height at which an item of the given height would rest on this cell. The result
    /// is 0 when it fits on the floor under all floor furniture, the topHeight of the furniture it
    /// lands on, or -1 when it would exceed the room height. ref_under receives that furniture or
    /// null. Floor furniture whose base is below from is skipped when looking for a gap.
    /// </summary>
    public int GetProperHeight(int from, int height, ref RoomContentBase ref_under)
    {
        ref_under = null;
        int result;
        if (this.linkContents.Count <= 0)
        {
            result = 0;
        }
        else
        {
            RoomContentBase lowest = null;
            int i;
            for (i = 0; i < this.linkContents.Count; i++)
            {
                if (RoomUtility.IsFurnitureFloor(this.linkContents[i]))
                {
                    lowest = this.linkContents[i];
                    break;
                }
            }
            // An item no taller than the base of the lowest floor furniture fits underneath it on
            // the floor.
            if (lowest == null || height <= lowest.cell.y)
            {
                result = 0;
            }
            else
            {
                RoomContentBase under = lowest;
                RoomContentBase upper = lowest;
                bool foundGap = false;
                // Walks upward, pairing each floor furniture with the one before it. Example: A at
                // y 0 with top 2, B at y 5 with top 7, item height 3, from 0. The A/B gap is 5 - 2
                // = 3, which fits, so the result is 2 with A as the under item.
                for (; i < this.linkContents.Count && !foundGap; i++)
                {
                    if (RoomUtility.IsFurnitureFloor(this.linkContents[i]))
                    {
                        under = upper;
                        upper = this.linkContents[i];
                        if (upper.cell.y < from)
                        {
                            continue;
                        }
                        int gap = upper.cell.y - under.topHeight;
                        foundGap = (gap >= height);
                    }
                }
                // No gap was large enough, so the item goes on top of the highest furniture.
                if (!foundGap)
                {
                    under = this.topContent;
                }
                if (under != null)
                {
                    // Stacking past the room's height is refused: under becomes null and the
                    // result becomes -1.
                    if (under.topHeight + height > this.context.roomSize.height)
                    {
                        under = null;
                    }
                    ref_under = under;
                }
                result = ((!(under != null)) ? -1 : under.topHeight);
            }
        }
        return result;
    }

    /// <summary>
    /// These four methods return the outer vertices of the tile diamond, half the image width or
    /// height from the centre. The manager uses the corner cells' vertices to test whether a point
    /// lies on the floor.
    /// </summary>
    public Vector3 GetLeft()
    {
        Vector3 localPosition = base.transform.localPosition;
        localPosition.x -= this.imageSize.x * 0.5f;
        return localPosition;
    }

    public Vector3 GetRight()
    {
        Vector3 localPosition = base.transform.localPosition;
        localPosition.x += this.imageSize.x * 0.5f;
        return localPosition;
    }

    public Vector3 GetTop()
    {
        Vector3 localPosition = base.transform.localPosition;
        localPosition.y += this.imageSize.y * 0.5f;
        return localPosition;
    }

    public Vector3 GetBottom()
    {
        Vector3 localPosition = base.transform.localPosition;
        localPosition.y -= this.imageSize.y * 0.5f;
        return localPosition;
    }

    /// <summary>
    /// True when some avatar other than ignore is linked to this cell and is not in the move state;
    /// moving avatars do not count.
    /// </summary>
    public bool IsAvatar(RoomContentBase ignore)
    {
        if (this.linkContents.Count == 0)
        {
            return false;
        }
        else
        {
            bool hasStandingAvatar = false;
            for (int i = 0; i < this.linkContents.Count; i++)
            {
                if (RoomUtility.IsAvatar(this.linkContents[i]) && !object.ReferenceEquals(this.linkContents[i], ignore))
                {
                    hasStandingAvatar |= !(this.linkContents[i] as RoomContentAvatar).isStateMove;
                }
            }
            return hasStandingAvatar;
        }
    }

    /// <summary>
    /// Only floor furniture with a positive height makes a cell occupied. Flat floor pieces and
    /// other contents leave it empty, which is what the route search and the empty-cell queries
    /// test.
    /// </summary>
    public override bool IsEmpty()
    {
        if (this.linkContents.Count == 0)
        {
            return true;
        }
        else
        {
            bool allFlat = true;
            for (int i = 0; i < this.linkContents.Count; i++)
            {
                if (RoomUtility.IsFurnitureFloor(this.linkContents[i]))
                {
                    allFlat &= (this.linkContents[i].size.height <= 0);
                }
            }
            return allFlat;
        }
    }

    public override void AttachContent(RoomContentBase target)
    {
        base.AttachContent(target);
        // Keeps contents ordered by ascending topHeight; topContent, lowContent and
        // GetProperHeight depend on this order.
        this.linkContents.Sort(delegate (RoomContentBase a, RoomContentBase b)
        {
            int topHeight = a.topHeight;
            return topHeight - b.topHeight;
        });
        this.UpdateHeight(target);
    }

    public override void DetachContent(RoomContentBase target)
    {
        base.DetachContent(target);
        this.linkContents.Sort(delegate (RoomContentBase a, RoomContentBase b)
        {
            int topHeight = a.topHeight;
            return topHeight - b.topHeight;
        });
        this.UpdateHeight(target);
    }

    /// <summary>
    /// size.height tracks the top of the highest furniture, or 0 when there is none. It is only
    /// recomputed when floor furniture is added or removed.
    /// </summary>
    private void UpdateHeight(RoomContentBase addContent)
    {
        if (RoomUtility.IsFurnitureFloor(addContent))
        {
            RoomContentBase roomContentBase = this.topContent;
            this.size.height = ((!(roomContentBase != null)) ? 0 : roomContentBase.topHeight);
        }
    }
}
