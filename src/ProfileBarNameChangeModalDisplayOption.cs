using UnityEngine;
using System;

/// <summary>
/// 店名変更モーダルの表示オプション.
/// </summary>
public class ProfileBarNameChangeModalDisplayOption : ProfileChangeBaseModalDisplayOption
{
    /// <summary>
    /// ゲッター.
    /// </summary>
    /// <value>The changed plate.</value>
    public Action changedPlate { get; private set; }

    //--------------------- Update by code here.
    /// <summary>
    /// コンストラクタ.
    /// </summary>
	public ProfileBarNameChangeModalDisplayOption(string prefabPath, Action successCallback = null, Action changedPlate = null) : base(prefabPath, successCallback)
	{
		// Called after a plate is confirmed in the plate pop-up; may be null.
		this.changedPlate = changedPlate;
	}

}
