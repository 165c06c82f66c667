/*
 * Holds one balance-tap minigame settings record. The constructor passes the row to SetData, which
 * reads the balance_id, turn_time, all_success_bonus and base_point keys and casts them to int or,
 * for base_point, float.
 */
using UnityEngine;

/// <summary>
/// バランスタップゲーム設定データ
/// </summary>
public class MstMiniGameBalanceTapGame : MstBaseData
{
	/// ID
	public int id { private set; get; }
	/// 制限時間
	public int turnTime { private set; get; }
	/// 全正解ボーナス
	public int allSuccessBonus { private set; get; }
	/// 基礎ポイント
	public float basePoint { private set; get; }

	//コンストラクタ
	public MstMiniGameBalanceTapGame( AppData data )
	{
		SetData( data );
	}

	//データセット
	public override void SetData( AppData appData )
	{
		this.id = (int)appData[ "balance_id" ];
		this.turnTime = (int)appData[ "turn_time" ];
		this.allSuccessBonus = (int)appData[ "all_success_bonus" ];
		this.basePoint = (float)appData[ "base_point" ];
	}
}
