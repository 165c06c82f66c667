/*
 * First course piece: one cube scaled to 3 by 1 by 3 at the block origin, facing forward, with no
 * item and no speed mark.
 */
using UnityEngine;

public class GMZigZagCourseStart : GMZigZagCourseItem
{
    public GMZigZagCourseStart(GameObject prefab, DIR direction)
        : base(prefab,direction)
    {}

    protected override Vector3 NextLocalPosition()
    {
        // The next piece starts one unit to the side and two units ahead in this block's rotated
        // frame, and it always turns right.
        return new Vector3(-1f,0,2f);
    }

    protected override void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId)
    {
        GMZigZagCube cube = oneItem(block, Vector3.zero);
        cube.SetContext(context);

        cube.SetPlayerDirection(Vector3.forward);
        cube.priority = 0;
        cube.isStartCube = false;
        cube.SetBlockId(blockId);
    }

    public override DIR NextDirection()
    {
        return DIR.RIGHT;
    }

    private GMZigZagCube oneItem(GameObject block,Vector3 pos)
    {
        GameObject obj = prefabInstantiate(block, prefab);
        Transform trans = obj.transform;
        trans.localPosition = pos;
        trans.localScale = new Vector3(3f,1f,3f);

        GMZigZagCube cube = obj.GetComponent<GMZigZagCube>();
        return cube;
    }
}
