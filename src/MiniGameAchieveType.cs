/*
 * A button component that passes its serialized achievement rank to the callback on each click,
 * once Init has stored the callback and registered the click handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MiniGameAchieveType : PrefabBehaviour
{
	public enum ACHIEVE_TYPE
	{
		NONE,	//準備中
		SCORE_C,
		SCORE_B,
		SCORE_A,
		SCORE_S,
		CLEAR_C,
		CLEAR_B,
		CLEAR_A,
		CLEAR_S,
	}

    [SerializeField]
    ACHIEVE_TYPE achieveType;
    [SerializeField]
    public ButtonComponent btnComponent;

    Action<ACHIEVE_TYPE> callback;

    public void Init(Action<ACHIEVE_TYPE> callback)
    {
        this.callback = callback;
        this.btnComponent.BtnInit(OnPushAchieveRank, ButtonComponent.Trigger.OnClick);       
    }

    /// <summary>
    /// 実績ランクボタンを押した時の処理
    /// </summary>
    void OnPushAchieveRank()
    {
        // Init must run before the first click, since the callback is only set there.
        callback(achieveType);
    }
}
