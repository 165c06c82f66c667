/*
 * Keeps exactly one tab selected among the views that subclasses create in CreateTabDataView. Init
 * builds the views and selects firstCatNo; a tab press selects that tab, then calls the callback.
 * tabDataViewDic must hold a view for every category number used, or the lookups throw.
 */
namespace Lanbeno.Component
{
 using UnityEngine;
 using System;
 using System.Collections.Generic;

  /// <summary>
  /// タブコンポーネント
  /// </summary>
  public abstract class TabComponent : PrefabBehaviour
  {
    [SerializeField]
    protected Transform trParent;
    [SerializeField]
    protected GameObject objSelectedFrame;

    protected int currentCatNo;
    protected Action<int> callbackOnTab;

    protected Dictionary<int, TabDataView> tabDataViewDic;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="firstCatNo">最初に選択されるデッキタブのカテゴリ番号</param>
    public virtual void Init(Action<int> callback, int firstCatNo = 1)
    {

      this.callbackOnTab = callback;
      this.currentCatNo = firstCatNo;

      CreateTabDataView();

      //既に選択されている状態を設定しておく。
      SetSelectedTab(currentCatNo);
    }

    /// <summary>
    /// 選択状態のタブを設定する
    /// </summary>
    public virtual void SetSelectedTab(int selectedDeckNo)
    {
      //以前の選択タブを選択解除する。
      tabDataViewDic[currentCatNo].SetTabActive(false);

      currentCatNo = selectedDeckNo;

      //対象のタブを選択する。
      tabDataViewDic[currentCatNo].SetTabActive(true);

      //選択中のタブへ移動する
      this.objSelectedFrame.transform.SetParent(tabDataViewDic[currentCatNo].transform);
      this.objSelectedFrame.transform.position = tabDataViewDic[currentCatNo].transform.position;
      this.objSelectedFrame.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// タブボタン押下時
    /// </summary>
    /// <param name="baseDataView">デッキタブのView</param>
    protected void OnTabButton(BaseDataView baseDataView)
    {
      var tabDataView = (TabDataView)baseDataView;

      SetSelectedTab(tabDataView.catNo);

      // The selection is updated first, so the callback receives the new category.
      callbackOnTab(currentCatNo);
    }

    /// <summary>
    /// デッキタブ生成
    /// </summary>
    protected abstract void CreateTabDataView();
  }
}
