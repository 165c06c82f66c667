/*
 * Shows one panel of a cocktail road sheet and decides whether it can be released. Initialize
 * first hides the overlays. It then computes panelStatus from the released flag, the card level
 * and owned items, and checks whether enough crystals are held. Next it sets the sprite, effect
 * text, lock overlay and tint, and binds the tap to the given callback. A panel with no data or no
 * effect data gets its button disabled. SetLastPanelLockStatus and RemoveLastPanelLockStatus
 * change only the status and not the visuals. PlayPanelReleaseEffect plays the release effects and
 * stores the callback that ShowReleaseModal runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CocktailRoadPanelDataView : CocktailRoadPanelDataViewBase
{
    public enum PANEL_STATUS
    {
        CAN_RELEASE = 1,
        LOCKED_BY_LV = 2,
        LOCKED_BY_LAST_PANEL = 3,
        RELEASED = 4,
        CANNOT_RELEASE_BY_ITEM = 5
    }

    public enum STONE_RELEASE_STATUS
    {
        CAN_RELEASE = 1,
        CANNOT_RELEASE = 2
    }
    [SerializeField]
    private ButtonComponent btnComp;

    [SerializeField]
    private Image imgPanel;

    [SerializeField]
    private GameObject objLocked;

    [SerializeField]
    private Text txtLockCondition;

    [SerializeField]
    private GameObject objReleased;

    [SerializeField]
    private Animation releaseAnimation;

    [SerializeField]
    private ParticleSystem releaseParticleLight;

    /// <summary>
    /// Level the card needs for release; set in SetPanelStatus and shown in the level lock message.
    /// </summary>
    int lockConditionUserCardLevel;

    private UserCardData userCardData;

    System.Action OnFinishReleaseAnimation;

    public string panelImageNameStr { get; private set; }

    public int needStoneCount { get; private set; }

    public int panelIndex { get; private set; }

    /// <summary>
    /// Initialize does not reset this. A LOCKED_BY_LAST_PANEL status set earlier survives
    /// re-initialization unless the panel is passed as released.
    /// </summary>
    public PANEL_STATUS panelStatus { get; private set; }

    public STONE_RELEASE_STATUS stoneReleaseStatus { get; private set; }

    /// <summary>
    /// パネル情報を初期化し、状況に応じた表示を行う。
    /// </summary>
    public void Initialize(MstCocktailRoadPanelData panelData, System.Action<CocktailRoadPanelDataView> callbackCreatePanelReleaseModal,
        bool isReleased, UserCardData userCardData, int panelIndex)
    {
        // Hiding every overlay first lets the later steps turn on only what the new status needs.
        SetObjectsInActive();
        this.panelData = panelData;
        this.userCardData = userCardData;
        this.panelIndex = panelIndex;

        if (this.panelData != null)
        {
            // The status must be computed before SetPanelStatusObjects, which reads it to choose
            // the overlay.
            SetPanelStatus(isReleased);
            SetStoneReleaseStatus();

            if (this.panelData.panelEffectData != null)
            {
                SetPanelImage();
                SetPanelEffectText();
            }
            SetPanelStatusObjects();
            SetPanelColor();
        }
        //そもそもpanelDataがnullかpanelEffectDataの値がnullならボタン押下禁止
        if (this.panelData == null || this.panelData.panelEffectData == null)
        {
            // With the button disabled, no release callback can start from an empty panel.
            btnComp.enabled = false;
        }
        else
        {
            btnComp.BtnInit(() =>
            {
                // The panel passes itself so the callback can read its status, index and stone
                // cost.
                if (callbackCreatePanelReleaseModal != null)
                    callbackCreatePanelReleaseModal(this);
            }, ButtonComponent.Trigger.OnClick);
        }
    }

    /// <summary>
    /// 最初に全てを非表示にする
    /// </summary>
    private void SetObjectsInActive()
    {
        objLocked.SetActive(false);
        objReleased.SetActive(false);
        txtPanelEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 最終ピースを解放した際にLockするparnelのStatusを更新
    /// </summary>
    public void SetLastPanelLockStatus()
    {
        panelStatus = PANEL_STATUS.LOCKED_BY_LAST_PANEL;
    }

    /// <summary>
    /// 新しいシート解放時に、ロックから解除系parnelのStatusを更新
    /// </summary>
    public void RemoveLastPanelLockStatus()
    {
        panelStatus = PANEL_STATUS.CAN_RELEASE;
    }

    /// <summary>
    /// Checks run in this order: released, then an existing last-panel lock, then card level, then
    /// items. A panel needing level 30 on a level 25 card is LOCKED_BY_LV even if items are also
    /// short.
    /// </summary>
    private void SetPanelStatus(bool isReleased)
    {
        // 開放済み
        if (isReleased)
        {
            panelStatus = PANEL_STATUS.RELEASED;
            return;
        }
        //最終ピースロック状態なら処理中断
        if (panelStatus == PANEL_STATUS.LOCKED_BY_LAST_PANEL) return;

        panelStatus = PANEL_STATUS.CAN_RELEASE;
        //カードLv確認
        lockConditionUserCardLevel = panelData.lockConditionData.panelConditionValue;
        if (lockConditionUserCardLevel > userCardData.level)
        {
            panelStatus = PANEL_STATUS.LOCKED_BY_LV;
            return;
        }
        panelStatus = PANEL_STATUS.CAN_RELEASE;

        //指定アイテムの確認
        foreach (MstCocktailRoadPanelConditionData item in panelData.panelConditionDataList)
        {
            int itemId = item.panelConditionTargetId;
            int needItemCount = item.panelConditionValue;
            int haveItemCount = 0;

            // A missing dictionary, a missing item id or a null entry all count as zero owned.
            if (Cache.user.userItemDic != null && Cache.user.userItemDic.ContainsKey(itemId))
            {
                if (Cache.user.userItemDic.ContainsKey(itemId) && Cache.user.userItemDic[itemId] != null)
                {
                    haveItemCount = Cache.user.userItemDic[itemId].itemQty;
                }
            }
            if (needItemCount > haveItemCount)
            {
                panelStatus = PANEL_STATUS.CANNOT_RELEASE_BY_ITEM;
                // The first short item ends the loop, so the remaining conditions are not checked.
                break;
            }
        }
    }

    private void SetStoneReleaseStatus()
    {
        stoneReleaseStatus = STONE_RELEASE_STATUS.CANNOT_RELEASE;
        needStoneCount = panelData.releaseStoneValue;
        // Equality is enough: a cost of 50 with exactly 50 crystals allows release.
        if (needStoneCount <= Cache.user.param.crystal)
        {
            stoneReleaseStatus = STONE_RELEASE_STATUS.CAN_RELEASE;
        }
    }
    /// <summary>
    /// パネル状態に合わせて画像の表示を切り替える。
    /// </summary>
    private void SetPanelStatusObjects()
    {
        switch (panelStatus)
        {
            case PANEL_STATUS.RELEASED:
                UtilComponent.SetActive(this.objReleased, true);
                UtilComponent.SetActive(this.objLocked, false);
                break;
            case PANEL_STATUS.LOCKED_BY_LV:
                string statusMssage = string.Format("Lv.{0}以上", lockConditionUserCardLevel);
                ShowLockImg(statusMssage);
                break;
            case PANEL_STATUS.LOCKED_BY_LAST_PANEL:
                string statusLockMessage = "他のパネルをすべて解放してください";
                ShowLockImg(statusLockMessage);
                break;
            //アイテムが足りない時、解放済みまたはロック中のパネルも押下できてしまうのでロック画像しない
            case PANEL_STATUS.CANNOT_RELEASE_BY_ITEM:
                objReleased.SetActive(false);
                objLocked.SetActive(false);
                break;
            // CAN_RELEASE lands here and shows neither overlay.
            default:
                objReleased.SetActive(false);
                objLocked.SetActive(false);
                break;
        }
    }
    private void ShowLockImg(string message)
    {
        // objReleased is not hidden here; this relies on SetObjectsInActive having hidden it
        // during Initialize.
        objLocked.SetActive(true);
        txtLockCondition.text = message;
    }

    /// <summary>
    /// パネルごとの画像のSpriteを初期設定する。
    /// </summary>
    private void SetPanelImage()
    {
        panelImageNameStr = GetPanelImageName();

        imgPanel.GetComponent<SpriteAtlasUV>().spriteName = panelImageNameStr;
    }

    public string GetPanelImageName()
    {
        int panelEffectType = panelData.panelEffectData.panelEffectType;
        // Effect type 4 gives "panel_4". This requires panelEffectData to be non-null.
        string panelImageName = "panel" + "_" + panelEffectType;

        return panelImageName;
    }

    /// <summary>
    /// Panel の情報がない時は、Blankのimageにしてオブジェクトを非表示状態にする
    /// </summary>
    public void SetBlankImage()
    {
        SetObjectsInActive();
        imgPanel.GetComponent<SpriteAtlasUV>().spriteName = "panel_blank";
        txtPanelEffect.gameObject.SetActive(false);
        // Clearing panelData leaves this view with no master data until the next Initialize.
        panelData = null;
    }

    /// <summary>
    /// 最終ピースを解放した際に、その他のパネル状態をグレーにする
    /// </summary>
    private void SetPanelColor()
    {
        // Compares the master data's panelStatus, not this view's panelStatus property: 100 or
        // more tints the panel gray, and 99 leaves it white.
        if ((int)panelData.panelStatus >= 100)
        {
            imgPanel.GetComponent<Image>().color = Color.gray;
        }
        else
        {
            imgPanel.GetComponent<Image>().color = Color.white;
        }
    }
    public void PlayPanelReleaseEffect(System.Action OnFinishReleaseAnimation)
    {
        // Stored so that ShowReleaseModal can run it later.
        this.OnFinishReleaseAnimation = OnFinishReleaseAnimation;
        this.releaseAnimation.Play();
        //パネル解放SE
        AppMgrs.audio.PlaySe("se_main_panel", null, Cache.CACHE_TYPE.PANEL);
        releaseParticleLight.Play();
    }

    void ShowReleaseModal()
    {
        // Called without a null check, so PlayPanelReleaseEffect must have stored a callback
        // first.
        this.OnFinishReleaseAnimation();
    }

    public void PlaySePanelRelease()
    {
        //パネル解放SE
        AppMgrs.audio.PlaySe("se_main_panel", null, Cache.CACHE_TYPE.PANEL);
    }
}
