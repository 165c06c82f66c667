/*
 * Shows a floating balloon above a room content, made of a form sprite, an icon and an optional
 * number. Awake starts an endless bobbing tween. Set picks the sprites, resets input listeners,
 * and either shows the balloon or deactivates it when there is no content. Appear scales the
 * balloon in and turns on per-frame tracking. While tracking, Update hides the root during
 * clipping, item selection, multiple selection or avatar selection, and otherwise keeps the
 * balloon over the content at the current room scale.
 */
using DG.Tweening;
using UnityEngine;
using static DEFINE_APP;
using System;

public class RoomBalloonIndicator : RoomIndicatorBase
{
    #region Serialize
    /// <summary>
    /// Root that is bobbed, scaled and toggled by Update; the component's own transform follows the
    /// content.
    /// </summary>
    [SerializeField]
    GameObject objectRoot;


    /// <summary>
    /// SpriteAtlasUVコンポーネント：吹き出し：背景画像
    /// </summary>
    [SerializeField]
    SpriteAtlasUV balloonFormSprite;


    /// <summary>
    /// SpriteAtlasUVコンポーネント：吹き出し：アイコン画像
    /// </summary>
    [SerializeField]
    SpriteAtlasUV balloonIconSprite;


    /// <summary>
    /// EarningsCounterコンポーネント：吹き出し：数値
    /// </summary>
    [SerializeField]
    EarningsCounter indexCounter;
    #endregion


    /// <summary>
    /// 更新フラグ
    /// </summary>
    bool isUpdate;

    /// <summary>
    /// コンテンツデータ
    /// </summary>
    RoomContentBase content;


    /// <summary>
    /// 座標Y
    /// </summary>
    float offsetY;


    /// <summary>
    /// 入力モジュール
    /// </summary>
    RoomGraphicsInputModule _inputModule;
    public RoomGraphicsInputModule inputModule
    {
        get
        {
            if (_inputModule == null)
            {
                // Created on first access and prepared with the base class's context.
                _inputModule = gameObject.AddComponent<RoomGraphicsInputModule>();
                _inputModule.Prepare(context);
            }
            return _inputModule;
        }
    }


    /// <summary>
    /// 基本初期化処理：Awake
    /// </summary>
    public override void Awake()
    {
        // Starts at y -6 and tweens to 4 over 1.5 s, looping forever (-1) as a yoyo, so the root
        // swings between -6 and 4.
        objectRoot.transform.SetLocalPositionY(-6f);
        objectRoot.transform.DOLocalMoveY(4.0f, 1.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }


    /// <summary>
    /// 設定
    /// </summary>
    /// <param name="content">コンテンツデータ</param>
    /// <param name="balloon">吹き出しタイプ</param>
    public void Set(RoomContentBase content, float offsetY, ROOM.BALLOON_TYPE balloon, ROOM.BALLOON_FORM_TYPE balloonForm)
    {
        this.content = content;
        this.offsetY = offsetY;

        // Tracking stays off until Appear.
        isUpdate = false;

        UtilComponent.SetActive(indexCounter, false);

        // Form or icon types missing from the tables keep the previous sprite.
        if (ROOM.BALLOON_FORM_SPRITE_NAMES.ContainsKey(balloonForm))
        {
            UtilComponent.SetSpriteAtlasUV(balloonFormSprite, ROOM.BALLOON_FORM_SPRITE_NAMES[balloonForm]);
            balloonFormSprite.SetNativeSize();
        }

        if (ROOM.BALLOON_ICON_SPRITE_NAMES.ContainsKey(balloon))
        {
            UtilComponent.SetSpriteAtlasUV(balloonIconSprite, ROOM.BALLOON_ICON_SPRITE_NAMES[balloon]);
            balloonIconSprite.SetNativeSize();
        }

        // Reset so a reused indicator drops handlers from its earlier content.
        inputModule.ResetListener();

        if (this.content != null)
        {
            SetActive(true);
            UpdateTransform();
            Appear();
        }
        else
        {
            SetActive(false);
        }
    }


    /// <summary>
    /// インデックス番号設定
    /// </summary>
    public void SetIndex(int index)
    {
        if (indexCounter != null)
        {
            UtilComponent.SetActive(indexCounter, true);
            indexCounter.Set(index);
        }
    }


    /// <summary>
    /// 出現させる
    /// </summary>
    /// <param name="onAppeared">出現完了時の処理</param>
    public override void Appear(Action onAppeared = null)
    {
        isUpdate = true;

        // Pops from zero to full scale over 0.4 s with OutBack easing, which overshoots before
        // settling.
        objectRoot.transform.localScale = Vector3.zero;
        objectRoot.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (onAppeared != null)
            {
                onAppeared();
            }
        });
    }


    /// <summary>
    /// 消去させる
    /// </summary>
    public override void Hide(Action onHidden = null)
    {
        // Shrinks to zero over 0.4 s with InBack easing.
        objectRoot.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (onHidden != null)
            {
                onHidden();
                isUpdate = false;
            }
        });
    }


    /// <summary>
    /// 削除
    /// </summary>
    public override void OnDelete()
    {
        isUpdate = false;
    }


    /// <summary>
    /// 有効化した時処理
    /// </summary>
    public override void OnEnable()
    {
        // Repositions at once on enable, so no frame is drawn at a stale position; returns early
        // without content.
        UpdateTransform();
    }


    private void Update()
    {
        if (isUpdate == false)
        {
            return;
        }

        // Visible only when the content is active in the hierarchy and none of the four modes is
        // on; SetActive is called only when this changes.
        bool isActive = true;
        isActive &= content.gameObject.activeInHierarchy;
        isActive &= !context.sideMenu.isClippingMode;
        isActive &= !context.furnitureManager.isSelectItem;
        isActive &= !context.isMultipleSelect;
        isActive &= !context.avatarManager.isAvatarSelectMode;

        if (objectRoot.activeSelf != isActive)
        {
            objectRoot.SetActive(isActive);
        }

        if (isActive == true)
        {
            UpdateTransform();
        }
    }


    private void UpdateTransform()
    {
        if (content == null)
        {
            return;
        }

        // For example, content at (120, 40) with offsetY 60 gives (120, 100), which is converted
        // to canvas space outside the tutorial. With roomScale 0.8 and content display scale 1.25,
        // the uniform scale is 1.0.
        Vector2 pos = content.transform.localPosition;

        pos.y += offsetY;

        if(AppMgrs.tutorial.isTutorial == false)
        {
            pos = context.MoveToCanvasFromRoomOffset(pos);
        }

        transform.localPosition = pos;

        float scale = context.roomScale * context.displayScale.content;
        transform.SetLocalScale(scale, scale, scale);
    }
}
