/// <summary>
/// Holds one row of puzzle-shooting balance settings, read from an AppData record by column name
/// into read-only properties. The constructor fills every property through SetData. Scalar columns
/// are cast to int, and list columns are comma-separated strings that getArrayByString turns into
/// int arrays.
/// </summary>
public class MstPuzzleShootData : MstBaseData
{
	public MstPuzzleShootData(AppData data) { SetData(data); }
	public int balanceId { get; private set; }
	public int[] stageTimeLimit { get; private set; }
	public int[] stageMapId { get; private set; }
	public int stageInitPuzzleCount { get; private set; }
	public int stageClearPuzzleCount { get; private set; }
	public int puzzleCount { get; private set; }
	public int[] puzzleSkillIds { get; private set; }
	public int[] puzzleSkillRatio { get; private set; }
	public int puzzleWildCardRatio { get; private set; }
	public int puzzleSpeedUpCount { get; private set; }
	public int puzzleSpeedUpTimes { get; private set; }
	public int basePoint { get; private set; }
	public int comboAddPoint { get; private set; }
	public int[] bonusStageMapId { get; private set; }
	public int bonusAddPoint { get; private set; }

	public override void SetData( AppData param )
	{
		balanceId						= (int)param["balance_id"];
		stageTimeLimit					= getArrayByString( (string)param["stage_time_limit"] );
		stageMapId						= getArrayByString( (string)param["stage_map_id"] );
		stageInitPuzzleCount			= (int)param["stage_init_puzzle_count"];
		stageClearPuzzleCount			= (int)param["stage_clear_puzzle_count"];
		puzzleCount						= (int)param["puzzle_count"];
		puzzleSkillIds					= getArrayByString( (string)param["puzzle_skill_ids"] );
		puzzleSkillRatio				= getArrayByString( (string)param["puzzle_skill_ratio"] );
		puzzleWildCardRatio				= (int)param["puzzle_wildcard_ratio"];
		puzzleSpeedUpCount				= (int)param["puzzle_speed_up_count"];
		puzzleSpeedUpTimes				= (int)param["puzzle_speed_up_times"];
		basePoint						= (int)param["base_point"];
		comboAddPoint					= (int)param["combo_add_point"];
		bonusStageMapId					= getArrayByString( (string)param["bonus_stage_map_id"] );
		bonusAddPoint					= (int)param["bonus_add_point"];
	}

	private int[] getArrayByString( string str )
	{
		// Splits on commas and parses each piece, so "10,20,30" gives {10,20,30}. A piece that is
		// not an integer makes int.Parse throw a FormatException.
		string[] tmp = str.Split( ',' );
		int[] ret = new int[tmp.Length];
		for( int i = 0; i < tmp.Length; i++ )
		{
			ret[i] = int.Parse( tmp[i] );
		}
		return ret;
	}
}
