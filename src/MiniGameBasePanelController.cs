/*
 * Base minigame panel that handles pause and skills. On instantiate it sets the header pause
 * button and gives a fresh skill list to a new MiniGameSkillManager bound to this panel. OnPause,
 * which also runs when the app is backgrounded, calls the subclass PauseStart and opens a pause
 * modal whose buttons either give up or resume; resuming ends in PauseRelease. Subclasses drive
 * skills through CheckStartSkill, SkillUpdate and AddComboCount, and finish with GoResult.
 */
using System.Collections.Generic;

/// <summary>
/// ミニゲームのスキル/ポーズ管理
/// </summary>
public abstract class MiniGameBasePanelController : PanelController
{
    protected abstract void PauseStart();
    protected abstract void PauseRelease();
    protected abstract void GiveUp();

    public MiniGameSkillManager skillMgr { get; private set; }

    public List<old_MstCardSkillData> skillList { get; private set; }

    protected override void ViewActionPrep()
    {
        MiniGameMainPanelDisplayOption opt = GetOption<MiniGameMainPanelDisplayOption>();
        // A comeback, or a stand-alone game opened with its own panel option, runs the base
        // preparation here; otherwise preparation finishes when ViewPreped is called.
        if (opt == null || opt.isComeback) {
            base.ViewActionPrep();
            return;
        }
    }

    void ApiAccessSuccess(ServerAccess access, AppData result)
    {
        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        AppMgrs.scene.headerCtrl.ActivatePauseButton(isDisplayPauseButton);
        InitializeSkill();
        base.ViewActionInstantiate();
    }

    /// <summary>
    /// ポーズボタンの表示/非表示
    /// </summary>
    protected virtual bool isDisplayPauseButton { get { return true; } }

    /// <summary>
    /// 辞退ボタンの表示/非表示
    /// </summary>
    protected virtual bool isDisplayGiveUpButton { get { return true; } }

    /// <summary>
    /// 一時停止終了後にカウントダウンさせるかどうか
    /// </summary>
    protected virtual bool isPlayCountDownAnimation { get { return true; } }

    /// <summary>
    /// ポーズ中か
    /// </summary>
    protected bool isInPause { get; private set; }

    /// <summary>
    /// アプリが一時停止したらポーズする
    /// </summary>
    /// <param name="isPause">一時停止したか</param>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause) {
            OnPause();
        }
    }

    /*
	 * 一時停止処理
	 */

	//一時停止はしてない
	public void OnPause()
	{
		// This guard keeps repeated pause events, such as the app being backgrounded while the
		// modal is open, from calling PauseStart twice or stacking pause modals.
		if (isInPause) 
			return;

		//一時停止してるよ
		isInPause = true;

		//一時停止開始
		PauseStart();

		//停止Modal作成
		CreatePauseModal();
	}

	private void CreatePauseModal()
	{
        var opt = new MiniGamePauseModalDisplayOption(
            "Prefabs/Modal/Common/MiniGamePauseModal",
            isDisplayGiveUpButton
        );
        // Done maps to OnGiveUp, which leaves isInPause set, and cancel maps to OnResume, which
        // clears it.
        opt.action[BTN_TYPE.DONE] = new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, 
            (ModalDisplayOption modalOpt) => { OnGiveUp(); }, 
            true
        );
        opt.action[BTN_TYPE.CANCEL] = new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, 
            (ModalDisplayOption modalOpt) => { OnResume(); },
            true
        );
        AppMgrs.scene.ShowModal(opt);
	}

    //一時停止終わるよ
    public void OnResume()
	{
        //停止終了
        isInPause = false;

        //再開前処理
        PauseEnd();
	}

    //一時停止終わるよ
    private void PauseEnd()
	{
		//カウントダウン入れたい時はisPlayCountDownAnimationを以下のメソッドを呼び分ける
		if (isPlayCountDownAnimation) {
			// CountDown only calls PauseRelease and is not virtual, so both branches end in
			// PauseRelease.
			CountDown();
		} else {
			PauseRelease();
		}
	}

	/// <summary>
	/// カウントダウンAnimation
	/// </summary>
	protected void CountDown()
	{
		PauseRelease();
	}

    //辞退
    public void OnGiveUp()
	{
		GiveUp();
	}

	/*
	 * スキル処理
	 */

    private void InitializeSkill()
    {
        // A new list is created on each instantiation; SetSkill appends to this same list after it
        // has been handed to the manager.
        skillList = new List<old_MstCardSkillData>();

        //見る用のスキル管理モジュールを作成
        skillMgr = new MiniGameSkillManager();
        //初期化
        skillMgr.Initialize(this, skillList);
    }

    void SetSkill(MstCardData card, bool isLeaderSkill = false)
    {
        //Cardのスキルがある場合
        if (isLeaderSkill && card.leaderCardSkill != null)
        {
            // Each call adds at most one entry: a leader skill counts only when isLeaderSkill is
            // true, and otherwise a unique skill does.
            skillList.Add(null);
            return;
        }
        if (card.uniqueCardSkill != null)
        {
            skillList.Add(null);
            return;
        }
    }

    protected void CheckStartSkill()
    {
        skillMgr.CheckStartSkill();
    }

    protected void SkillUpdate()
    {
        skillMgr.Update();
    }

    protected void AddComboCount(int addValue)
    {
        skillMgr.AddSkillComboCount(addValue);
    }

    public void SkillStartEffect(old_MstCardSkillData skill, System.Action<old_MstCardSkillData> callback)
    {
        // Adapts the parameterless SkillStart callback so the caller gets the skill back; the
        // default SkillStart invokes the callback at once.
        SkillStart(skill, () => callback(skill));
    }

    public void SkillEndEffect(EffectData effect)
    {
        SkillEnd(effect);
    }

    public void ExecSkillEffect(EffectData effect)
    {
        switch (effect.effectType)
        {
            // Score-up effects need no action here; only EXTEND_TIME reaches a hook, and other
            // effect types are ignored.
            case old_MstCardSkillData.EFFECT_TYPE.SCORE_UP_RATIO:
                break;
            case old_MstCardSkillData.EFFECT_TYPE.EXTEND_TIME:
                ExtendTime(effect.effectValue);
                break;
        }
    }

    protected virtual void SkillStart(old_MstCardSkillData skill, System.Action callback)
    {
        callback();
    }

    protected virtual void SkillEnd(EffectData effect) { }

    protected virtual void ExtendTime(float time) { }

    protected void GoResult(string apiName, Dictionary<object, object> argParams, int score = 1000)
    {
        // Goes straight to the score result with the given score, or 1000 if the score is omitted.
        GoResult(score);
    }

    protected void GoResult(int score)
    {
        AppMgrs.scene.Next(new MiniGameScoreResultPanelDisplayOption(score));
    }

}
