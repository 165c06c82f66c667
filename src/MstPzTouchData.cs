/*
 * Master-data record for the touch puzzle: the constructor reads one AppData row into read-only
 * properties by key, converting each value with a cast. Two keys arrive as comma-separated strings
 * and are parsed into int arrays. The values cover the time limit, stage size and count, bottom-up
 * timing and scoring.
 */
using UnityEngine;
using System;

#region RESPONSE
public class MstPzTouchData : MstBaseData {

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="data">Data.</param>
	public MstPzTouchData(AppData data)
	{
		SetData(data);
	}

	#region GETTER/SETTER

	public int balanceId
	{
		get;
		private set;
	}

	public float totalTimeLimit
	{
		get;
		private set;
	}

	public int stageCount
	{
		get;
		private set;
	}

	public int stageWidth
	{
		get;
		private set;
	}

	public int stageHeight
	{
		get;
		private set;
	}

	public float bottomUpTime
	{
		get;
		private set;
	}

	public int bottomUpFasterCount
	{
		get;
		private set;
	}

	public int puzzleCount
	{
		get;
		private set;
	}

	public int[] bigPuzzleGroup
	{
		get;
		private set;
	}

	public int[] bigPuzzleId
	{
		get;
		private set;
	}

	public int bigPuzzleClearBonus
	{
		get;
		private set;
	}

	public int basePoint
	{
		get;
		private set;
	}

	public int comboAddPoint
	{
		get;
		private set;
	}

	public int allClearBonus
	{
		get;
		private set;
	}

	public int maxTapCount
	{
		get;
		private set;
	}
		#endregion

		#region OVERRRIDE
		
	public override void SetData(AppData param)
	{
		// The assignments run in order, so if one conversion throws, the properties before it are
		// already set.
		balanceId = (int)param ["balance_id"];
		totalTimeLimit = (float)param ["total_time_limit"];
		stageCount = (int)param ["stage_count"];
		stageWidth = (int)param ["stage_width"];
		stageHeight = (int)param ["stage_height"];
		bottomUpTime = (float)param ["bottom_up_time"];
		bottomUpFasterCount = (int)param ["bottom_up_faster_count"];
		puzzleCount = (int)param ["puzzle_count"];
		// getArrayByString turns "3,5,8" into [3, 5, 8].
		bigPuzzleGroup = getArrayByString ((string)param["big_puzzle_group"]);
		bigPuzzleId = getArrayByString ((string)param["big_puzzle_id"]);
		bigPuzzleClearBonus = (int)param["big_puzzle_clear_bonus"];
		basePoint = (int)param["base_point"];
		comboAddPoint = (int)param["combo_add_point"];
		allClearBonus = (int)param["all_clear_bonus"];
		maxTapCount = (int)param ["max_tap_count"];
	}
	#endregion

	#region PRIVATE
	private int[] getArrayByString(string str)
	{
		// Split keeps empty pieces, so an empty string or "1,,2" yields a piece that int.Parse
		// rejects with FormatException, and a null string fails on Split.
		var strAry = str.Split (',');
		int[] intAry = new int[strAry.Length];
		for (int i = 0; i < strAry.Length; i++)
		{
			intAry [i] = int.Parse (strAry [i]);
		}
		return intAry;
	}
	#endregion
}	// class MstPzTouchData
#endregion
