/*
 * Shows one character's episodes in a scrolling list split into trust, bar and card tabs. On first
 * display, prep reads the character id and starting tab from the display option, builds the list,
 * wires the tab buttons and sets their badges. Instantiate then loads a character panel for that
 * id, which the appear and disappear steps animate in and out. Every tab click rebuilds the list
 * through DisplayEpisodeList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryCharaEpisodeListPanelController : EpisodeListPanelBaseController
{
    [SerializeField] ScrollRect scrollRect;
    [SerializeField] GameObject txtMessageObj;

    [Header("Tab")]
    [SerializeField] TabChangeComponent tabChange;
    [SerializeField] TabButtonComponent tabTrust;
    [SerializeField] TabButtonComponent tabBar;
    [SerializeField] TabButtonComponent tabCard;

    /// <summary>
    /// Created once, on the first instantiate; the appear and disappear steps assume it already
    /// exists.
    /// </summary>
    CharaPanelComponent charaPanel;
    int selectedCharaId;
    StoryCharaEpisodeListPanelDisplayOption displayOption;

    bool isFirst = true;

    DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE currentEpisodeType = DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST;

    protected override void ViewActionPrep()
    {
        // Once the panel is displayed, the option is not read again, so the current tab and
        // character are kept.
        if (displayed)
        {
            base.ViewActionPrep();
            return;
        }

        displayOption = GetOption<StoryCharaEpisodeListPanelDisplayOption>();

        selectedCharaId = displayOption.selectedCharaId;

        currentEpisodeType = displayOption.episodeType;

        DisplayEpisodeList(currentEpisodeType);

        InitializeButtons();

        SetBadge();

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        // Relies on selectedCharaId having been set by ViewActionPrep, which must run first.
        if (charaPanel == null)
        {
            charaPanel = PrefabBehaviour.Load<CharaPanelComponent>("Prefabs/Parts/Common/CharaPanelComponent", transform);
            charaPanel.InitChara(selectedCharaId);
        }

        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();

        charaPanel.ShowIn(GetOption<StoryCharaEpisodeListPanelDisplayOption>().prepCharaPanelViewInfo);
    }

    protected override void ViewActionWillDisappear()
    {
        charaPanel.ShowOut(GetOption<StoryCharaEpisodeListPanelDisplayOption>().prepCharaPanelViewInfo);

        base.ViewActionWillDisappear();
    }

    void InitializeButtons()
    {
        tabTrust.BtnInit(OnClickTrustTab);
        tabBar.BtnInit(OnClickBarTab);
        tabCard.BtnInit(OnClickCardTab);
    }

    void OnClickTrustTab()
    {
        DisplayEpisodeList(DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST);
    }

    void OnClickBarTab()
    {
        DisplayEpisodeList(DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.BAR);
    }

    void OnClickCardTab()
    {
        DisplayEpisodeList(DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.CARD);
    }

    /// <summary>
    /// Each tab gets its own badge flag from the badge manager, keyed by character id and the
    /// episode type cast to int.
    /// </summary>
    void SetBadge()
    {
        tabTrust.SetBadge(AppMgrs.badge.IsBadgeCharaEpisode(selectedCharaId, (int)DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST));

        tabBar.SetBadge(AppMgrs.badge.IsBadgeCharaEpisode(selectedCharaId, (int)DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.BAR));

        tabCard.SetBadge(AppMgrs.badge.IsBadgeCharaEpisode(selectedCharaId, (int)DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.CARD));
    }

    void DisplayEpisodeList(DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE type)
    {
        currentEpisodeType = type;

        // The tab index is the enum value minus one, so a type with value 1 selects tab 0.
        tabChange.ChangeTab((int)type - 1);

        if (scrollRect != null)
        {
            // A normalized position of 1 is the top, so each tab switch starts scrolled up.
            scrollRect.verticalNormalizedPosition = 1;
        }

        // With no episode entry for this character, only the empty message is shown and no list is
        // built.
        if (!Cache.user.charaEpisodes.ContainsKey(selectedCharaId))
        {
            UtilComponent.SetActive(txtMessageObj, true);
            return;
        }

        List<UserStoryCharaEpisodeData> userStoryCharaEpisodeDatas = new List<UserStoryCharaEpisodeData>();
        Cache.user.CreateCharaEpisodeList(selectedCharaId, type, ref userStoryCharaEpisodeDatas);

        // The empty message shows exactly when the filtered list has no entries.
        UtilComponent.SetActive(txtMessageObj, userStoryCharaEpisodeDatas.Count <= 0);

        CreateList(userStoryCharaEpisodeDatas.ToArray(), !isFirst);

        isFirst = true;
    }
}
