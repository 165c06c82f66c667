/*
 * Shows the stage banner before each stage and reports back once the player taps the advance
 * button. The button unlocks only after waitTime seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GMPzTouchStageChangeManager : MonoBehaviour {
    [SerializeField]
    private ButtonComponent btnAdvance;
    [SerializeField]
    private Text txtStageTitle;
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private DoTweenGroup tweenGroup;

    [SerializeField]
    private GameObject[] objFirstStageInactive;

    private System.Action onFinish = null;
    
    public void Next(int stageNumber, System.Action onFinish) {
        this.onFinish = onFinish;

        // Objects in objFirstStageInactive are active only for stage 1.
        var isOver = stageNumber > 1;

        // 表示情報を設定
        UtilComponent.SetLabel(this.txtStageTitle, string.Format("STAGE {0}", stageNumber));
        for (int i = 0; i < objFirstStageInactive.Length; i++) {
            UtilComponent.SetActive(this.objFirstStageInactive[i], !isOver);
        }

        this.btnAdvance.BtnInit(OnAdvanceButton, ButtonComponent.Trigger.OnClick);
        this.btnAdvance.enabled = false;

        // An empty tween used as a timer, which enables the button after waitTime seconds.
        DOTween.To(() =>0, setter => { }, 1, waitTime).OnComplete(()=> this.btnAdvance.enabled = true);

       
        this.tweenGroup.SetActive(true);

        // UIの表示
        UtilComponent.SetActive(this, true);
    }

 
    /// <summary>
    /// 次へ進むボタンの押下時処理
    /// </summary>
    private void OnAdvanceButton() {
        // onFinish is cleared after the call, so extra taps do nothing until Next sets a new
        // callback.
        if (this.onFinish != null) {
            this.onFinish();
            this.onFinish = null;

            // UIの非表示
            UtilComponent.SetActive(this, false);
        }
    }

}
