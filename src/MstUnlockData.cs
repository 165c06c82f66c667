/*
 * Holds one unlock master row and offers static lookups used when checking unlock state. SetData
 * reads the scalar columns and parses the comma-separated condition id string into a list, keeping
 * first-seen order and dropping repeats. The static helpers read shared caches: GetCondition looks
 * up a condition row by id, and IsUnlockByEventItem checks the user's event episode row.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 解放マスター
/// </summary>
public class MstUnlockData : MstBaseData
{
	public MstUnlockData( AppData data ) { SetData( data ); }

	public int unlockId { get; private set; }				//< 解放ID
	public int unlockType { get; private set; }				//< 解放対象種別
	public int unlockTargetId { get; private set; }			//< 解放対象ID
	public List<int> unlockConditionIds { get; private set; }
															//< 解放条件ID
	public string description { get; private set; }			//< 解放方法

	public override void SetData( AppData appData )
	{
		unlockId			= (int)appData[ "unlock_id" ];		
		unlockType			= (int)appData[ "unlock_type" ];
		unlockTargetId		= (int)appData[ "unlock_target_id" ];

		// A new list is made on every call, so ids from an earlier SetData never survive, and an
		// empty column still leaves an empty list rather than null.
		unlockConditionIds	= new List<int>();		// 毎回初期化することに注意
		SetConditionIds( (string)appData[ "unlock_condition_ids" ] );

		description			= (string)appData[ "description" ];
	}

	private void SetConditionIds( string ids )
	{
		// 空でOK
		if( string.IsNullOrEmpty( ids ) ){ return; }

		unlockConditionIds.Clear();

		// For "3,5,3" the loop yields [3, 5]. int.Parse throws a FormatException on any
		// non-numeric token, including the empty token in "3,,5".
		string[] split = ids.Split( ',' );
		for( int i = 0; i < split.Length; i++ )
		{
			int val = int.Parse( split[ i ] );
			
			// 既に追加されている
			if( unlockConditionIds.Contains( val ) ){ continue; }
			
			unlockConditionIds.Add( val );
		}
	}

	/// <summary>
	/// 指定の解放条件情報を取得する
	/// </summary>
	public static MstUnlockConditionData GetCondition( int id )
	{
		// A missing id is logged and answered with null, so callers must check the result.
		if( !Cache.mst.unlockCondition.ContainsKey( id ) )
		{
			AppDebug.LogError( "<color=red>[MstUnlockConditionData] 存在しない解放条件マスタID: " + id + "</color>", "Develop" );
			return null;
		}

		return Cache.mst.unlockCondition[ id ];
	}

	/// <summary>
	/// イベントアイテムを所持することによって解放条件を満たすかどうかを返却する
	/// </summary>
	/// <param name="eventEpisodeId"></param>
	/// <returns></returns>
	public static bool IsUnlockByEventItem( int eventEpisodeId )
	{
		if( !Cache.user.eventEpisodesRow.ContainsKey( eventEpisodeId ) )
		{
			AppDebug.Log( "<color=red>eventEpisodeId:" + eventEpisodeId + " のマスタが存在しない</color>", "Develop" );
			return false;
		}

		// A row that exists but has id 0 counts as not unlocked, the same as a missing row handled
		// above.
		return ( Cache.user.eventEpisodesRow[ eventEpisodeId ].id != 0 );
	}
}
