using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヘルプのカテゴリー内容の表示コンテンツ
/// </summary>
public class HelpCategoryDataView : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    /// <summary>
    /// Text: ヘルプ項目のタイトル名表示
    /// </summary>
    [SerializeField]
    Text detailTitleName;

    /// <summary>
    /// ButtonComponent: 押したボタン
    /// </summary>
    [SerializeField]
    ButtonComponent btn;

    //==============================
    // インスタンス変数

    /// <summary>
    /// コールバック
    /// </summary>
    System.Action<int> callback;

    /// <summary>
    /// help_detailId 押したボタンのID
    /// </summary>
    public int help_detailId { get; private set; }

    //==============================
	// メソッド

	public void Init(string detailTitle, int detailId, System.Action<int> callback)
    {
        // The button plays the DONE sound and reports this row's help id to the callback.
        btn.BtnInit(
            new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, OnTapButton),
            ButtonComponent.Trigger.OnClick);
        UtilComponent.SetLabel(detailTitleName, detailTitle);
        help_detailId = detailId;
        this.callback = callback;
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    void OnTapButton()
    {
        // The callback is not null-checked, so Init must get a non-null callback before the button
        // can be tapped.
        callback(help_detailId);
    }
}
