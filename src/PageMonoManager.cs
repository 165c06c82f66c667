/*
 * Drives screen navigation as a stack of pages, each holding a linked list of panels whose last
 * node is the panel on display. Every public Next overload that resolves an option ends in
 * NextMulti, which starts NextCoroutine. That coroutine drops requests made while busy, picks a
 * cache type, and dispatches to CreateMultiIE, NextPageIE or NextPanelIE. Each of these runs
 * NextPrepIE (preload, instantiate, hide outgoing views) and then NextAppearIE (header, footer,
 * audio, show, destroy or hide the old view), polling a CoroutineChecker between phases. Panels
 * report failures through SetError, which sets the shared isError flag that every phase checks so
 * it can abandon the transition and discard what it built.
 */
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using static DEFINE_APP;

/// <summary>
/// ‰∏Ä‰ΩøÁî®„Éö„Éº„Ç∏„Ç≥„Éº„É≥„Éà„É≠„Éº„É©„Éº„Éû„Éç„Éº„Ç∏„É£„Éº
/// „Ç∑„Éº„É≥ÈÅ∑ÁßªÊôÇ„Å´„Éù„Éº„Ç∫„ÄÅ„Çµ„Ç§„É¨„É≥„Éà„Ç≥„Éº„É´„Å™„Å©
/// </summary>
public class PageMonoManager : ContentsBehaviour
{
    /// <summary>
    /// „Éö„Éº„Ç∏„Ç≥„Éº„É≥„Éà„É≠„Éº„É©„ÉºÊÉÖÂ†±
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// Panels opened on this page in order. The last node is the panel on display, and the node
        /// before it is where a back step returns to. The constructor seeds it with one panel, so
        /// Last is set right after construction.
        /// </summary>
        public LinkedList<PanelController> panelCtrlList;
        public PanelController nextPanelCtrl;

        /// <summary>
        /// Binds a page controller to its first panel; the list starts with exactly that one entry.
        /// </summary>
        public PageInfo(PageController pageCtrl, PanelController panelCtrl)
        {
            this.pageCtrl = pageCtrl;
            panelCtrlList = new LinkedList<PanelController>();
            panelCtrlList.AddLast(panelCtrl);
        }

        public PageController pageCtrl { get; private set; }
        public PanelController currentPanel
        {
            // Reads the tail directly with no empty check, so the list must hold at least one
            // panel.
            get { return panelCtrlList.Last.Value; }
        }
    }

    /// <summary>
    /// Shared curtain whose Open is called in NextPrepIE and Close in NextAppearIE; each transition
    /// coroutine polls its isTween at the end so the request is not finished mid-animation.
    /// </summary>
    public TransitionComponent pageTransition;
    public Transform main2DCamera;
    public Transform mainFreeCamera;
    /// <summary>
    /// Parent transform for page prefabs loaded by NextPageIE and CreateMultiIE.
    /// </summary>
    public Transform pageParent;

    /// <summary>
    /// Raised by SetError, for example from PanelController.ViewErrorAppear during preparation.
    /// Each transition phase checks it after awaiting its sub-steps and bails out when it is true;
    /// NextCoroutine clears it at the start and again at the end.
    /// </summary>
    private bool isError = false;
    /// <summary>
    /// Lets NextAppearIE call AppMgrs.app.MemoryReset at most once per request. NextCoroutine
    /// clears it, while BackPanelIE sets it up front, so back steps never trigger the reset.
    /// </summary>
    private bool isMemoryReset = false;

    // --------------------------------- //
    #region ÂèñÂæó

    /// <summary>
    /// ÁèæÂú®„ÅÆ„Éö„Éº„Ç∏ÊÉÖÂ†±
    /// </summary>
    public PageInfo currentPageInfo { get; private set; }

    /// <summary>
    /// ÁèæÂú®„ÅÆË°®Á§∫„Éö„Éº„Ç∏„Ç≥„Éº„É≥„Éà„É≠„Éº„É©„Éº
    /// </summary>
    public PageController currentPageCtrl
    {
        get
        {
            // Null until the first page has been created.
            if (currentPageInfo == null)
            {
                return null;
            }
            return currentPageInfo.pageCtrl;
        }
    }

    /// <summary>
    /// ÁèæÂú®„ÅÆË°®Á§∫ID„ÇíÂèñÂæó
    /// </summary>
    /// <returns>ÁèæÂú®„ÅÆË°®Á§∫„Éö„Éº„Ç∏ID</returns>
    public PAGE_ID currentPageId
    {
        // Falls back to PAGE_ID.NONE before any page exists.
        get { return (currentPageCtrl != null) ? currentPageCtrl.pageDispOpt.pageId : PAGE_ID.NONE; }
    }

    /// <summary>
    /// „Éë„Éç„É´„Ç≥„É≥„Éà„É≠„Éº„É©„Éº„É™„Çπ„ÉàÂèñÂæó
    /// </summary>
    /// <returns>„Éö„Éº„Ç∏„Ç≥„É≥„Éà„É≠„Éº„É©„Éº„É™„Çπ„Éà</returns>
    LinkedList<PanelController> panelCtrlList
    {
        get {
            // Shortcut to the current page's panel list; null before any page exists, which
            // currentPanelCtrl guards against.
            if (currentPageInfo == null)
            {
                return null;
            }
            return currentPageInfo.panelCtrlList;
        }
    }

    /// <summary>
    /// ÁèæÂú®„ÅÆË°®Á§∫„Éë„Éç„É´„Ç≥„É≥„Éà„É≠„Éº„É©„ÉºÂèñÂæó
    /// </summary>
    /// <returns>„Éö„Éº„Ç∏„Ç≥„É≥„Éà„É≠„Éº„É©„Éº</returns>
    public PanelController currentPanelCtrl
    {
        get
        {
            // Covers both "no page yet" and "empty list", so callers get null instead of an
            // exception.
            if (panelCtrlList == null || panelCtrlList.Count <= 0)
            {
                return null;
            }
            return panelCtrlList.Last.Value;
        }
    }

    /// <summary>
    /// ÁèæÂú®„ÅÆË°®Á§∫„Éë„Éç„É´„Ç™„Éó„Ç∑„Éß„É≥ÂèñÂæó
    /// </summary>
    /// <returns>„Éö„Éº„Ç∏„Ç≥„É≥„Éà„É≠„Éº„É©„Éº</returns>
    public PanelDisplayOption currentPanelOpt
    {
        // Dereferences currentPanelCtrl without a null check, so it requires a panel on display.
        get { return currentPanelCtrl.panelDispOpt; }
    }

    public PanelController beforePanelCtrl
    {
        // The node just before the tail, which is the panel a back step returns to. With a single
        // panel (Count 1) it is null. It reads panelCtrlList without a null check, so a page must
        // exist.
        get { return panelCtrlList.Count > 1 ? panelCtrlList.Last.Previous.Value : null; }
    }

    public PanelDisplayOption beforePanelOpt
    {
        get { return (beforePanelCtrl != null) ? beforePanelCtrl.panelDispOpt : null; }
    }

    public PageDisplayOption currentPageDispOpt
    {
        get { return (currentPageCtrl != null) ? currentPageCtrl.pageDispOpt : null; }
    }

    /// <summary>
    /// ÁèæÂú®„ÅÆ‰∏ÄÁï™‰∏ä„ÅÆË°®Á§∫„Éë„Éç„É´IDÂèñÂæó
    /// </summary>
    /// <returns>Ë°®Á§∫„Éö„Éº„Ç∏ID</returns>
    public PANEL_ID currentPanelId
    {
        // PANEL_ID.NONE when no panel is shown.
        get { return (currentPanelCtrl != null) ? currentPanelCtrl.panelDispOpt.panelId : PANEL_ID.NONE; }
    }

    #endregion

    // --------------------------------- //
    #region Ë®≠ÂÆö

    /// <summary>
    /// „Ç®„É©„ÉºË®≠ÂÆö
    /// </summary>
    public void SetError()
    {
        // Only raises the flag; the running transition notices it at its next isError check.
        isError = true;
    }

    #endregion

    // --------------------------------- //
    #region Êìç‰Ωú

    /// <summary>
    /// „Éë„É©„É°„Éº„Çø„Åã„Çâ„Éû„Çπ„Çø„ÇíÂà§ÂÆö
    /// </summary>
    public void Next(AppData pageParam)
    {
        // Tries the parameter as a page first. Only if it resolves to no page is it tried as a
        // panel list, opened with a null page option, which keeps it inside the current page. If
        // neither resolves, nothing happens.
        PageDisplayOption pageOpt = ParamPageDisplayOption.GetPageOptByParam(pageParam);
        if (pageOpt != null)
        {
            Next(pageOpt);
            return;
        }

        PanelDisplayOption[] paneloptList = ParamPageDisplayOption.GetPanelsOptByParam(pageParam);
        if (paneloptList != null)
        {
            NextMulti(null, paneloptList);
            return;
        }
    }

    /// <summary>
    /// ÊñáÂ≠óÂàóID„Åã„Çâ„Éî„Éº„Éé„ÇíÁîüÊàê„Åó„Å¶ÁßªÂãï
    /// </summary>
    /// <param name="pageId">‰ΩøÁî®‰∏ÄË¶ßID</param>
    /// <param name="panelId">„Éë„Éç„É´ID</param>
    /// <param name="isTransition">„Éà„É©„É≥„Ç∏„Ç∑„Éß„É≥</param>
    public void Next(PAGE_ID pageId, string pageParam, PANEL_ID panelId, string panelParam, bool isTransition = true)
    {
        // Ê∏°„Åï„Çå„ÅüID„Åã„Çâ„Éû„Çπ„ÇøÊÉÖÂ†±„ÇíÈÅ∏Êäû
        PageDisplayOption pageDispOpt = AppDisplayOptions.GetPageDisplayOption(pageId, pageParam);
        PanelDisplayOption panelDispOpt = AppDisplayOptions.GetPanelDisplayOption(panelId, panelParam);

        // The page and panel lookups run independently, and the pair reaches NextMulti as a
        // one-element panel list.
        Next(pageDispOpt, panelDispOpt, isTransition);
    }

    /// <summary>
    /// ID„Åã„Çâ„Éû„Çπ„Çø„ÅåÁîüÊàê„Åß„Åç„Å™„ÅÑÂ†¥Âêà„ÅÆ„Çµ„Ç§„É¨„É≥„ÉàÂãï‰Ωú„Çπ„Çø„Éº„Éà
    /// </summary>
    public void Next(PANEL_ID panelId, string panelParam, bool isTransition = true)
    {
        PanelDisplayOption panelDispOpt = AppDisplayOptions.GetPanelDisplayOption(panelId, panelParam);
        // Goes through the page-less overload, so the panel opens within the current page.
        Next(panelDispOpt);
    }

    /// <summary>
    /// „Éû„Çπ„Çø‰ΩøÁî®„ÅÆÁîüÊàê
    /// </summary>
    /// <param name="pageDispOpt">„Éö„Éº„Ç∏„Éû„Çπ„ÇøÊÉÖÂ†±</param>
    public void Next(PageDisplayOption pageDispOpt, bool isTransition = true)
    {
        // Uses the page's array of first panels when there is one, otherwise wraps its single
        // first panel in a one-element array. For example, a page listing two first panels reaches
        // CreateMultiIE, because NextCoroutine sees a length of 2.
        PanelDisplayOption[] firstPanelOptArray = pageDispOpt.firstPnlDispOpts ?? new PanelDisplayOption[] { pageDispOpt.firstPnlDispOpt };
        NextMulti(pageDispOpt, firstPanelOptArray, isTransition);
    }

    /// <summary>
    /// ‰∏ÄË¶ßÂíå„Å•„Åë„Å™„Åó„ÅÆ„Éë„Éç„É´„Éû„Çπ„Çø‰ΩøÁî®„ÅÆÁîüÊàê
    /// </summary>
    /// <param name="panelDispOpt">„Éë„Éç„É´„Éû„Çπ„ÇøÊÉÖÂ†±</param>
    public void Next(PanelDisplayOption panelDispOpt)
    {
        // A null page option never counts as a new page, so this is always a panel change inside
        // the current page.
        Next(null, panelDispOpt);
    }

    /// <summary>
    /// „Éû„Çπ„Çø‰ΩøÁî®„ÅÆÁîüÊàê (‰∏ÄË¶ß/„Éë„Éç„É´)
    /// </summary>
    /// <param name="pageDispOpt">„Éö„Éº„Ç∏„Éû„Çπ„ÇøÊÉÖÂ†±</param>
    /// <param name="panelDispOpt">„Éë„Éç„É´„Éû„Çπ„ÇøÊÉÖÂ†±</param>
    public void Next(PageDisplayOption pageDispOpt, PanelDisplayOption panelDispOpt, bool isTransition = true)
    {
        NextMulti(pageDispOpt, new PanelDisplayOption[] { panelDispOpt }, isTransition);
    }

    /// <summary>
    /// Ë§áÊï∞ÁîüÊàê
    /// </summary>
    /// <param name="pageDispOpt">„Éû„Çπ„Çø‰ΩøÁî®„ÅÆ„Éö„Éº„Ç∏Ë°®Á§∫„Ç™„Éó„Ç∑„Éß„É≥‰ΩøÁî®„ÅÆÁîüÊàê</param>
    /// <param name="panelDispOopt">ÁîüÊàê„Åô„Çã„Éë„Éç„É´‰∏ÄË¶ß</param>
    public void NextMulti(PageDisplayOption pageDispOpt, PanelDisplayOption[] panelDispOptList, bool isTransition = true)
    {
        // Only starts the coroutine and returns at once. The busy check happens inside
        // NextCoroutine, so the caller gets no signal if the request is dropped, only an error
        // log.
        StartCoroutine(NextCoroutine(pageDispOpt, panelDispOptList, isTransition));
    }

    /// <summary>
    /// Êàª„Çã
    /// </summary>
    public void BackPanel(PANEL_ID panelId)
    {
        // Back requests are rejected synchronously while isProcess reports work in progress,
        // instead of inside the coroutine as Next does.
        if (isProcess)
        {
            return;
        }
        StartCoroutine(BackPanelIE(panelId));
    }

    /// <summary>
    /// Êàª„ÇãÔºàÊ±éÁî®Ôºâ
    /// </summary>
    public bool OnBackPanel()
    {
        // Goes through the global AppMgrs.page instance rather than this. The result tells whether
        // a panel was there to receive OnBack, not whether a step back actually happened.
        if (AppMgrs.page.currentPanelCtrl != null)
        {
            AppMgrs.page.currentPanelCtrl.OnBack();
            return true;
        }
        return false;
    }

    #endregion

    #region CoreFucntion

    /// <summary>
    /// Ë°®Á§∫Â§âÊõ¥ÂÖ®‰Ωì
    /// </summary>
    /// <param name="pageDispOpt">„Éû„Çπ„Çø‰ΩøÁî®„ÅÆ„Éö„Éº„Ç∏Ë°®Á§∫„Ç™„Éó„Ç∑„Éß„É≥‰ΩøÁî®„ÅÆÁîüÊàê</param>
    /// <param name="panelDispOopt">ÁîüÊàê„Åô„Çã„Éë„Éç„É´‰∏ÄË¶ß</param>
    /// <param name="isTransition">„Éà„É©„É≥„Ç∏„Ç∑„Éß„É≥</param>
    /// <returns></returns>
    IEnumerator NextCoroutine(PageDisplayOption pageDispOpt, PanelDisplayOption[] panelDispOptList, bool isTransition)
    {
        // ÁîªÈù¢ÈÅ∑Áßª‰∏≠„ÅØÊâãÂãïÈÅ∏Êäû‰∏çÂèØ
        bool isBtn = currentPanelCtrl != null ? currentPanelCtrl.isProcess : false;
        // A request that arrives while a transition is running or while the panel on display is
        // busy is logged and dropped, not queued.
        if (IsProcess(false, true, true) || isBtn)
        {
            AppDebug.LogError(string.Format("is process page:{0}, access:{1}", this.isProcess, AppMgrs.access.isProcess), "Page");
            yield break;
        }

        // ÈÅéÂéªÈÅ∏Êäû„Éë„Éç„É´ÊÉÖÂ†±‰øùÊåÅÂâäÈô§
        isError = false;
        isMemoryReset = false;
        // Flags are cleared before ProcessIncrement marks the manager busy. The sub-coroutines
        // leave through yield break, so control comes back here and ProcessDecrement still runs
        // after an early exit.
        ProcessIncrement();

        // Êñ∞Ë¶è„Éö„Éº„Ç∏ÈÅ∑Áßª„Å©„ÅÜ„Åã„ÅÆÂà§ÂÆö
        bool newPage = false;
        // A new page is built only when a real page option is given and it differs, by Equals,
        // from the one on display. For example, Next with the page already shown, or with a null
        // page option, becomes a panel change inside the current page.
        if ((pageDispOpt != null) &&
            !pageDispOpt.pageId.Equals(PAGE_ID.NONE) &&
            !pageDispOpt.Equals(currentPageDispOpt)
        ) {
            newPage = true;
        }

        // Âá¶ÁêÜÂÜÖ„Éï„É©„Ç∞„É™„Çª„ÉÉ„Éà
        isError = false;
        // „Ç≠„É£„ÉÉ„Ç∑„É•Âá¶ÁêÜ
        Cache.SwitchCache(newPage ? Cache.CACHE_TYPE.PAGE : Cache.CACHE_TYPE.PANEL);

        // Ë§áÊï∞ÁîüÊàê„ÅÆÂ†¥Âêà
        if (1 < panelDispOptList.Length)
        {
            // More than one panel option goes through CreateMultiIE, which handles both a new page
            // and the current page in one pass.
            yield return StartCoroutine(CreateMultiIE(pageDispOpt, panelDispOptList, newPage));
        }
        else
        {
            // With a single option, the first element is taken, and newPage picks between
            // NextPageIE and NextPanelIE.
            PanelDisplayOption panelDispOpt = panelDispOptList != null ? panelDispOptList[0] : null;
            // Êñ∞Ë¶è‰ΩúÊàê„ÅÆÂ†¥Âêà
            if (newPage)
            {
                yield return StartCoroutine(NextPageIE(pageDispOpt, panelDispOpt, isTransition));
            }
            else
            {
                // Panel changes within a page pass no isTransition, so NextPanelIE's default of
                // false applies and the curtain never runs for them.
                yield return StartCoroutine(NextPanelIE(panelDispOpt));
            }
        }

        // Cleared again so a failure here does not carry over into the next request.
        isError = false;
        // Âá¶ÁêÜ
        ProcessDecrement();
    }

    /// <summary>
    /// ÈÅ∑ÁßªÂá¶ÁêÜ (Ë§áÊï∞„Éë„Éç„É´)
    /// </summary>
    private IEnumerator CreateMultiIE(PageDisplayOption pageDispOpt, PanelDisplayOption[] panelDispOptList, bool newPage)
    {
        // ÂàùÊúü„Éë„Éç„É´(1¬ÆÁõÆ)
        {
            // Saved so that both a failed page load and a later isError can put the previous page
            // info back.
            PageInfo oldPageInfo = currentPageInfo;
            PageController newPageCtrl = null;
            PageController oldPageCtrl = null;
            if (newPage)
            {
                // ÁèæÂú®„ÅÆ‰∏ÄË¶ßÊÉÖÂ†±/„Éë„Éç„É´ÊÉÖÂ†±ÂèñÂæó
                newPageCtrl = PrefabBehaviour.Load<PageController>(pageDispOpt, pageParent, false, pageDispOpt.pageId.ToString());
                // Captured before currentPageInfo is replaced, so it still names the outgoing
                // page.
                oldPageCtrl = currentPageInfo != null ? currentPageInfo.pageCtrl : null;
                // ÁîªÈù¢ÈÅ∑ÁßªÊôÇË°®Á§∫„Éë„Éç„É´ÁîüÊàê
                PanelDisplayOption firstPanelOpt = (panelDispOptList != null && panelDispOptList.Length > 0) ? panelDispOptList[0] : pageDispOpt.firstPnlDispOpt;
                // When building a new page, the first option becomes its initial panel. The page's
                // own first panel is used only if the list is null or empty.
                PanelController nextPanelCtrl = firstPanelOpt.LoadPanelController(newPageCtrl);
                // ÁîªÈù¢ÈÅ∑ÁßªÊôÇÊÉÖÂ†±Ë®≠ÂÆö
                currentPageInfo = new PageInfo(newPageCtrl, nextPanelCtrl);
                // currentPageInfo has already been replaced at this point, so a failed page load
                // restores it from oldPageInfo before leaving.
                if (newPageCtrl == null)
                {
                    currentPageInfo = oldPageInfo;
                    yield break;
                }
            }

            // For a new page the first option is already in the list, so the loop starts at index
            // 1; inside the current page every option is appended, starting at 0. For example,
            // with three options on a new page, options 1 and 2 are appended after the initial
            // panel, making a list of three with option 2 on display.
            int panelIndex = newPage ? 1 : 0;
            // When newPage is true, this reads the new page's first panel, which is why it is
            // reset to null below.
            PanelController oldPanelCtrl = currentPageInfo != null ? currentPageInfo.currentPanel : null;
            if (panelDispOptList != null)
            {
                // ÁîªÈù¢ÈÅ∑ÁßªÊôÇË°®Á§∫„Éë„Éç„É´ÁîüÊàê
                for (int i = panelIndex; i < panelDispOptList.Length; i++)
                {
                    PanelDisplayOption subPanelDispOpt = panelDispOptList[i];
                    // Each extra panel is loaded under the current page controller and pushed onto
                    // the tail, so the last option ends up on display.
                    PanelController nextPanelCtrl = subPanelDispOpt.LoadPanelController(currentPageInfo.pageCtrl);
                    currentPageInfo.panelCtrlList.AddLast(nextPanelCtrl);
                }

                if (newPage)
                {
                    // For a new page, the old panels leave with the old page, so no panel is
                    // handed over as the outgoing one.
                    oldPanelCtrl = null;
                }
            }

            // ÊúâÂäπ„Å™Ê©üËÉΩ
            bool isTransition = newPage;

            // „ÉÅ„Çß„ÉÉ„Ç´„Éº
            CoroutineChecker coroutineChecker = new CoroutineChecker();
            // ÂâçÊ∫ñÂÇô
            StartCoroutine(NextPrepIE(currentPageInfo.currentPanel, oldPanelCtrl, newPageCtrl, oldPageCtrl, isTransition, coroutineChecker));
            // Preparation runs for the tail panel, the one on display. The loop polls the checker
            // every frame until NextPrepIE calls End.
            while (coroutineChecker.isDoing)
            {
                yield return null;
            }
            if (isError)
            {
                // Destroys the new page object, if one was built, and reinstates the saved page
                // info. With newPage false, newPageCtrl is null and only the page info is
                // restored.
                UtilComponent.DestroyObj(newPageCtrl);
                currentPageInfo = oldPageInfo;
                yield break;
            }

            if (AppMgrs.bg != null)
            {
                AppMgrs.bg.SetBackground(pageDispOpt, currentPanelOpt);
            }
            CurrentDepthUpDown(currentPageInfo.currentPanel);

            // ÈÅ∑ÁßªÂá¶ÁêÜ
            bool isDestroy = newPage;
            // isDestroy equals newPage. On a page change NextAppearIE destroys the old page;
            // within a page the old panel is only deactivated and stays in the list for back
            // navigation. The same checker is reused, because NextAppearIE calls Start on it
            // again.
            StartCoroutine(NextAppearIE(currentPageInfo.currentPanel, oldPanelCtrl, newPageCtrl, oldPageCtrl, isTransition, isDestroy, coroutineChecker));
            while (coroutineChecker.isDoing)
            {
                yield return null;
            }

            // ÂÆå‰∫ÜÂæÖ„Å°
            while (pageTransition.isTween)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// ÈÅ∑ÁßªÂá¶ÁêÜ („Éö„Éº„Ç∏ÂÜÖ)
    /// </summary>
    private IEnumerator NextPanelIE(PanelDisplayOption panelDispOpt, bool isTransition = false)
    {
        // ÁèæÂú®„ÅÆ‰∏ÄË¶ßÊÉÖÂ†±/„Éë„Éç„É´ÊÉÖÂ†±ÂèñÂæó
        PanelController nextPanelCtrl = panelDispOpt.LoadPanelController(currentPageInfo.pageCtrl);
        // Requires an existing page, because the load above dereferences currentPageInfo.
        PanelController oldPanelCtrl = currentPageInfo != null ? currentPageInfo.currentPanel : null;

        // A failed load logs and ends the step with the panel list unchanged.
        if (nextPanelCtrl == null)
        {
            AppDebug.Log("error", "Todo");
            yield break;
        }

        // „ÉÅ„Çß„ÉÉ„Ç´„Éº
        CoroutineChecker coroutineChecker = new CoroutineChecker();
        // ÂâçÊ∫ñÂÇô
        StartCoroutine(NextPrepIE(nextPanelCtrl, oldPanelCtrl, null, null, isTransition, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }
        if (isError)
        {
            // The new panel joins the list only after preparation succeeds, so on error it is
            // destroyed and the list stays as it was.
            UtilComponent.DestroyObj(nextPanelCtrl);
            yield break;
        }

        // ÁîªÈù¢ÈÅ∑ÁßªÊôÇË°®Á§∫„Éë„Éç„É´ÁîüÊàê
        currentPageInfo.panelCtrlList.AddLast(nextPanelCtrl);
        if (AppMgrs.bg != null)
        {
            AppMgrs.bg.SetBackground(currentPageDispOpt, panelDispOpt);
        }
        CurrentDepthUpDown(nextPanelCtrl);

        // ÈÅ∑ÁßªÂá¶ÁêÜ
        yield return StartCoroutine(NextAppearIE(nextPanelCtrl, oldPanelCtrl, null, null, isTransition, false, coroutineChecker));
        // isDestroy is false, so the previous panel is hidden rather than destroyed and stays
        // below the new tail for BackPanel.
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // ÂÆå‰∫ÜÂæÖ„Å°
        while (pageTransition.isTween)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ÈÅ∑ÁßªÂá¶ÁêÜ (Êñ∞Ë¶è‰ΩúÊàê)
    /// </summary>
    private IEnumerator NextPageIE(PageDisplayOption pageDispOpt, PanelDisplayOption panelDispOpt, bool isTransition)
    {
        // ÁèæÂú®„ÅÆ‰∏ÄË¶ßÊÉÖÂ†±/„Éë„Éç„É´ÊÉÖÂ†±ÂèñÂæó
        if (panelDispOpt == null)
        {
            // Without an explicit panel, the page's configured first panel opens.
            panelDispOpt = pageDispOpt.firstPnlDispOpt;
        }
        // The page prefab is loaded under pageParent first, and the panel is then loaded under the
        // new page controller.
        PageController nextPageCtrl = PrefabBehaviour.Load<PageController>(pageDispOpt, pageParent, false, pageDispOpt.pageId.ToString());
        PanelController nextPanelCtrl = panelDispOpt.LoadPanelController(nextPageCtrl);
        PageController oldPageCtrl = currentPageInfo != null ? currentPageInfo.pageCtrl : null;
        // The outgoing page and panel are captured before currentPageInfo is replaced.
        PanelController oldPanelCtrl = currentPageInfo != null ? currentPageInfo.currentPanel : null;

        // If either load fails, the step ends with a log and currentPageInfo is left as it was.
        if (nextPageCtrl == null || nextPanelCtrl == null)
        {
            AppDebug.Log("error", "Todo");
            yield break;
        }

        // The curtain runs only when a page is already shown, so the very first page appears
        // without it.
        isTransition = isTransition && currentPageInfo != null;

        // „ÉÅ„Çß„ÉÉ„Ç´„Éº
        CoroutineChecker coroutineChecker = new CoroutineChecker();
        // ÂâçÊ∫ñÂÇô
        StartCoroutine(NextPrepIE(nextPanelCtrl, oldPanelCtrl, nextPageCtrl, oldPageCtrl, isTransition, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }
        if (isError)
        {
            // On a failed preparation, the new page object is destroyed and the old page info is
            // kept.
            UtilComponent.DestroyObj(nextPageCtrl);
            yield break;
        }

        // ÁîªÈù¢ÈÅ∑ÁßªÊôÇË°®Á§∫„Éë„Éç„É´ÁîüÊàê
        nextPanelCtrl.BindCri();
        // Page info is replaced only after preparation succeeds. It holds a fresh panel list with
        // the new panel as its only entry.
        currentPageInfo = new PageInfo(nextPageCtrl, nextPanelCtrl);

        // ÈÅ∑ÁßªÂá¶ÁêÜ
        yield return StartCoroutine(NextAppearIE(nextPanelCtrl, oldPanelCtrl, nextPageCtrl, oldPageCtrl, isTransition, true, coroutineChecker));
        // isDestroy is true and oldPageCtrl names the outgoing page, so NextAppearIE destroys that
        // page object.
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // ÈÅ∑ÁßªÊôÇËÉåÊôØÂ§âÊõ¥
        if (AppMgrs.bg != null)
        {
            // Here the background is set after the appear step, while the other paths set it
            // before.
            AppMgrs.bg.SetBackground(pageDispOpt, panelDispOpt);
        }

        // The page-level cache is reset once the new page is shown.
        Cache.ResetCache(Cache.CACHE_TYPE.PAGE);

        // ÂÆå‰∫ÜÂæÖ„Å°
        while (pageTransition.isTween)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ‰∏ÄÁîªÈù¢Êàª„Çã
    /// </summary>
    /// <returns></returns>
    private IEnumerator BackPanelIE(PANEL_ID panelId, bool isTransition = false)
    {
        // Âá¶ÁêÜÂÜÖ„Éï„É©„Ç∞„É™„Çª„ÉÉ„Éà
        ProcessIncrement();
        // Marking the reset as done up front makes NextAppearIE skip MemoryReset for back steps.
        isMemoryReset = true;

        // With nothing before the current panel there is nowhere to return to, so the busy count
        // is undone before leaving.
        if (beforePanelCtrl == null)
        {
            // EscÂØæÂøú
            ProcessDecrement();
            yield break;
        }

        // ÁîªÈù¢ÈÅ∑ÁßªÊôÇË°®Á§∫„Éë„Éç„É´ÂâäÈô§
        PanelController oldPanelCtrl = currentPageInfo != null ? currentPageInfo.currentPanel : null;
        // oldPanelCtrl is the tail being closed, and nextPanelCtrl is the panel beneath it that
        // will reappear.
        PanelController nextPanelCtrl = currentPageInfo.panelCtrlList.Last.Previous.Value;

        // „ÉÅ„Çß„ÉÉ„Ç´„Éº
        CoroutineChecker coroutineChecker = new CoroutineChecker();
        // With a target ID, panels are removed from the tail and destroyed until the panel beneath
        // the tail has that ID. For example, for list A,B,C,D with target B, D is removed, leaving
        // old=C and next=B; then C is closed below, and B is shown. PANEL_ID.NONE skips the loop
        // and goes back exactly one panel.
        while (panelId != PANEL_ID.NONE && panelId != nextPanelCtrl.panelDispOpt.panelId)
        {
            currentPageInfo.panelCtrlList.Remove(oldPanelCtrl);
            UtilComponent.DestroyObj(oldPanelCtrl.gameObject);

            // Ê¨°„ÅÆ„Éë„É©„É°„Éº„Çø
            oldPanelCtrl = currentPageInfo != null ? currentPageInfo.currentPanel : null;
            nextPanelCtrl = currentPageInfo.panelCtrlList.Last.Previous.Value;
        }

        // ÈÅ∑ÁßªÂá¶ÁêÜ
        StartCoroutine(NextPrepIE(nextPanelCtrl, oldPanelCtrl, null, null, isTransition, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }
        if (isError)
        {
            // On error, panels already popped in the loop stay destroyed, while the tail panel
            // stays in the list.
            ProcessDecrement();
            yield break;
        }
        // The closing panel leaves the list before the background update, so currentPanelOpt
        // already refers to the panel being returned to.
        currentPageInfo.panelCtrlList.Remove(oldPanelCtrl);
        // ÈÅ∑ÁßªÊôÇËÉåÊôØÂ§âÊõ¥
        if (AppMgrs.bg != null)
        {
            AppMgrs.bg.SetBackground(currentPageDispOpt, currentPanelOpt);
        }

        // ÈÅ∑ÁßªÂá¶ÁêÜ
        yield return StartCoroutine(NextAppearIE(nextPanelCtrl, oldPanelCtrl, null, null, isTransition, true, coroutineChecker));
        // isDestroy is true with no page controllers, so NextAppearIE destroys the closed panel's
        // object.
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        Cache.ResetCache(Cache.CACHE_TYPE.PANEL);

        // This coroutine manages its own busy count instead of relying on NextCoroutine, and
        // releases it before the final tween wait.
        ProcessDecrement();

        // ÂÆå‰∫ÜÂæÖ„Å°
        while (pageTransition.isTween)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ÁîªÈù¢ÁîüÊàêÁ¢∫Ë™ç
    /// </summary>
    /// <param name="nextPanelCtrl">Ê¨°„ÅÆË°®Á§∫„Éë„Éç„É´ÊÉÖÂ†±</param>
    /// <param name="oldPanelCtrl">ÁèæÂú®„ÅÆË°®Á§∫„Éë„Éç„É´ÊÉÖÂ†±</param>
    /// <param name="isTransition">„Éà„É©„É≥„Ç∏„Ç∑„Éß„É≥</param>
    private IEnumerator NextPrepIE(PanelController nextPanelCtrl, PanelController oldPanelCtrl, PageController nextPageCtrl, PageController oldPageCtrl, bool isTransition, CoroutineChecker myCoroutineChecker)
    {
        // Marks the caller's checker busy. Each exit below calls End first, so the caller's
        // polling loop always finishes.
        myCoroutineChecker.Start();

        // Prefab„É≠„Éº„Éâ
        CoroutineChecker coroutineChecker = new CoroutineChecker();

        // One local checker serialises the sub-steps: each is started and polled to completion
        // before the next begins, page before panel.
        StartCoroutine(PrepPrefab(nextPageCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        StartCoroutine(PrepPrefab(nextPanelCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // isError can be raised by the panel during preparation, for example through
        // ViewErrorAppear; the step then ends early.
        if (isError)
        {
            myCoroutineChecker.End();
            yield break;
        }

        // Èü≥Ê•ΩÁ¥†Êùê„ÇÇ‰∏ÄÁ∑í„Å´ÈÅ≠Ëæº„Åø

        nextPanelCtrl.panelDispOpt.preDownload.AddUnityAsset(nextPanelCtrl.panelDispOpt.needAssets, Cache.GetSetCacheTmp(Cache.CACHE_TYPE.PANEL).preLoadUnityObjects);
        // The panel's needed assets are added to the panel-level temporary cache's preload list
        // before ResourcePreLoad starts. The loop waits until both foreground and background
        // downloading are done.
        nextPanelCtrl.ResourcePreLoad(false);
        while (nextPanelCtrl.preDownLoad.IsDoing() || nextPanelCtrl.preDownLoad.isBackgroundDoing)
        {
            yield return null;
        }
        Cache.kvsLocal.SaveMd5Value();

        if (isError)
        {
            myCoroutineChecker.End();
            yield break;
        }

        // Ë°®Á§∫PrefabÁîüÊàê

        // Ë°®Á§∫„Éë„Éç„É´
        StartCoroutine(InstantiatePrefab(nextPageCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // Instances are created only after all downloads finish, page before panel.
        StartCoroutine(InstantiatePrefab(nextPanelCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        if (isError)
        {
            myCoroutineChecker.End();
            yield break;
        }

        bool isHeaderHiding = true;
        // The callback passed to SetHeaderActive clears isHeaderHiding. The wait at the end holds
        // this step until the header hide has finished.
        AppMgrs.scene.headerCtrl.SetHeaderActive(false, () => { isHeaderHiding = false; });

        if (isTransition)
        {
            // ÊªëÈôçÂπïÈñâ„ÅòÊñπÂ§âÊõ¥
            AppMgrs.scene.CheckFrontActive(true);           // ÁîªÈù¢ÈÅ∑ÁßªÊôÇÊìç‰Ωú‰∏çÂèØ
            // On a curtain transition, the curtain opens before the old panel and page are hidden,
            // so the hiding happens while it is running.
            pageTransition.Open(null);
        }

        // Ë°®Á§∫„Éë„Éç„É´ÈùûË°®Á§∫
        StartCoroutine(DisappearPrefab(oldPanelCtrl, coroutineChecker));
        // The outgoing panel is hidden first, then the outgoing page. Either can be null, as for
        // the first page or for a change within a page.
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // Ë°®Á§∫ÈùûË°®Á§∫
        StartCoroutine(DisappearPrefab(oldPageCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // The caller is released only after the curtain tween and the header hide have both
        // finished.
        while (pageTransition.isTween)
        {
            yield return null;
        }

        while (isHeaderHiding)
        {
            yield return null;
        }

        myCoroutineChecker.End();
    }

    IEnumerator NextAppearIE(PanelController nextPanelCtrl, PanelController oldPanelCtrl, PageController nextPageCtrl, PageController oldPageCtrl, bool isTransition, bool isDestroy, CoroutineChecker myCoroutineChecker)
    {
        // The string is built only when Develop logging is enabled at Log level.
        if (AppDebug.IsLog("Develop", AppDebug.LogLevel.Log))
        {
            AppDebug.Log("isDestroy:" + isDestroy + ",oldPage=newPage:" + (oldPageCtrl == nextPageCtrl) + ",oldPanel=newPanel:" + (oldPanelCtrl == nextPanelCtrl) + ",oldPanel=" + oldPanelCtrl + ",nextPanel=" + nextPanelCtrl, "Develop");
        }
        // Marks the caller's checker busy; End at the bottom releases it.
        myCoroutineChecker.Start();

        // Â±§ÊßãÈÄ†Â§âÊõ¥
        CurrentDepthUpDown(nextPanelCtrl);

        // „Éò„ÉÉ„ÉÄ„ÉºÂ§âÊõ¥
        AppMgrs.scene.headerCtrl.UpdateHeader(nextPanelCtrl.panelDispOpt);
        // „Éï„ÉÉ„Çø„Éº‰Ωú‰æµÂ§âÊõ¥
        AppMgrs.scene.footerCtrl.UpdateFooter(nextPanelCtrl.panelDispOpt);
        // „ÉÅ„É•„Éº„Éà„É™„Ç¢„É´Âà§ÂÆö
        if (nextPanelCtrl.panelDispOpt.isCheckTutorial)
        {
            // Header and footer are updated from the incoming panel's options before it appears.
            // The tutorial manager hears of the change only for panels with isCheckTutorial.
            AppMgrs.tutorial.ChangePanel();
        }

        // Ë°®Á§∫Â§âÊõ¥
        if (isTransition)
        {
            // ÈñâÂπïÈñãÂπïÊôÇÂá¶ÁêÜ
            pageTransition.Close(null);
        }

        // Ë°®Á§∫Prefab‰ΩúÊàê
        CoroutineChecker coroutineChecker = new CoroutineChecker();
        // The curtain close is started but not awaited here; callers wait on isTween afterwards.
        // The page appears before the panel.
        StartCoroutine(AppearPrefab(nextPageCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        StartCoroutine(AppearPrefab(nextPanelCtrl, coroutineChecker));
        while (coroutineChecker.isDoing)
        {
            yield return null;
        }

        // ÊúâÂäπÂåñ
        AppMgrs.app.ChangeSceneAudioVolume();
        // Èü≥Ê•ΩÂ§âÊõ¥
        AppMgrs.audio.PlayBgm(nextPanelCtrl.panelDispOpt.bgmName, null, Cache.CACHE_TYPE.SCENE);
        // Èü≥Â£∞Â§âÊõ¥
        if (!string.IsNullOrEmpty(nextPanelCtrl.panelDispOpt.voiceName) && !AppMgrs.tutorial.isTutorial)
        {
            // A voice plays only when the panel names one and no tutorial is running. The BGM
            // request above is made for every panel.
            AppMgrs.audio.PlayVoice(nextPanelCtrl.panelDispOpt.voiceName, null, Cache.CACHE_TYPE.PANEL);
        }

        if (Cache.isDbDownloadEnd)
        {
            // BGM fades in over 0.5 seconds only once Cache reports the DB download has ended.
            AppMgrs.audio.sourceBgm.FadeIn(0.5f, null);
        }

        // ÊóßÁîªÈù¢ÂâäÈô§
        if (!isDestroy)
        {
            // With isDestroy false the old panel is deactivated but kept. Otherwise the old page
            // is destroyed if there is one, else the old panel; BackPanelIE passes no pages, so
            // its closed panel is destroyed.
            UtilComponent.SetActive(oldPanelCtrl, false);
        }
        else if (oldPageCtrl != null)
        {
            UtilComponent.DestroyObj(oldPageCtrl.gameObject);
        }
        else if (oldPanelCtrl != null)
        {
            UtilComponent.DestroyObj(oldPanelCtrl.gameObject);
        }

        // ‰ª•Èôç„ÅÆÊìç‰ΩúÊúâÂäπÂåñ
        yield return new WaitForEndOfFrame();
        // Two end-of-frame waits let the new views render before the step reports done.
        yield return new WaitForEndOfFrame();

        // GC
        if (!isMemoryReset)
        {
            // The flag is set before the call, so MemoryReset runs at most once per request.
            isMemoryReset = true;
            AppMgrs.app.MemoryReset();
        }

        myCoroutineChecker.End();
    }

    #endregion

    /// <summary>
    /// Â±§ÊßãÈÄ†Â§âÊõ¥
    /// </summary>
    void CurrentDepthUpDown(PanelController panelCtrl)
    {
    }

    // --------------------------------- //
    #region Local

    public T GetCurrentPanelOpt<T>() where T: PanelDisplayOption
    {
        // Requires a panel on display, because currentPanelOpt does not check for null.
        return DisplayOption.CastDisplayOption<T>(currentPanelOpt);
    }

    public T GetBeforePanelOpt<T>() where T: PanelDisplayOption
    {
        // Passes null through when fewer than two panels are open, since beforePanelOpt returns
        // null then.
        return DisplayOption.CastDisplayOption<T>(beforePanelOpt);
    }

    public T GetCurrentPanelCtrl<T>() where T: PanelController
    {
        // Typed access to the panel on display; the cast is done by
        // PrefabBehaviour.CastPrefabBehaviour.
        return PrefabBehaviour.CastPrefabBehaviour<T>(currentPanelCtrl);
    }

    public T GetBeforePanelCtrl<T>() where T : PanelController
    {
        return PrefabBehaviour.CastPrefabBehaviour<T>(beforePanelCtrl);
    }

    #endregion
}
