/*
 * Runs a result-screen presentation as a step machine driven once per frame. Init stores the
 * result data and wires the skip and OK buttons, and StartAnimation enters the first step. Update
 * then calls a virtual handler for currentStep, and most handlers move on by one enum value. The
 * gold step counts a label up over time, while the user-exp step is moved on by gauge and tween
 * completion callbacks that loop once for each rank gained. The skip flag makes the gold and exp
 * steps jump to their final values, and after the last step the OK button appears and the screen
 * waits for OK to invoke the finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReceptionResultAnimationBase : PrefabBehaviour
{
    [SerializeField]
    protected float animBaseGoldSeconds = 2.0f;
    [SerializeField]
    protected float animGetGoldSeconds  = 2.0f;

    protected bool isSkip
    {
        get; private set;
    }

    protected bool isFinish
    {
        get; private set;
    }

    protected ReceptionContext context
    {
        get; private set;
    }

    protected ReceptionResultTopInfo topInfo
    {
        get; private set;
    }

    protected Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice
    {
        get; private set;
    }

    protected STEP currentStep
    {
        get; private set;
    }

    [HeaderAttribute("USER_EXP, USER_RANK_UP:ユーザー経験値上昇&ユーザーランクアップ演出")]
    [SerializeField]
    protected GaugeComponent userExpGauge;
    [SerializeField]
    protected Text txtUserRank;
    [SerializeField]
    protected TweenAlphaTo tweenAlphaUserRankUp;

    /// <summary>
    /// Ranks gained (after minus before rank); UserExpGaugeAnimationEnd compares it with
    /// currentOverflowUserRank to decide whether to play another rank-up.
    /// </summary>
    protected int maxOverflowUserRank;
    protected int currentOverflowUserRank;

    /// <summary>
    /// Final gauge fill within the after-rank's exp band, as a fraction computed by InitUserExp.
    /// </summary>
    protected float userExpGaugeEnd;

    [SerializeField]
    protected UserExpFillAmountEventHandler expFillAmountHndl;


    [HeaderAttribute("GOLD:ゴールド演出")]
    [SerializeField]
    protected Text txtGetGold;

    protected float animGoldTimer;
    protected int showGold;

    protected GOLD_ANIM_STATUS goldAnimStatus;

    // お知らせ表示が必要かどうか
    protected bool isShowNotice = false;

    [SerializeField] ButtonComponent skipButton;
    [SerializeField] ButtonComponent okButton;

    Action callbackFinish;

    /// <summary>
    /// Leaves the step at PREPARE, which Update has no case for, so nothing animates until
    /// StartAnimation is called.
    /// </summary>
    public void Init(
        ReceptionContext context,
        ReceptionResultTopInfo topInfo,
        Action callbackFinish,
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
    {
        this.context               = context;
        this.topInfo               = topInfo;
        this.callbackFinish        = callbackFinish;
        this.availableMiniGameVoice = availableMiniGameVoice;

        ResetStep();

        skipButton.BtnInit (OnSkip, ButtonComponent.Trigger.OnClick);
        okButton.BtnInit   (OnOk,   ButtonComponent.Trigger.OnClick);

        // Re-arms OnOk so callbackFinish can fire once for this run.
        isFinish = false;
    }

    public void StartAnimation()
    {
        currentStep = STEP.START_APPEAR;
    }

    public virtual void Update()
    {
        if (isFinish) return;

        switch (currentStep)
        {
            case STEP.START_APPEAR:
                StartAppear();
                break;

            case STEP.APPEAR:
                Appear();
                break;

            case STEP.START_TITLE:
                StartTitle();
                break;

            case STEP.TITLE:
                Title();
                break;

            case STEP.START_SCORE:
                StartScore();
                break;

            case STEP.SCORE:
                Score();
                break;

            case STEP.START_GRADE:
                StartGrade();
                break;

            case STEP.GRADE:
                Grade();
                break;

            case STEP.START_SATISFACTION:
                StartSatisfaction();
                break;

            case STEP.SATISFACTION:
                Satisfaction();
                break;
            
            case STEP.START_GOLD:
                StartGold();
                break;

            case STEP.GOLD:
                Gold();
                break;

            case STEP.START_USER_EXP:
                StartUserExp();
                break;

            case STEP.USER_EXP:
                UserExp();
                break;

            case STEP.START_USER_RANK_UP:
                StartUserRankUp();
                break;

            case STEP.USER_RANK_UP:
                UserRankUp();
                break;

            case STEP.START_ITEM:
                StartItem();
                break;

            case STEP.ITEM:
                Item();
                break;

            case STEP.FINISH:
                Finish();
                break;
        }
    }

    void ResetStep()
    {
        currentStep = STEP.PREPARE;
    }

    /// <summary>
    /// Relies on the declaration order of STEP, so each START step is followed by its own handler
    /// and then by the next START step.
    /// </summary>
    protected void NextStep()
    {
        currentStep = currentStep + 1;
    }

    protected virtual void StartAppear()
    {
        NextStep();
    }

    protected virtual void Appear()
    {
        NextStep();
    }

    protected virtual void StartTitle()
    {
        NextStep();
    }

    protected virtual void Title()
    {
        NextStep();
    }

    protected virtual void StartScore()
    {
        AppMgrs.audio.PlaySe("se_gm_result_score", null, Cache.CACHE_TYPE.PANEL);
        NextStep();
    }

    protected virtual void Score()
    {
        NextStep();
    }

    protected virtual void StartGrade()
    {
        NextStep();
    }

    protected virtual void Grade()
    {
        NextStep();
    }

    protected virtual void StartSatisfaction()
    {
        NextStep();
    }

    protected virtual void Satisfaction()
    {
        NextStep();
    }

    protected virtual void StartGold()
    {
        // Restarts the count-up clock so Gold measures time from this step.
        animGoldTimer = 0;
        NextStep();
    }

    protected virtual void Gold()
    {
        if (isSkip)
        {
            UtilComponent.SetActive(txtGetGold, true);
            // The "#,0" format groups thousands, so 12345 shows as ＋12,345.
            UtilComponent.SetLabel(txtGetGold, string.Format("＋{0:#,0}", topInfo.getGameCoin));
            goldAnimStatus = GOLD_ANIM_STATUS.RESULT_GOLD;

            NextStep();
            return;
        }

        // Example: with animGetGoldSeconds 2.0 and getGameCoin 1000, the label shows 250 after
        // 0.5s; once the timer reaches 2.0 it shows exactly 1000 and the step moves on, so
        // truncation never leaves the final value short.
        animGoldTimer += Time.deltaTime;
        goldAnimStatus = GOLD_ANIM_STATUS.GET_GOLD;

        if (goldAnimStatus.Equals(GOLD_ANIM_STATUS.GET_GOLD))
        {
            if (animGoldTimer < animGetGoldSeconds)
            {
                showGold = (int)((animGoldTimer / animGetGoldSeconds) * topInfo.getGameCoin);
            }
            else
            {
                showGold = topInfo.getGameCoin;
                animGoldTimer = 0;
                NextStep();
            }

            UtilComponent.SetLabel(txtGetGold, string.Format("＋{0:#,0}", showGold));
        }
    }

    protected virtual void StartUserExp()
    {
        // Reads values set by InitUserExp; if any rank is gained, the first fill runs to the top
        // of the bar and later fills come from UserRankUpAnimationEnd.
        var targetGauge = userExpGaugeEnd;

		if (maxOverflowUserRank > 0)
		{
			targetGauge = 1.0f;
		}

        userExpGauge.Set(targetGauge, UserExpGaugeAnimationEnd);

        NextStep();
    }

    protected virtual void UserExp()
    {
        // Without skip this does nothing each frame, because the gauge callbacks move the step on;
        // with skip the bar jumps to its final fill and the label to the after rank.
        if (isSkip)
        {
            var targetGauge = userExpGaugeEnd;
            userExpGauge.ForceSet(targetGauge);

            UtilComponent.SetLabel(txtUserRank, topInfo.afterUserRank, false);

            NextStep();
        }
    }

    protected virtual void StartUserRankUp()
    {
        NextStep();
    }

    protected virtual void UserRankUp()
    {
        // Requests the notice once and stays in this step until the notice's completion callback
        // moves it on.
        if (!isShowNotice)
        {
            isShowNotice = true;
            AppMgrs.notice.ShowNotice(() => {
                NextStep();
            }, new List<string>() { "user_rank_up" });
        }
    }

    protected virtual void StartItem()
    {
        // Jumps straight to FINISH, so ITEM is not reached through this handler.
        currentStep = STEP.FINISH;
    }

    protected virtual void Item()
    {
        NextStep();
    }

    void Finish()
    {
        UtilComponent.SetActive(skipButton, false);
        UtilComponent.SetActive(okButton,   true);

        // Back to PREPARE, which Update ignores, so the screen holds until OK is pressed.
        ResetStep();
    }

    void OnSkip()
    {
        // Only sets the flag; Gold and UserExp act on it on their next frame.
        if (isSkip) return;

        isSkip = true;
    }

    void OnOk()
    {
        // Guards against repeated taps invoking callbackFinish more than once.
        if (isFinish) return;

        isFinish = true;

        callbackFinish();
    }

    /// <summary>
    /// Sets the starting gauge, the final fill and the rank count that START_USER_EXP and the gauge
    /// callbacks read.
    /// </summary>
    protected void InitUserExp()
    {
		UtilComponent.SetLabel(txtUserRank, topInfo.beforeUserRank, false);

        // At or above the top rank the bar is shown full and no rank-up loop runs.
        if (topInfo.beforeUserRank >= Cache.mst.userRankMax)
        {
            userExpGauge.ForceSet(1.0f);
            userExpGaugeEnd          = 1.0f;
            currentOverflowUserRank  = 0;
            maxOverflowUserRank      = 0;
            return;
        }

        var baseBeforeRankExp = Cache.mst.GetRankBaseExp(topInfo.beforeUserRank);
        var baseNextRankExp   = Cache.mst.GetRankBaseExp(topInfo.beforeUserRank + 1);

        // ユーザーデータに所持経験値が乗っていないケースでは、Cacheで更新されているものを利用する
        var userExp = topInfo.nowExp; 
        if(topInfo.nowExp == 0 && Cache.user.param.exp != 0) userExp = Cache.user.param.exp;

        // Example: rank bases of 100 and 200 with 150 exp give a fill of 0.5.
        var userExpRate   = (userExp - baseBeforeRankExp) / (float)(baseNextRankExp - baseBeforeRankExp);

        userExpGauge.ForceSet(userExpRate);

        currentOverflowUserRank = 0;
        // For rank 5 to 7 this is 2, so the bar fills to the top twice before its final partial
        // fill.
        maxOverflowUserRank     = topInfo.afterUserRank - topInfo.beforeUserRank;

        if (maxOverflowUserRank >= 1)
        {
            baseBeforeRankExp    = Cache.mst.GetRankBaseExp(topInfo.afterUserRank);
            baseNextRankExp      = Cache.mst.GetRankBaseExp(topInfo.afterUserRank + 1);
            // The end fill is measured in the after-rank's band, for example bases of 300 and 400
            // with a total of 350 give 0.5.
            userExpGaugeEnd      = ((userExp + topInfo.getExp) - baseBeforeRankExp) / (float)(baseNextRankExp - baseBeforeRankExp);
        }
        else
        {
            userExpGaugeEnd      = ((userExp + topInfo.getExp) - baseBeforeRankExp) / (float)(baseNextRankExp - baseBeforeRankExp);
        }
    }

    // アニメーション終了時のコールバック
    protected void UserExpGaugeAnimationEnd()
    {
        // Ignores gauge completions that arrive in any other step.
        if (currentStep != STEP.USER_EXP) return;

        // 問答無用で上がる、かつアニメーションがユーザーランクが上がる限界までの場合
        // もしくはランクが上がるかわらないがEXP分のバーを増やすアニメーション終了時のコールバックが呼ばれた場合
        if (maxOverflowUserRank.Equals(0) || maxOverflowUserRank.Equals(currentOverflowUserRank))
        {
            UserExp();
            NextStep();
            return;
        }

        // Counts this rank-up before the tween plays, and UserRankUpAnimationEnd uses the new
        // count for the label.
        currentOverflowUserRank++;
        tweenAlphaUserRankUp.gameObject.SetActive(true);
        tweenAlphaUserRankUp.callbackTargetObject = gameObject;
        // The tween calls back by method name on this GameObject, so renaming
        // UserRankUpAnimationEnd stops the loop.
        tweenAlphaUserRankUp.onFinishedCallback   = "UserRankUpAnimationEnd";
        tweenAlphaUserRankUp.Play();
        expFillAmountHndl.StartAnimation();
    }

    // ユーザーランクアップ演出終了時のコールバック
    protected void UserRankUpAnimationEnd()
    {
        // Removes any iTween component left on the tween's object before the next fill.
        var animation = tweenAlphaUserRankUp.GetComponent<iTween>();

        if (animation != null)
        {
            Destroy(animation);
        }

        if (currentStep != STEP.USER_EXP) return;

        // Trace for rank 5 to 7: the first pass labels 6 and fills to 1.0, and the second labels 7
        // and fills to userExpGaugeEnd, whose completion then ends the step.
        UtilComponent.SetLabel(txtUserRank, topInfo.beforeUserRank + currentOverflowUserRank, false);

        var userExpRate = 0.0f;

        if (currentOverflowUserRank < maxOverflowUserRank)
        {
            userExpRate = 1.0f;
        }
        else
        {
            userExpRate = userExpGaugeEnd;
        }

        // Empties the bar so each new rank's fill starts from zero.
        userExpGauge.ForceSet(0.0f);
        userExpGauge.Set(userExpRate, UserExpGaugeAnimationEnd);
    }

    /// <summary>
    /// NextStep adds one to the value, so inserting or reordering members changes the order in
    /// which the handlers run.
    /// </summary>
    protected enum STEP
    {
        PREPARE = 0,

        START_APPEAR,
        APPEAR,

        START_TITLE,
        TITLE,

        START_SCORE,
        SCORE,

        START_GRADE,
        GRADE,
        
        START_SATISFACTION,
        SATISFACTION,

        START_GOLD,
        GOLD,

        START_USER_EXP,
        USER_EXP,

        START_USER_RANK_UP,
        USER_RANK_UP,

        START_ITEM,
        ITEM,

        FINISH,
    }

    protected enum GOLD_ANIM_STATUS
    {
        BASE_GOLD,
        GET_GOLD,
        RESULT_GOLD,
    }
}
