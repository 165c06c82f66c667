/*
 * Replays a recorded course. It has the same methods as GMZigZagRandomInfo, but each one returns
 * the head of its own list, removes it and ignores the other arguments. Calls must come in the
 * same order and number as when recording; reading an empty list dereferences a null First and
 * throws. Tapped times are added with AddTimeToTimerList and read without removal until
 * RemoveTappedTimer is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMZigZagReplayInfo : GMZigZagGameInfo {

    public LinkedList<float> tappedTimerList = new LinkedList<float>();
    public LinkedList<bool> isSquareList = new LinkedList<bool>();
    public LinkedList<bool> isSpecialList = new LinkedList<bool>();
    public LinkedList<int> createCubesCountList = new LinkedList<int>();
    public LinkedList<Vector3> blockVectorList = new LinkedList<Vector3>();
    public LinkedList<int> obstacleAppearBlockIndexList = new LinkedList<int>();
    public LinkedList<int> cubesCountInLeftAndUpperBlockList = new LinkedList<int>();
    public LinkedList<Vector3> blockVectorInSquareList = new LinkedList<Vector3>();
    public LinkedList<int> itemIndexList = new LinkedList<int>();
    public LinkedList<GMZigZagBlockItem.propEnum> propList = new LinkedList<GMZigZagBlockItem.propEnum>();
    public LinkedList<GMZigZagBlockItem.displayPropEnum> displayPropList = new LinkedList<GMZigZagBlockItem.displayPropEnum>();

    public GMZigZagReplayInfo () { }

    /// <summary>
    /// GMZigZagRandomInfo does not append to this list or to isSpecialList, so both must already
    /// hold values before replay.
    /// </summary>
    public bool GetIfRoadKindSquare () {
        var result = isSquareList.First.Value;
        isSquareList.RemoveFirst ();
        return result;
    }

    public bool GetIfRoadKindSpecial () {
        var result = isSpecialList.First.Value;
        isSpecialList.RemoveFirst ();
        return result;
    }

    public int GetCreateCubesCount (GMZigZagReplayInfo replayInfo) {
        var result = createCubesCountList.First.Value;
        createCubesCountList.RemoveFirst ();
        return result;
    }

    public Vector3 GetBlockVector (bool isCreatedBlockExist, bool isSpecialCourse, GMZigZagReplayInfo replayInfo) {
        var result = blockVectorList.First.Value;
        blockVectorList.RemoveFirst ();
        return result;
    }

    public int GetObstacleAppearBlockIndex (GMZigZagReplayInfo replayInfo) {
        var result = obstacleAppearBlockIndexList.First.Value;
        obstacleAppearBlockIndexList.RemoveFirst ();
        return result;
    }

    public int GetCubesCountInLeftAndUpperBlock (GMZigZagReplayInfo replayInfo) {
        var result = cubesCountInLeftAndUpperBlockList.First.Value;
        cubesCountInLeftAndUpperBlockList.RemoveFirst ();
        return result;
    }

    /// <summary>
    /// The index is ignored: the square's vectors come back in recorded order.
    /// </summary>
    public Vector3 GetBlockVectorInSquare (int index, GMZigZagReplayInfo replayInfo) {
        var result = blockVectorInSquareList.First.Value;
        blockVectorInSquareList.RemoveFirst ();
        return result;
    }

    public int GetitemIndex (int itemListCount, bool isObstacleAppear, GMZigZagReplayInfo replayInfo) {
        var result = itemIndexList.First.Value;
        itemIndexList.RemoveFirst ();
        return result;
    }

    /// <summary>
    /// Pops the display property and the property together; the random source appends both on every
    /// call, so the two lists stay aligned.
    /// </summary>
    public void SetProperty (GMZigZagBlockItem blockItem, GMZigZagReplayInfo replayInfo) {
        var dispProp = displayPropList.First.Value;
        displayPropList.RemoveFirst ();
        var prop = propList.First.Value;
        propList.RemoveFirst ();

        blockItem.SetCubeDisplayProp ( dispProp );
        blockItem.SetCubeProp ( prop );
    }

    #region タイマー関係

	public void AddTimeToTimerList( float timer ) {
		tappedTimerList.AddLast ( timer );
	}

    /// <summary>
    /// Peeks without removing; an empty list gives float.MaxValue instead of throwing.
    /// </summary>
    public float GetTappedTimer () {
        if ( tappedTimerList.Count == 0 )
            return float.MaxValue;

        var result = tappedTimerList.First.Value;
        return result;
    }

    /// <summary>
    /// Advances to the next tapped time; on an empty list, LinkedList.RemoveFirst throws
    /// InvalidOperationException.
    /// </summary>
    public void RemoveTappedTimer () {
        tappedTimerList.RemoveFirst ();
    }

    #endregion
}
