/*
 * Course piece with a straight main route and a side branch that leaves it at a random cube and
 * runs sideways. Route cubes match the straight piece: the first is the start and raycast target,
 * the middle one gets item 0, and the following piece starts at the route's end. Branch cubes face
 * forward, are turned 90 degrees, and the first one holds a random good item.
 */
using UnityEngine;

public class GMZigZagCourseT_Route : GMZigZagCourseItem
{
    private int length;
    private int node;
    private int nodeLength;
    private int itemId;

    public GMZigZagCourseT_Route(GameObject prefab, DIR direction)
        : base(prefab,direction)
    {
        // The route has 4 to 9 cubes and the branch has 8 to 14. node picks the route index the
        // branch starts beside; for length 9 it falls in 1..5.
        length = Random.Range(4,10);
        node = Random.Range(1,length-3);
        nodeLength = Random.Range(8,15);

        itemId = GetItemId(true);
    }

    protected override Vector3 NextLocalPosition()
    {
        return Vector3.forward * length;
    }

    protected override void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId)
    {
        Vector3 dirVec = (direction == DIR.LEFT) ? Vector3.right : Vector3.left;

        // rotate 45
        float rotSin = 45f * Mathf.Deg2Rad;
        rotSin = (direction == DIR.LEFT) ? rotSin * 1 : rotSin * -1;

        float sin = Mathf.Sin(rotSin);
        float cos = Mathf.Cos(rotSin);
        // A quaternion of (0, sin a, 0, cos a) turns by 2a about y, so a of 45 degrees gives a
        // 90-degree turn, with its sign following the block's direction.
        Quaternion nodeRot = new Quaternion(0,sin,0,cos);

        // Route
        int itemPosEprJudge = (length + 1) / 2;
        for(int i=0;i<length;i++)
        {
            GMZigZagCube cube = oneItem(block, Vector3.forward * i);
            cube.SetContext(context);

            Vector3 dir = (i == 0 && prevDir != direction) ? Vector3.forward : dirVec;
            cube.SetPlayerDirection(dir);

            cube.priority = (i == 0) ? 1 : 0;
            cube.isStartCube = (i == 0);
            cube.SetBlockId(blockId);

            if ( i == itemPosEprJudge ) cube.PutItem(0);

            SetMark(cube);
        }

        // Node
        Vector3 nodePos = Vector3.forward * node + dirVec;
        for(int i=0;i<nodeLength;i++)
        {
            GMZigZagCube cube = oneItem(block, nodePos + dirVec * i);
            cube.SetContext(context);
            cube.SetPlayerDirection(Vector3.forward);
            cube.priority = 0;
            cube.SetBlockId(blockId);

            if ( i == 0 ) cube.PutItem(itemId);

            SetMark(cube);
            cube.transform.localRotation = nodeRot;
        }
    }

    private GMZigZagCube oneItem(GameObject block,Vector3 pos)
    {
        GameObject obj = prefabInstantiate(block, prefab);
        obj.transform.localPosition = pos;

        GMZigZagCube cube = obj.GetComponent<GMZigZagCube>();
        return cube;
    }
}
