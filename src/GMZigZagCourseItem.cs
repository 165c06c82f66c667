/*
 * Base for one piece of the zigzag course. CreateItem makes an empty "block" object under the
 * parent, turns it 45 degrees left or right, places it at the given world position, and then lets
 * the subclass's BuildItem fill it with cubes. NextPosition and NextDirection tell the caller
 * where the following piece starts and which way it turns. The constructor rolls a random speed
 * mark that SetMark copies onto cubes.
 */
using UnityEngine;

public abstract class GMZigZagCourseItem
{
    public enum DIR{
        LEFT = 0,
        RIGHT,
    }
    public enum SPEED{
        NORMAL = 0,
        ACC,
        DEC,
        MAX
    }
    public DIR direction {get; private set;}
    public SPEED speed {get;private set;}
    public bool spdMask {get; private set;}

    public int blockId {get; private set;}

    protected GameObject prefab;
    protected GameObject block;

    public GMZigZagCourseItem(GameObject prefab, DIR direction)
    {
        this.prefab = prefab;
        this.direction = direction;
        // The integer Random.Range excludes its upper bound, so speed is NORMAL, ACC or DEC and
        // never MAX. The mask is set one time in three, and only for a non-NORMAL speed.
        speed = (SPEED) Random.Range(0,3);
        int rand = Random.Range(0,3);
        spdMask = (speed != SPEED.NORMAL) && (rand==0);
    }

    // base position
    public void CreateItem(GMZigZagContext context, DIR prevDir, Vector3 posBase, GameObject parent, int blockId)
    {
        this.blockId = blockId;
        block = createBlock(parent);
        block.transform.position = posBase;
        BuildItem(context, prevDir, block, blockId);
    }

    protected GameObject createBlock(GameObject parent)
    {
        GameObject block = new GameObject();
        block.name = "block";
        block.transform.parent = parent.transform;
        block.transform.localScale = Vector3.one;
        block.transform.localPosition = Vector3.zero;

        // Local forward of the block runs diagonally, and left and right pieces are turned 90
        // degrees from each other, which forms the zigzag.
        float rot = direction == DIR.LEFT ? -45f : 45f;
        block.transform.localRotation = Quaternion.Euler(new Vector3(0f,rot,0f));
        return block;
    }

    public void Delete()
    {
        if(block == null) return;

        OnDelete();
        GameObject.Destroy(block);
        block = null;
    }

    // helper	---------------------
    protected GameObject prefabInstantiate(GameObject parent, GameObject prefab)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        Transform trans = obj.transform;
        trans.parent = parent.transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        return obj;
    }

    // set acceleration mark
    protected void SetMark(GMZigZagCube cube)
    {
        cube.SetAcceleration(speed, spdMask);
    }

    // compute variable	------------------

    // pos = ( nextLocalPosition(), 1 ) X localToWorldMatrix
    public Vector3 NextPosition()
    {
        // Setting w to 1 makes the matrix apply the block's translation, so the local end point
        // becomes a world point.
        Vector4 v = NextLocalPosition();
        v.w = 1;
        return block.transform.localToWorldMatrix * v;
    }

    public void Move(Vector3 movement)
    {
        if(block == null) return;
        // The course moves opposite to the given movement, so the player can stay near the origin.
        block.transform.localPosition -= movement;
    }

    public Vector3 Pos()
    {
        return block.transform.localPosition;
    }

    // helper
    protected int GetItemId(bool is_good)
    {
        // A good item id is 1 or 2, otherwise 3 or 4.
        int i = is_good ? 1 : 3;
        int j = is_good ? 3 : 5;
        return Random.Range(i, j);
    }

    // child's implement
    // for create next block's position
    protected abstract Vector3 NextLocalPosition();

    // generate target item
    protected abstract void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId);

    // helper
    protected virtual void OnDelete(){}

    // default child's method
    public virtual DIR NextDirection()
    {
        // By default each piece turns the opposite way from its own direction.
        int i = (direction == DIR.LEFT) ? (int)DIR.RIGHT : (int)DIR.LEFT;
        return (DIR) i;
    }
}
