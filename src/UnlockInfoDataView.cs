/*
 * Shows one unlockable entry with locked, unlocked, disabled and selected overlays, and routes
 * taps by open state. Init must run before a tap: it stores the unlock info, sets the icon,
 * overlays, badge and tap sound, and stores the two callbacks OnTap reads. A tap on a locked entry
 * calls the unlock callback or, without one, opens the common lock modal. A tap on an open entry
 * calls the open callback. StartPlaying and FinishPlaying swap the unlocked and selected overlays,
 * and do so only for open entries.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnlockInfoDataView : BaseDataView
{
    [SerializeField]
    private Transform tutorialArrow;

    [SerializeField]
    private ButtonComponent btnSelect;

    [SerializeField]
    private GameObject objUnLock;

    [SerializeField]
    private GameObject objLock;

    [SerializeField]
    private GameObject objDisable;

    [SerializeField]
    private GameObject objSelected;

    [SerializeField]
    private SpriteAtlasUV spriteAtlasUV;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private GameObject objNew;

    [SerializeField]
    protected Text[] txtDescription;

    private bool isOpen;

    public IUserUnlockInfo userUnlockInfo { get; private set; }

    private Action<BaseDataView> callbackOnTapOpen;

    private Action<BaseDataView> callbackOnTapUnlock;

    public override void Awake()
    {
        // The listener is bound once in Awake, before any Init, so Init only changes the callbacks
        // and the enabled state.
        if (btnSelect != null) this.btnSelect.BtnInit(this.OnTap, ButtonComponent.Trigger.OnClick);

        base.Awake();
    }

    protected virtual void OnTap()
    {
        if (!isOpen)
        {
            if (callbackOnTapUnlock != null)
            {
                callbackOnTapUnlock(this);
            }
            else
            {
                UnlockInfoLockModalDisplayOption option = new UnlockInfoLockModalDisplayOption(
                    "Prefabs/Modal/Common/UnlockInfoLockModal",
                    this.userUnlockInfo.mstUnlock
                );

                AppMgrs.scene.ShowModal(option);
            }

            // A locked entry never reaches the open callback.
            return;
        }

        if (this.callbackOnTapOpen != null)
        {
            this.callbackOnTapOpen(this);
        }
    }

    public void StartPlaying()
    {
        if (!isOpen) return;

        UtilComponent.SetActive(objUnLock, false);
        UtilComponent.SetActive(objSelected, true);
    }

    public void FinishPlaying()
    {
        if (!isOpen) return;

        UtilComponent.SetActive(objUnLock, true);
        UtilComponent.SetActive(objSelected, false);

    }

    public void Init(IUserUnlockInfo userUnlockInfo, Action<BaseDataView> callbackOnTapOpen = null,
       bool isShowBadge = true, Action<BaseDataView> callbackOnTapUnlock = null
       )
    {
        this.userUnlockInfo = userUnlockInfo;

        UtilComponent.SetLabel(this.txtDescription, this.userUnlockInfo.mstUnlock.description);
        isOpen = userUnlockInfo.isOpen;

        if (isOpen)
        {
            // The icon sprite is set only for open entries; locked entries keep their current
            // icon.
            UtilComponent.SetSpriteAtlasUV(this.spriteAtlasUV, string.Format(DEFINE_APP.FILE.ATLAS.COMMON.UNLOCK_ICON_OFF, this.userUnlockInfo.mstUnlock.unlockType));

            if (this.imgIcon != null)
            {
                this.imgIcon.SetNativeSize();
            }
        }
              
        // An open entry with no open callback is disabled. A locked entry is never disabled, even
        // with no callback, so a tap can still show the lock modal.
        bool isDisable = callbackOnTapOpen == null && isOpen;

        UtilComponent.SetActive(this.objDisable, isDisable);
        UtilComponent.SetActive(this.objSelected, false);

        UtilComponent.SetActive(this.objLock, !isOpen);
        UtilComponent.SetActive(this.objUnLock, !isDisable && isOpen);
        if (this.btnSelect != null) this.btnSelect.enabled = !isDisable;

        if (this.objNew != null && isShowBadge)
        {
            // Entries whose info does not implement IUserBadgeData never show the new badge.
            var userBadgeData = this.userUnlockInfo as IUserBadgeData;
            var isBadge = userBadgeData == null ? false : userBadgeData.isBadge;

            UtilComponent.SetActive(this.objNew, isBadge);
        }

        bool isChara = this.userUnlockInfo.mstUnlock.unlockType == "chara_voice" && isOpen;
        // Open character voice entries use the panel tap sound; every other entry uses the UI
        // sound.
        if (btnSelect != null) btnSelect.seId = isChara ? DEFINE_APP.SE_ID.PANEL_TAP : DEFINE_APP.SE_ID.UI;

        this.callbackOnTapOpen = callbackOnTapOpen;

        this.callbackOnTapUnlock = callbackOnTapUnlock;
    }

    public void SetTutorial(bool isActive)
    {
        btnSelect.SetEnabled(isActive);
        UtilComponent.SetActive(tutorialArrow, isActive);
        if (isActive)
        {
            // Moves the arrow 20 units right over 0.7 seconds and back again, repeating without
            // end.
            tutorialArrow.DOLocalMoveX(tutorialArrow.localPosition.x + 20, 0.7f, false).SetEase(Ease.InCubic).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
