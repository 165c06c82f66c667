/*
 * Keeps the room root inside screen borders and its scale within display limits each frame.
 * Prepare sets the default scale, places the root at a fixed depth and caches four edge grids
 * whose world positions are compared with the borders; Update does nothing until then. After a
 * move, Update shifts the target so no edge crosses its border, eases the shared roomScale toward
 * its limits, and applies position, depth and scale. Furniture raycasts are off while this changes
 * anything and come back once it settles. Each frame's position and scale are kept for the next
 * comparison.
 */
using UnityEngine;

/// <summary>
/// ROOM本体位置調整.
/// </summary>
public class RoomOffsetBehavior : ContentsBehaviour
{
    /// <summary>
    /// Edge limits divided in Update by the content minimum size, giving the values compared with
    /// the grids' world positions.
    /// </summary>
    [System.Serializable]
    private struct Border {
        public float left;
        public float right;
        public float top;
        public float bottom;
    }

    [SerializeField]
    private Border normalBorder;
    /// <summary>
    /// Used instead of normalBorder while the side menu is in clipping mode.
    /// </summary>
    [SerializeField]
    private Border clippingBorder;

    private RoomContext context;

    /// <summary>
    /// Position Update moves toward; it is recalculated after a move or when the scale shrinks.
    /// </summary>
    private Vector3 targetPosition;
    /// <summary>
    /// Last frame's position and scale; differences from them decide which checks run.
    /// </summary>
    private Vector3 beforePosition;
    private float   beforeScale;

    private RoomGridBase lGrid;
    private RoomGridBase tGrid;
    private RoomGridBase rGrid;
    private RoomGridBase bGrid;

    /// <summary>
    /// Guards Update until Prepare has cached the context and grids.
    /// </summary>
    private bool isPrepared;
    /// <summary>
    /// True while a move or scale change is being applied, so raycasts are restored just once when
    /// it stops.
    /// </summary>
    private bool isChanged;

    public void Prepare(RoomContext context)
    {
        this.context = context;
        // 適用するScaleの初期化.
        context.SetDefaultRoomScale();
        // Depth comes from draw order 450 as a positive value; Update reapplies the same z after
        // each move.
        float z = Mathf.Abs(RoomUtility.DrawOrderToDepth(450));
        transform.SetLocalPosition(0f, -50f, z);

        // Bound用情報を予め取得しておく.
        lGrid = context.gridFloorManager.GetLeft();
        rGrid = context.gridFloorManager.GetRight();
        // The top edge is taken from a wall grid, the other three from the floor.
        tGrid = context.gridWallManager.GetLSideRightTop();
        bGrid = context.gridFloorManager.GetBottom();

        isPrepared = true;
        isChanged = false;
    }

    private void Update()
    {
        // 初期化しているか
        if (!isPrepared) return;

        // Positionに変化があれば、Scaleとの整合性をはかる.
        var p1 = transform.position;
        // Only X and Y are compared, so a change in z alone does not trigger the bound checks.
        if (Vector2.Distance(p1, beforePosition) > 0f)
        {
            // 移動を反映
            targetPosition = transform.position;

            Border border = context.sideMenu.isClippingMode ? clippingBorder : normalBorder;

            // 画面枠の座標
            var SCREEN_X = border.left / DEFINE_APP.SCREEN.CONTENT_MIN.x;
            var SCREEN_X2 = border.right / DEFINE_APP.SCREEN.CONTENT_MIN.x;
            var SCREEN_Y = border.top / DEFINE_APP.SCREEN.CONTENT_MIN.y;
            var SCREEN_Y2 = border.bottom / DEFINE_APP.SCREEN.CONTENT_MIN.y;

            // Boundチェック
            if (lGrid.transform.position.x > SCREEN_X)
            {
                // Each check shifts the target by the overshoot: a left grid at x 1.2 with a
                // border value of 1.0 moves the target by -0.2, putting the left edge on the
                // border.
                targetPosition.x += SCREEN_X - lGrid.transform.position.x;
            }
            if (rGrid.transform.position.x < SCREEN_X2)
            {
                targetPosition.x += SCREEN_X2 - rGrid.transform.position.x;
            }
            if (tGrid.transform.position.y < SCREEN_Y)
            {
                targetPosition.y += SCREEN_Y - tGrid.transform.position.y;
            }
            if (bGrid.transform.position.y > SCREEN_Y2)
            {
                targetPosition.y += SCREEN_Y2  - bGrid.transform.position.y;
            }
        }

        // ScaleのBoundチェック.
        if (context.roomScale < context.displayScale.roomMin)
        {
            // Scale outside the limits closes 20% of the gap per frame: with a minimum of 0.5, a
            // scale of 0.3 becomes 0.34, then 0.372.
            context.roomScale += (context.displayScale.roomMin - context.roomScale) * 0.2f;
        }

        if (context.roomScale > context.displayScale.roomMax)
        {
            context.roomScale += (context.displayScale.roomMax - context.roomScale) * 0.2f;
        }

        // 縮小する時はPositionを縮小の原点を中心に正しい位置に動く様に補正する.
        if (context.roomScale < this.beforeScale)
        {
            var small = context.displayScale.roomMin;
            var big   = context.displayScale.roomMax;
            // near is where the scale sits between min and max, capped at 1, and the target
            // becomes the current position times near, replacing the bound-check target and
            // pulling toward the world origin. With min 0.5, max 1.5 and scale 1.0, near is 0.5.
            var near  = Mathf.Min(1f, (this.context.roomScale - small) / (big - small));
            this.targetPosition = near * p1;
        }

        // ここでpositionの補正値計算からScale適応までを行う.
        bool isEnableMove = false;
        // Changes count only above 0.001, so tiny float drift does not keep raycasts switched off.
        isEnableMove |= Vector2.Distance(this.targetPosition, p1) > 0.001f;
        isEnableMove |= Mathf.Abs(context.roomScale - this.beforeScale) > 0.001f;

        if (isEnableMove)
        {
            this.isChanged = true;
            // 補正値を適応可能か(補正値が小さい場合は処理を行わない)
            var offset = 1f;
            // With offset 1 the position reaches the target in a single frame.
            p1.x += (this.targetPosition.x - p1.x) * offset;
            p1.y += (this.targetPosition.y - p1.y) * offset;
            transform.position = p1;

            // Zがずれるバグを修正
            float z = Mathf.Abs(RoomUtility.DrawOrderToDepth(450));
            transform.SetLocalPositionZ(z);

            transform.SetLocalScale(context.roomScale, context.roomScale, 1f);
            // 移動中は家具クリックを無効化
            if (context.furnitureManager.isEnabledRaycast)
            {
                context.furnitureManager.SetRaycastTarget(false);
            }
        }
        else if (this.isChanged)
        {
            this.isChanged = false;
            // Raycasts come back on the first settled frame after a change.
            context.furnitureManager.SetRaycastTarget(true);
        }

        // Zoom率に1%オフセットを掛けて固定表示すると、キャンセル時に位置がずれる現象を防止する.
        context.isChangedRoomScale = !RoomUtility.FloatEquals(context.roomScale, beforeScale, 0.01f);

        ////////////////////////////////////////////////////////
        // ROOMスクロールの記録を残す
        ////////////////////////////////////////////////////////
        this.beforePosition = transform.position;
        // Saved after everything is applied, so the next frame compares against what was actually
        // set.
        this.beforeScale = context.roomScale;
    }

}
