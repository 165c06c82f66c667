/*
 * Shows one tab in either a selected or unselected look, with a label for each. A button press
 * passes this view to the callback given to Init, whose type fits TabComponent.OnTabButton.
 */
namespace Lanbeno.Component
{
  using UnityEngine;
  using System;
  using UnityEngine.UI;

  /// <summary>
  /// デッキタブのDataView
  /// </summary>
  public class TabDataView : BaseDataView
  {
    [SerializeField]
    private ButtonComponent btnTab;

    [SerializeField]
    private GameObject objSelectedTab;

    [SerializeField]
    private GameObject objUnselectedTab;

    [SerializeField]
    private Text txtUnSelectedCatNo;

    [SerializeField]
    private Text txtSelectedCatNo;

    public int catNo { get; private set; }

    private Action<BaseDataView> callback;

    public override void Awake()
    {
      // The button is wired before the base Awake runs.
      btnTab.BtnInit((OnTabButton), ButtonComponent.Trigger.OnClick);

      base.Awake();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="catNo">デッキカテゴリ番号</param>
    /// <param name="txtUnselected">非選択時表示テキスト</param>
    /// <param name="txtSelected">選択時表示テキスト</param>
    /// <param name="callback">コールバック</param>
    public void Init(int catNo, string txtUnselected, string txtSelected, Action<BaseDataView> callback = null)
    {
      this.callback = callback;

      this.catNo = catNo;

      // Every tab starts unselected until TabComponent selects one.
      SetTabActive(false);

      SetData(txtUnselected, txtSelected);
    }

    /// <summary>
    /// データのセット
    /// </summary>
    /// <param name="txtUnselected">非選択時表示テキスト</param>
    /// <param name="txtSelected">選択時表示テキスト</param>
    private void SetData(string txtUnselected, string txtSelected)
    {
      UtilComponent.SetLabel(txtUnSelectedCatNo, txtUnselected);
      UtilComponent.SetLabel(txtSelectedCatNo, txtSelected);
    }

    /// <summary>
    /// タブの活性、非活性制御
    /// </summary>
    /// <param name="isShow">true : 活性、false : 非活性</param>
    public void SetTabActive(bool isShow)
    {
      // Exactly one of the two state objects is shown.
      UtilComponent.SetActive(objSelectedTab, isShow);
      UtilComponent.SetActive(objUnselectedTab, isShow == false);
    }

    private void OnTabButton()
    {
      // A tab initialised without a callback ignores presses.
      if (callback == null) { return; }

      callback(this);
    }
  }
}
