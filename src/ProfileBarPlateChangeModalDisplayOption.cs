/*
 * Display option for the plate picker that carries two callbacks taking a plate id: one to preview
 * a selection, and one for the confirm button. It passes no success callback to its base option.
 */
using UnityEngine;
using System;

/// <summary>
/// プレート変更モーダルの表示オプション.
/// </summary>
public class ProfileBarPlateChangeModalDisplayOption : ProfileChangeBaseModalDisplayOption
{
    /// <summary>
    /// ゲッター(プレート選択時のコールバック).
    /// </summary>
    public Action<int> onSelectPlate { get; private set; }

    /// <summary>
    /// ゲッター(OKボタン時のコールバック).
    /// </summary>
    public Action<int> onClickedConfirm { get; private set; }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
	public ProfileBarPlateChangeModalDisplayOption(string prefabPath, Action<int> onSelectPlate = null, Action<int> onClickedConfirm = null) : base(prefabPath, null)
	{
        // Either callback may be null, since both parameters default to null.
        this.onSelectPlate = onSelectPlate;
        this.onClickedConfirm = onClickedConfirm;
    }
}
