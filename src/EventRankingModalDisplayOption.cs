//========================================
// ギルドランキングフレームのモーダル 操作クラス
//========================================

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// モーダル / ギルドランキングフレームのモーダル 操作クラス
/// </summary>
public class EventRankingModalDisplayOption : ModalDisplayOption
{
	/// <summary>
	/// Carries only the prefab path; no extra settings beyond the base option.
	/// </summary>
	public EventRankingModalDisplayOption(string prefabPath) : base(prefabPath)
	{
	}
}
