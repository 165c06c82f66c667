/*
 * Holds one user rank master row: the rank, its required experience, the maximum HP and an
 * optional list of further unlock ids. The list is created once and reused across SetData calls.
 * It is cleared and refilled only when other_unlock_id is present and non-empty, so a later call
 * without that value keeps the ids from an earlier one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// DBマスター：user_rank
/// </summary>
public class MstUserRankData : MstBaseData
{
	public MstUserRankData( AppData data ) { SetData( data ); }

	public int rank { get; private set; }						//< ユーザランク
	public int exp { get; private set; }						//< 必要経験値
	public int hpMax { get; private set; }						//< 最大HP
	public List<int> otherUnlockId { get; private set; }		//< その他解放ID

	public override void SetData( AppData appData )
	{
		rank		= (int)appData["rank"];
		exp			= (int)appData["exp"];
		hpMax		= (int)appData["hp_max"];

		// 値なし（nullexception 回避）
		if( otherUnlockId == null )
		{
			otherUnlockId = new List< int >();
		}
		
		if( appData.ContainsKey( "other_unlock_id" ) )
		{
			SetOtherUnlockIds( (string)appData[ "other_unlock_id" ] );
		}
	}

	private void SetOtherUnlockIds( string ids )
	{
		// 空でOK
		if( string.IsNullOrEmpty( ids ) ){ return; }

		otherUnlockId.Clear();

		string[] split = ids.Split( ',' );
		for( int i = 0; i < split.Length; i++ )
		{
			// Parsing works as in MstUnlockData: "2,2,7" gives [2, 7], and a non-numeric token
			// makes int.Parse throw.
			int val = int.Parse( split[ i ] );
			
			// 既に追加されている
			if( otherUnlockId.Contains( val ) ){ continue; }
			
			otherUnlockId.Add( val );
		}
	}
}
