/*
 * Shows six avatar action rates held in the room context as sliders and draws a stacked meter of
 * each rate's share of the total. When the modal appears, it reads the context from the display
 * option and loads each stored integer rate into its slider as a fraction. It then fixes the order
 * of the six entries, draws the meter, and only then marks itself prepared. Each public change
 * handler writes its slider back into the context as an integer percentage and redraws the meter.
 * Calls that arrive before preparation finishes are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アバターのアクション発生率モーダル
/// </summary>
public class RoomAvatarActionRateModal : ModalController
{
    /// <summary>
    /// アクション発生率の表示設定
    /// </summary>
    [System.Serializable]
    private class ActionRateData
    {
        /// <summary>
        /// 表示名
        /// </summary>
        public string name = string.Empty;

        /// <summary>
        /// 色
        /// </summary>
        public Color color = Color.white;

        /// <summary>
        /// 表示用のラベル
        /// </summary>
        public Text txtTitle;

        /// <summary>
        /// 値を変更するスライダー
        /// </summary>
        public Slider slider;

        /// <summary>
        /// アイコン画像
        /// </summary>
        public Image imgIcon;

        /// <summary>
        /// 変更するメータ
        /// </summary>
        public Image imgMeter;
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    private ButtonComponent closeButton;

    /// <summary>
    /// 無表情のアクション
    /// </summary>
    [SerializeField]
    private ActionRateData neutral;

    /// <summary>
    /// 無表情エフェクトのアクション
    /// </summary>
    [SerializeField]
    private ActionRateData neutralEffect;

    /// <summary>
    /// 無言のアクション
    /// </summary>
    [SerializeField]
    private ActionRateData pose;

    /// <summary>
    /// 台詞のアクション
    /// </summary>
    [SerializeField]
    private ActionRateData serif;

    /// <summary>
    /// グッズ完結アクション
    /// </summary>
    [SerializeField]
    private ActionRateData itemAction;

    /// <summary>
    /// 全身連携アクション
    /// </summary>
    [SerializeField]
    private ActionRateData bothAction;

    /// <summary>
    /// ルームのコンテキスト
    /// </summary>
    RoomContext context;

    /// <summary>
    /// 表示の準備を終えているかどうか
    /// </summary>
    private bool isPrepare; 

    /// <summary>
    /// 管理中のパラメータのリスト
    /// </summary>
    private List<ActionRateData> actionRateDataList;

    /// <summary>
    /// モーダルが表示されるタイミング
    /// </summary>
    protected override void ViewActionWillAppear()
    {
        RoomModalDisplayOptionBase option = GetOption<RoomModalDisplayOptionBase>();
        this.context = option.context;
        this.closeButton.BtnInit(() => this.HideModal());
        this.SetOnBackCallback(() => this.HideModal());

        // Each stored rate is on a 0–100 scale. Init colours the icon and meter, sets the label,
        // and moves the slider.
        this.Init(this.neutral, this.context.avatarActionRate.neutral);
        this.Init(this.neutralEffect, this.context.avatarActionRate.neutralEffect);
        this.Init(this.pose, this.context.avatarActionRate.pose);
        this.Init(this.serif, this.context.avatarActionRate.serif);
        this.Init(this.itemAction, this.context.avatarActionRate.itemAction);
        this.Init(this.bothAction, this.context.avatarActionRate.bothAction);
        // The order of this list is the stacking order of the meter segments, so it must match the
        // order the meter images are laid out in.
        this.actionRateDataList = new List<ActionRateData>();
        this.actionRateDataList.Add(this.neutral);
        this.actionRateDataList.Add(this.neutralEffect);
        this.actionRateDataList.Add(this.pose);
        this.actionRateDataList.Add(this.serif);
        this.actionRateDataList.Add(this.itemAction);
        this.actionRateDataList.Add(this.bothAction);
        // SetMeter needs the list above to exist, so it runs only after the list is filled.
        this.SetMeter();
        // The flag is set last, so no handler writes a slider value back into the context while
        // the sliders are still being set up.
        this.isPrepare = true;
        base.ViewActionWillAppear();
    }

    /// <summary>
    /// 表示の初期化
    /// </summary>
    /// <param name="data">表示設定</param>
    /// <param name="rate">アクション発生率</param>
    private void Init(ActionRateData data, int rate)
    {
        UtilComponent.SetImageColor(data.imgIcon, data.color);
        UtilComponent.SetImageColor(data.imgMeter, data.color);
        UtilComponent.SetLabel(data.txtTitle, data.name);
        // Converts a percentage to a fraction; for example, 50 becomes 0.5.
        data.slider.value = (float)rate / 100.0f;
    }

    /// <summary>
    /// メータの設定
    /// </summary>
    private void SetMeter()
    {
        // Sums every slider value, which is the denominator for each meter segment.
        float allRate = 0;
        for (int i = 0; i < this.actionRateDataList.Count; i++)
        {
            allRate += this.actionRateDataList[i].slider.value;
        }

        // With a near-zero total, the division below is skipped. Only the neutral meter is set to
        // full width, and every other meter keeps its current scale.
        if (allRate <= 0.01f)
        {
            this.neutral.imgMeter.rectTransform.SetLocalScaleX(1.0f);
            return;
        }

        // Each meter's X scale is the running sum up to and including its entry, divided by the
        // total. For values 0.2, 0.3 and 0.5, the scales are 0.2, 0.5 and 1.0. The last meter
        // always reaches full width, and Clamp01 keeps rounding from pushing any scale past 1.
        float sliderTypeRate = 0;
        for (int i = 0; i < this.actionRateDataList.Count; i++)
        {
            sliderTypeRate += this.actionRateDataList[i].slider.value;
            this.actionRateDataList[i].imgMeter.rectTransform.SetLocalScaleX(Mathf.Clamp01(sliderTypeRate / allRate));
        }
    }

    /// <summary>
    /// アクション発生率変更通知（無表情）
    /// </summary>
    public void OnChangedValueOfNertral()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        // The cast truncates toward zero, so a slider at 0.337 stores 33.
        this.context.avatarActionRate.neutral = (int)(this.neutral.slider.value * 100.0f);
        this.SetMeter();
    }

    /// <summary>
    /// アクション発生率変更通知（無表情エフェクト）
    /// </summary>
    public void OnChangedValueOfNertralEffect()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        // Same write-back as the neutral handler, for the neutral-effect rate.
        this.context.avatarActionRate.neutralEffect = (int)(this.neutralEffect.slider.value * 100.0f);
        this.SetMeter();
    }

    /// <summary>
    /// アクション発生率変更通知（無言）
    /// </summary>
    public void OnChangedValueOfPose()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        this.context.avatarActionRate.pose = (int)(this.pose.slider.value * 100.0f);
        this.SetMeter();
    }

    /// <summary>
    /// アクション発生率変更通知（台詞）
    /// </summary>
    public void OnChangedValueOfSerif()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        this.context.avatarActionRate.serif = (int)(this.serif.slider.value * 100.0f);
        this.SetMeter();
    }

    /// <summary>
    /// アクション発生率変更通知（グッズ完結）
    /// </summary>
    public void OnChangedValueOfItemAction()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        this.context.avatarActionRate.itemAction = (int)(this.itemAction.slider.value * 100.0f);
        this.SetMeter();
    }

    /// <summary>
    /// アクション発生率変更通知（全身連携）
    /// </summary>
    public void OnChangedValueOfBothAction()
    {
        if (this.isPrepare == false)
        {
            return;
        }

        // Same truncating write-back as the other handlers, for the full-body rate.
        this.context.avatarActionRate.bothAction = (int)(this.bothAction.slider.value * 100.0f);
        this.SetMeter();
    }
}
