/*
 * Base for screen panels. It ties a panel to its PanelDisplayOption, runs optional appear and
 * disappear animations, and routes back and forward navigation to the scene manager. During
 * preparation, ViewPreped queues sub-tutorial images and audio files on preDownLoad. After
 * appearing, a logged-in user gets tutorial progression, sub-tutorial explanation modals and an
 * analytics event. Errors go to the page manager's SetError so a running transition stops, and
 * explanation modals are shown one at a time from a linked list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ÁîªÈù¢‰∏Ä‰ΩøÁî®ÊÉÖÂ†±
/// </summary>
public abstract class PanelController : PrefabBehaviour
{
    /// <summary>
    /// An as-cast of the base prefab option, so it is null if the prefab was given an option that
    /// is not a panel option.
    /// </summary>
    public PanelDisplayOption panelDispOpt { get { return prefabDispOpt as PanelDisplayOption; } }

    [SerializeField]
    protected ObjectTransitioner objectTransitioner = null;
    /// <summary>
    /// Optional inspector-set animation hooks. Both run on appear, but on disappear the tween group
    /// takes precedence over the transitioner.
    /// </summary>
    [SerializeField]
    protected DoTweenGroup appearTweenGroup;

    // --------------------------------- //
    #region ÊåÅ„Å°Áâ©
        
    #endregion

    #region ÔºØverride

    LinkedList<ExplainModalDisplayOption> explainModalLinkedList;

    #endregion

    #region EventSystem

    public bool canBack
    {
        // Reads the global page manager, so it reflects the current page's panel list, not this
        // panel's own position.
        get { return AppMgrs.page.beforePanelCtrl != null; }
    }

    public virtual void OnBack()
    {
        if (isProcess)
        {
            return;
        }
        // The back step is taken only when the options allow it; by default that means a SIMPLE
        // header.
        if (panelDispOpt.isBack)
        {
            // ÁîªÈù¢Êàª„ÇãÂá¶ÁêÜ
            AppMgrs.scene.BackPanel(DEFINE_APP.PANEL_ID.NONE);
        }
    }

    protected virtual void NextPanel(PanelDisplayOption panelDisplayOption)
    {
        if (isProcess)
        {
            return;
        }
        // A busy panel ignores navigation requests.
        AppMgrs.scene.Next(panelDisplayOption);
    }

    #endregion
        
    // --------------------------------- //
    #region PrefabBehaviour

    protected override void ViewActionWillAppear()
    {
        // AnimationÁä∂ÊÖãÊõ¥Êñ∞
        if (appearTweenGroup != null)
        {
            // Both optional hooks are started before the base appear logic runs.
            appearTweenGroup.SetActive(true, null, 0f);
        }

        // Transition„ÅÆMove
        if (objectTransitioner != null)
        {
            objectTransitioner.SetMoveActive(null);
        }

        base.ViewActionWillAppear();
    }

    public override void Initialize()
    {
        // Only clears isAutoInActive; base.Initialize is not called.
        isAutoInActive = false;
    }

    /// <summary>
    /// ÂàùÊúüÂåñÔºàÁ∂ôÊâøÂÅ¥„Åß‰Ωø„ÅÜÊÉ≥ÂÆöÔºâ
    /// </summary>
    public void BindCri()
    {
    }

    /// <summary>
    /// Ê∫ñÂÇôÂá¶ÁêÜÂÖ±ÈÄöÂá¶ÁêÜ„Ç≥„Éº„É´
    /// </summary>
    protected override void ViewPreped()
    {
        // torial„ÅåÊúâÂäπ„Å™„ÇâÈü≥Â£∞„Éó„É¨„É≠„Éº„ÉâÂØæË±°„Å´ËøΩÂä†
        if (panelDispOpt.isAutoSubTutorial)
        {
            // „Çµ„Éñ„ÉÅ„É•„Éº„Éà„É™„Ç¢„É´ÁîªÂÉè„ÇíÂèñÂæó„Åó„Å¶‰ΩøÁî®ÁîªÈù¢„Éû„Çπ„Çø„Å´„Éó„É™„É≠„Éº„Éâ„ÇíË®≠ÂÆö
            PreloadSubTutorial();
        }

        if (AppMgrs.tutorial.isTutorial && Cache.mst.Exists("m_front_tutorial_action"))
        {
            // Tutorial voices are queued only while a tutorial is running and its action master
            // table is loaded.
            preDownLoad.AddAcb(AppMgrs.tutorial.tutorialVoiceNames, AppCriAtom.BIND_TYPE.TEMP, true);
        }

        if (panelDispOpt is PanelLocalDisplayOption)
        {
            // Local panels preload only the preset ACB file, while all other panels queue the
            // must-have files instead.
            preDownLoad.AddAcb(DEFINE_APP.FILE.FILE_NAME.CRI_ACB_PRESETS, AppCriAtom.BIND_TYPE.TEMP, true);
        }
        else
        {
            preDownLoad.AddMustFiles();
        }

        base.ViewPreped();
    }

    /// <summary>
    /// ÈÄöÂ∏∏Áîª‰∏Ä„Ç®„É©„ÉºË°®Á§∫„ÇíÂÆüË°å
    /// </summary>
    public override void ViewErrorAppear()
    {
        // Raises the page manager's error flag, which ends the running transition at its next
        // check.
        AppMgrs.page.SetError();
    }

    /// <summary>
    /// Api„Ç®„É©„ÉºË°®Á§∫
    /// </summary>
    public void ApiErrorViewAppear(Access access)
    {
        // The error status is set before ViewErrorAppear runs, so an override of it already sees
        // ERROR.
        baseStatus = PrefabBehaviour.BASE_STATUS.ERROR;
        ViewErrorAppear();
    }

    /// <summary>
    /// ViewÈùûË°®Á§∫Âá¶ÁêÜ
    /// </summary>
    protected override void ViewActionWillDisappear()
    {
        // AnimationÁä∂ÊÖãÊõ¥Êñ∞
        if (appearTweenGroup != null)
        {
            // The tween group or transitioner calls ViewDidDisappear when its animation ends. Only
            // when neither is set does the base disappear logic run.
            appearTweenGroup.SetActive(false, ViewDidDisappear, 0f);
        }
        // TransitionÂâäÈô§Ê∫ñÂÇô
        else if (objectTransitioner != null)
        {
            objectTransitioner.SetMoveUnActive(ViewDidDisappear);
        }
        else
        {
            base.ViewActionWillDisappear();
        }
    }

    /// <summary>
    /// Ë°®Á§∫ÂÆå‰∫ÜÊôÇ
    /// </summary>
    protected override void ViewActionDidAppear()
    {
        // Base appear logic runs first. Tutorial, sub-tutorial and analytics steps are skipped
        // entirely for a user who is not logged in.
        base.ViewActionDidAppear();
        // Êú™„É≠„Ç∞„Ç§„É≥„Å™„Çâ„ÉÅ„É•„Éº„Éà„É™„Ç¢„É´ÔºàÂèä„Å≥ÈÄ£Âãï„Åô„ÇãÂá¶ÁêÜÔºâ„ÇíÊúüÂ†¥
        if (!Cache.user.isLogined)
        {
            return;
        }

        if (panelDispOpt.isCheckTutorial)
        {
            TutorialManager.instance.NextAction();
        }

        if (panelDispOpt.isAutoSubTutorial)
        {
            CallSubTutorialOnce();
        }

        AppAnalysis.ChangePanel(panelDispOpt);
    }

    /// <summary>
    /// ÈöêÂ±ûÈùûË°®Á§∫
    /// </summary>
    public override void ViewDidDisappear()
    {
        base.ViewDidDisappear();
    }

    #endregion

    // --------------------------------- //
    #region Tutorial

    public virtual void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
    }

    /// <summary>
    /// „Çµ„Éñ„ÉÅ„É•„Éº„Éà„É™„Ç¢„É´„ÅÆ„Éó„É¨„É≠„Éº„ÉâÁîªÂÉèÈÅ∏Êäû
    /// </summary>
    void PreloadSubTutorial()
    {
        // Nothing is preloaded while the user's tutorial flag is set, which matches
        // CallSubTutorialOnce showing nothing in that state.
        if (Cache.user.param.isTutorial)
        {
            return;
        }
        
        // „Ç´„Ç¶„É≥„ÉàÂØæË±°„ÅÆ„Çµ„Éñ„ÉÅ„É•„Éº„Éà„É™„Ç¢„É´Á¥ÑÊùü
        List<MstFrontExplainPanelData> explainPanelList = Cache.mst.GetExplainPanel(panelDispOpt.panelId, false);
        // A null list means this panel has no entries. Otherwise each entry adds its own downloads
        // to preDownLoad.
        if (explainPanelList == null)
        {
            return;
        }

        for (int i = 0; i < explainPanelList.Count; i++)
        {
            MstFrontExplainPanelData explainPanel = explainPanelList[i];
            explainPanel.AddDownload(preDownLoad);
        }
    }

    /// <summary>
    /// „Çµ„Éñ„ÉÅ„É•„Éº„Éà„É™„Ç¢„É´„ÅÆÂá∫Áèæ
    /// </summary>
    protected void CallSubTutorialOnce(Action callback = null)
    {
        // While the tutorial flag is set, the callback runs at once and no modal opens.
        if (Cache.user.param.isTutorial)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        CallSubTutorial(false, callback);
    }

    protected void CallSubTutorial(Action callback = null)
    {   
        // Passes true as isIgnoreRead to GetExplainPanel, where the once variant passes false.
        CallSubTutorial(true, callback);
    }

    void CallSubTutorial(bool isIgnoreRead, Action callback = null)
    {
        List<MstFrontExplainPanelData> explainPanelList = Cache.mst.GetExplainPanel(panelDispOpt.panelId, isIgnoreRead);
        if (explainPanelList == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        
        // ÁîªÈù¢ÈùûË°®Á§∫ÂæåÂÆüË°åÂá¶ÁêÜ
        explainModalLinkedList = new LinkedList<ExplainModalDisplayOption>();
        // The queue is rebuilt on every call, replacing any earlier one. Each modal's callback
        // records its entry through Cache.kvsLocal.ReadExplainPanel and then shows the next one,
        // so the caller's callback runs only after the last modal.
        for (int i = 0; i < explainPanelList.Count; i++)
        {
            MstFrontExplainPanelData explainPanel = explainPanelList[i];
            // explainPanel is declared inside the loop body, so each closure captures its own
            // entry.
            ExplainModalDisplayOption opt = new ExplainModalDisplayOption(explainPanel.explainId, () =>
            {
                Cache.kvsLocal.ReadExplainPanel(explainPanel.frontExplainPanelId);
                ShowExplainNext(callback);
            }, true);
            explainModalLinkedList.AddLast(opt);
        }

        // Starts the chain by showing the first queued modal.
        ShowExplainNext(callback);
    }

    void ShowExplainNext(Action callback = null)
    {
        if (explainModalLinkedList == null || explainModalLinkedList.Count == 0)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // Ë§áÊï∞Ë°®Á§∫ÂõûÈÅø
        ExplainModalDisplayOption opt = explainModalLinkedList.First.Value;
        // The head is removed before it is shown, so only one modal is open at a time and each is
        // shown once.
        explainModalLinkedList.RemoveFirst();

        AppMgrs.scene.ShowModal(opt);
    }
    
    #endregion
}
