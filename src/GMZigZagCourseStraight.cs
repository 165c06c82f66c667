/*
 * Course piece made of a straight run of cubes one unit apart along the block's local forward. The
 * first cube is the start cube and the raycast target, and one cube in the middle may hold the key
 * item.
 */
using UnityEngine;

public class GMZigZagCourseStraight : GMZigZagCourseItem
{
    private int length;

    public GMZigZagCourseStraight(GameObject prefab, DIR direction)
        : base(prefab,direction)
    {
        // Random.Range excludes 10, so a run has 1 to 9 cubes.
        this.length = Random.Range(1,10);
    }

    protected override Vector3 NextLocalPosition()
    {
        return Vector3.forward * length;
    }

    protected override void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId)
    {
        // For length 5 this is 3, so cube index 3 gets the item. For length 1 it is 1, past the
        // last index, so no item is placed.
        int itemPosEprJudge = (length + 1) / 2;
        for(int i=0;i<length;i++)
        {
            GameObject obj = prefabInstantiate(block, prefab);
            obj.transform.localPosition = Vector3.forward * i;

            GMZigZagCube cube = obj.GetComponent<GMZigZagCube>();
            cube.SetContext(context);

            // prioritize, cube with the highest priority is for raycast
            cube.priority = (i == 0) ? 1 : 0;

            // startCube is for player's high-speed evaluation
            cube.isStartCube = (i == 0);

            // player's direction setting
            Vector3 dir = (i == 0 && prevDir != direction) ? Vector3.forward : (direction == DIR.LEFT) ? Vector3.right : Vector3.left;
            cube.SetPlayerDirection(dir);
            cube.SetBlockId(blockId);

            // setting key cube
            if ( i == itemPosEprJudge ) cube.PutItem(0);

            // setting acceleration
            SetMark(cube);
        }
    }
}
