/*
 * Shows a passive skill's message and moves this object along an iTween path from its current
 * world position to trMovePos and back. The move takes three seconds at a linear pace, then the
 * callback passed to Initialize is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 受動スキルカットイン用クラス
/// <para>受動スキルが発動時にスキルのメッセージを表示する</para></summary>
public class GMPassiveSkillCutIn : MonoBehaviour
{
    /// <summary>スキルメッセージのテキストコンポーネント</summary>
    [SerializeField]
    private Text txtSkillMessage;

    /// <summary>オブジェクトを動かしていく目標地点のトランスフォーム</summary>
    [SerializeField]
    private Transform trMovePos;

    /// <summary>カットイン終了時に実施するコールバック</summary>
    private Action finishSkillShow;

    /// <summary>受動スキルカットインを初期化する</summary>
    /// <param name="skillText">スキルメッセージ</param>
    /// <param name="finishSkillShow">スキルカットイン終了時のコールバックメソッド</param>
    public void Initialize(string skillText, Action finishSkillShow) {
        // The callback is stored before the move starts, so it is already set when the path ends.
        this.finishSkillShow = finishSkillShow;
        txtSkillMessage.text = skillText;
        MoveObject();
    }

    /// <summary>
	/// オブジェクトを動かす
    /// <para>iTweenを使用し指定座標まで移動して戻す</para></summary>
    private void MoveObject()
    {
        Vector3 defaultPos = this.gameObject.transform.position;
        Vector3[] paths = new Vector3[] { defaultPos, trMovePos.position, defaultPos };

        // iTween calls the completion method by name on this object, so the string must match
        // FinishSKillShow exactly; renaming either breaks the callback.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "path", paths,
            "time", 3.0f,
            "easeType", iTween.EaseType.linear,
            "oncomplete", "FinishSKillShow"
            ));
    }

    /// <summary>スキルカットイン終了時に実施するコールバック</summary>
    public void FinishSKillShow()
    {
        this.finishSkillShow();
    }

    void Update()
    {
    }
}
