/*
 * Course piece that instantiates a shuttle-loop prefab and prepares its enter and exit cubes. The
 * enter cube is a start cube with raycast priority 1, and the exit cube is not. Both face forward
 * and carry the block's speed mark. The following piece begins one unit past the exit cube.
 */
using UnityEngine;

public class GMZigZagCourseLoop : GMZigZagCourseItem
{
    private DIR nextDirection;
    private Vector3 posNext;

    public GMZigZagCourseLoop(GameObject prefab, DIR direction)
        : base(prefab,direction)
    {
        int i = Random.Range(0,3);
        // With i in 0..2, the next piece flips direction two times in three and keeps this
        // direction one time in three.
        nextDirection = (i > 0) ? base.NextDirection() : direction;
    }

    protected override Vector3 NextLocalPosition()
    {
        return posNext;
    }

    protected override void BuildItem(GMZigZagContext context, DIR prevDir, GameObject block, int blockId)
    {
        GameObject obj = prefabInstantiate(block, prefab);
        GMZigZagShuttleLoop shuttle = obj.GetComponent<GMZigZagShuttleLoop>();
        GameObject enter = shuttle.GetEnterCube();
        GameObject exit = shuttle.GetExitCube();

        GMZigZagCube cube = null;
        cube = enter.GetComponent<GMZigZagCube>();
        cube.SetContext(context);
        cube.isStartCube = true;
        cube.SetBlockId(blockId);
        cube.SetPlayerDirection(Vector3.forward);
        cube.priority = 1;
        SetMark(cube);

        cube = exit.GetComponent<GMZigZagCube>();
        cube.SetContext(context);
        cube.isStartCube = false;
        cube.SetBlockId(blockId);
        cube.SetPlayerDirection(Vector3.forward);
        cube.priority = 0;
        SetMark(cube);

        // Stored in the block's local space and read by NextLocalPosition, so NextPosition is only
        // valid after BuildItem has run.
        posNext = exit.transform.localPosition + Vector3.forward;
    }

    public override DIR NextDirection()
    {
        return nextDirection;
    }
}
