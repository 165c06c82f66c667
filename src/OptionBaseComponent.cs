/*
 * Base for option controls. Subclasses use isActive to gate value writes and supply their own init
 * and reset.
 */
using UnityEngine;

public abstract class OptionBaseComponent : ContentsBehaviour
{
	// アクション関する情報
	//----------定義
	public bool isActive = false;

	// 初期化
	public abstract void Init();

	// オプションのリセット
	public abstract void OnResetDefault();
}
