/*
 * Draws course-building choices with Unity's Random. Except for the two road-kind draws and the
 * tapped timer, it appends each result to the matching list of the GMZigZagReplayInfo passed in,
 * so GMZigZagReplayInfo can hand the same values back in the same order. The tapped-timer methods
 * are inert here: the timer is always 0 and removal does nothing.
 */
using UnityEngine;

public class GMZigZagRandomInfo : GMZigZagGameInfo {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Integer Random.Range excludes its maximum, so this is true one time in three, and the
    /// special check below is true one time in five.
    /// </summary>
    public bool GetIfRoadKindSquare () {
        return Random.Range ( 0, 3 ) == 0;
    }

    public bool GetIfRoadKindSpecial () {
        return Random.Range ( 0, 5 ) == 0;
    }

    public int GetCreateCubesCount (GMZigZagReplayInfo replayInfo) {
        var maxCreateCubesCount = GMZigZagDefine.maxCubesInBlock;
        // Yields 3 up to maxCubesInBlock - 1.
        var createCubesCount = Random.Range ( 3, maxCreateCubesCount );
        replayInfo.createCubesCountList.AddLast ( createCubesCount );
        return createCubesCount;
    }

    public Vector3 GetBlockVector (bool isCreatedBlockExist, bool isSpecialCourse, GMZigZagReplayInfo replayInfo) {
        // Turns are plus or minus 45 degrees about y. The first block always turns +45, and a
        // special course forces -45, which overrides the first-block rule.
        var isRight = Random.Range ( 0, 2 ) == 0 ? 45f : -45f;
        if ( !isCreatedBlockExist )
            isRight = 45f;
        if ( isSpecialCourse )
            isRight = -45f;

        var vector = new Vector3 ( 0, isRight, 0 );
        replayInfo.blockVectorList.AddLast ( vector );
        return vector;
    }

    public int GetObstacleAppearBlockIndex (GMZigZagReplayInfo replayInfo) {
        // 上流->左、右、下
        var result = Random.Range ( 0, 4 );
        replayInfo.obstacleAppearBlockIndexList.AddLast ( result );
        return result;
    }

    public int GetCubesCountInLeftAndUpperBlock (GMZigZagReplayInfo replayInfo) {
        var result = Random.Range ( 4, GMZigZagDefine.maxCubesInBlock );
        replayInfo.cubesCountInLeftAndUpperBlockList.AddLast ( result );
        return result;
    }

    /// <summary>
    /// index must be 0 to 3, giving +45, -45, -45, +45 in turn around the square.
    /// </summary>
    public Vector3 GetBlockVectorInSquare (int index, GMZigZagReplayInfo replayInfo) {
        var squareBlockY = 45;
        var squareBlockVectorArray = new Vector3[] {
            new Vector3 ( 0, squareBlockY, 0 ),
            new Vector3 ( 0, -squareBlockY, 0 ),
            new Vector3 ( 0, -squareBlockY, 0 ),
            new Vector3 ( 0, squareBlockY, 0 )
        };

        var result = squareBlockVectorArray[index];
        replayInfo.blockVectorInSquareList.AddLast ( result );

        return result;
    }

    public int GetitemIndex (int itemListCount, bool isObstacleAppear, GMZigZagReplayInfo replayInfo) {
        var result = Random.Range ( 0, itemListCount );
        replayInfo.itemIndexList.AddLast ( result );
        return result;
    }

    public void SetProperty (GMZigZagBlockItem blockItem, GMZigZagReplayInfo replayInfo) {
        var isChangeProp = Random.Range ( 0f, 1f );
        var prop = GMZigZagBlockItem.propEnum.STANDARD;
        var dispProp = GMZigZagBlockItem.displayPropEnum.STANDARD;

        // Float Random.Range includes both ends. At or below rateChangeSpeedMarks a marked cube is
        // chosen; otherwise both properties stay STANDARD but are still recorded.
        if ( isChangeProp <= GMZigZagDefine.rateChangeSpeedMarks ) {
            var ranProp = Random.Range ( 1, 4 );
            dispProp = (GMZigZagBlockItem.displayPropEnum)(ranProp);

            blockItem.SetCubeDisplayProp ( dispProp );

            // The physical property takes the same numeric value as the displayed one (2 gives 2),
            // except that a RANDOM display draws 1 or 2 instead.
            prop = (GMZigZagBlockItem.propEnum)(dispProp);
            if ( dispProp == GMZigZagBlockItem.displayPropEnum.RANDOM ) {
                var subRanProp = Random.Range ( 1, 3 );
                prop = (GMZigZagBlockItem.propEnum)(subRanProp);
            }

        }

        replayInfo.displayPropList.AddLast ( dispProp );
        replayInfo.propList.AddLast ( prop );

        blockItem.SetCubeProp ( prop );
    }

    public float GetTappedTimer () {
        return 0f;
    }

    public void RemoveTappedTimer () {
    }
}
