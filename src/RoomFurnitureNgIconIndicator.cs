/*
 * Floating icon that follows one furniture in canvas space and bobs vertically. Set with null
 * hides it. Update hides its root while the furniture is inactive or clipping mode is on.
 */
using UnityEngine;
using DG.Tweening;


public class RoomFurnitureNgIconIndicator : RoomIndicatorBase {

    [SerializeField]
    private GameObject objectRoot;
    
    private RoomFurnitureBase furniture;

    public override void Awake()
    {
        // Starts at y -8 and tweens to 8 over 1 second, looping back and forth forever with
        // easing, a swing of 16 units each way.
        this.objectRoot.transform.SetLocalPositionY(-8);
        this.objectRoot.transform.DOLocalMoveY(8, 1)
                                    .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
                                    .SetEase(DG.Tweening.Ease.InOutSine);
    }

    public void Set(RoomFurnitureBase furniture)
    {
        this.furniture = furniture;

        if (this.furniture != null) {
            SetActive(true);
            UpdateTransform();
        }
        else {
            SetActive(false);
        }
    }

    public override void OnEnable()
    {
        UpdateTransform();
    }

    /// <summary>
    /// Uses the same visibility rule as the level-up indicator, with no timer.
    /// </summary>
    private void Update()
    {
        bool isValid = true;
        isValid &= furniture.gameObject.activeInHierarchy;
        isValid &= !context.sideMenu.isClippingMode;

        if (objectRoot.activeSelf != isValid) {
            objectRoot.SetActive(isValid);
        }

        if (isValid) {
            UpdateTransform();
        }
    }

    private void UpdateTransform()
    {
        if (furniture == null) {
            return ;
        }

        // Assigning to a Vector2 drops the furniture's z, so only x and y reach the canvas
        // conversion.
        Vector2 localPosition = furniture.transform.localPosition;
        transform.localPosition = context.MoveToCanvasFromRoomOffset(localPosition);

        float roomScale = context.roomScale;
        transform.SetLocalScale(roomScale, roomScale, roomScale);
    }
}
