/*
 * An immutable bundle of the values needed to draw a trust rank gauge, fixed at construction.
 */
using UnityEngine;

/// <summary>
/// 信頼度ランクゲージの表示描画に必要な情報
/// </summary>
public class TrustRankGaugeInfo
{
	public TrustRankGaugeInfo( int afterTrustRank, int remainingExp, float expRatio, int addTrustRankPoint )
	{
		this.afterTrustRank		= afterTrustRank;
		this.remainingExp		= remainingExp;
		// The ratio is clamped to 0–1, so 1.3 is stored as 1.0 and -0.2 as 0.0, which keeps the
		// gauge fill in range.
		this.expRatio			= Mathf.Clamp( expRatio, 0.0f, 1.0f );
		this.addTrustRankPoint	= addTrustRankPoint;
	}

	public int afterTrustRank { get; private set; }								//< 信頼度ランク
	public int remainingExp { get; private set; }								//< 次のランクまでに必要な残りのEXP
	public float expRatio { get; private set; }									//< EXP割合（100%で次のランクへ）
	public int addTrustRankPoint { get; private set; }							//< 信頼度ポイントの増加量（char.chara_trust_rank_pointの増減）
}
