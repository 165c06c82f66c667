/*
 * Base for prefab views that pass themselves to a callback when a wired button is clicked or
 * long-tapped. InitCaller only runs SetComponent, which sets its flag on the first call and
 * returns early on later calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class BaseDataView : PrefabBehaviour {

    private bool isSetComponent;

    /// <summary>
    /// データの渡し先を指定する
    /// </summary>
    /// <param name="caller">Caller.</param>
    public void InitCaller(GameObject caller)
    {
        SetComponent();
    }

    /// <summary>
    /// プレハブのコンポーネントをセットする
    /// </summary>
    private void SetComponent()
    {
        if (isSetComponent == true)
        {
            return;
        }
        isSetComponent = true;
    }

    /// <summary>
    /// The null check on cb runs at click time, not here, so a null cb is accepted and the click
    /// then does nothing.
    /// </summary>
    public void InitBtn(ButtonComponent btn, Action<BaseDataView> cb)
    {
        btn.BtnInit(() =>
        {
            if (cb != null)
            {
                cb(this);
            }
        }, ButtonComponent.Trigger.OnClick);
    }

    public void InitBtn(LongTapContents btn, Action<BaseDataView> cb)
    {
        btn.Init(() =>
        {
            if (cb != null)
            {
                cb(this);
            }
        });
    }
}
