/*
 * Shows an evolution countdown or a finished marker above one furniture and follows its position
 * and the room scale every frame. Set binds the furniture and chooses the running or elapsed view.
 * Update hides the root while the furniture is inactive or clipping mode is on, and refreshes the
 * time label once per second until evolution has elapsed.
 */
using UnityEngine;
using UnityEngine.UI;


public class RoomFurnitureLevelUpIndicator : RoomIndicatorBase {
    /// <summary>
    /// Seconds between label refreshes.
    /// </summary>
    private const float UPDATE_INTERVAL = 1f;

    [SerializeField]
    private GameObject objectRoot;

    [SerializeField]
    private GameObject objectRuntime;

    [SerializeField]
    private GameObject objectElapsed;

    [SerializeField]
    private Text textTimeLeft;

    private RoomFurnitureBase furniture;

    private float timer;

    private UserRoomItemData itemData
    {
        get { return this.furniture.itemData; }
    }

    private bool isElapsed;

    public void Set(RoomFurnitureBase furniture)
    {
        this.furniture = furniture;

        this.name = "FurnitureLevelUpIndicator_" + this.furniture.itemData.user_room_item_id;

        // Because the timer starts at the interval, the first visible Update refreshes the label
        // at once, since interval plus deltaTime already exceeds it.
        this.timer = UPDATE_INTERVAL;

        // Once elapsed, the elapsed view is shown and Update stops counting.
        this.isElapsed = this.itemData.isEvolElapsed;
        objectRuntime.SetActive(!isElapsed);
        objectElapsed.SetActive(isElapsed);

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

    private void Update()
    {
        bool isValid = true;
        // While the furniture is inactive or clipping mode is on, the root is hidden and the label
        // is not refreshed.
        isValid &= furniture.gameObject.activeInHierarchy;
        isValid &= !context.sideMenu.isClippingMode;

        if (objectRoot.activeSelf != isValid) {
            objectRoot.SetActive(isValid);
        }

        if (isValid) {
            UpdateTransform();
        }

        if (isElapsed || !isValid) {
            return ;
        }

        this.timer += Time.deltaTime;
        if (this.timer > UPDATE_INTERVAL) {
            this.timer = 0;

            // Non-empty time text gets a "remaining" prefix, so "01:02:03" becomes "あと 01:02:03";
            // an empty result is set unchanged.
            string value = RoomUtility.GetTimeTextOfTimeLeft(furniture.itemData.evol_end_time, "HH:mm:ss");
            if(!string.IsNullOrEmpty(value))
            {
                value = "あと "+value;
            }
            UtilComponent.SetLabel(textTimeLeft, value);

            isElapsed = this.itemData.isEvolElapsed;

            // The views switch here only from running to elapsed, never back.
            if (isElapsed == true)
            {
                objectRuntime.SetActive(!isElapsed);
                objectElapsed.SetActive(isElapsed);
            }
        }
    }

    private void UpdateTransform()
    {
        if (furniture == null) {
            return ;
        }

        Vector3 localPosition = furniture.transform.localPosition;
        // Maps the furniture's room-local position to canvas space and matches the room scale,
        // which keeps the indicator over the furniture when zoomed.
        transform.localPosition = context.MoveToCanvasFromRoomOffset(localPosition);

        float roomScale = context.roomScale;
        transform.SetLocalScale(roomScale, roomScale, roomScale);
    }
}
