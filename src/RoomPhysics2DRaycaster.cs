/*
 * Event-system raycaster that casts the pointer's camera ray against 2D colliders and reports each
 * hit with sort data from its SpriteRenderer. In single-tap mode pointers with id 1 or above are
 * ignored. Hits go into a reused buffer sized by maxDetectCount, so at most that many colliders
 * are reported per pointer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Raycastrer
/// </summary>
public class RoomPhysics2DRaycaster : PhysicsRaycaster
{
    /// <summary>
    /// Upper bound on hits per raycast; values below 1 are treated as 1.
    /// </summary>
    [SerializeField]
    private int maxDetectCount;
    [SerializeField]
    private bool isSingleTapMode; // TouchID 0 != 1 を判定に使用

    private RaycastHit2D[] hits;

    protected RoomPhysics2DRaycaster()
        : base()
    {
        // Runs in the constructor, before Unity applies serialized values, so maxDetectCount here
        // is normally its default; Raycast resizes the buffer to the serialized count.
        this.maxDetectCount = Mathf.Max(1, this.maxDetectCount);
        this.hits = new RaycastHit2D[this.maxDetectCount];
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        // Without an event camera no ray can be built, so nothing is added.
        if (
            this.eventCamera == null ||
            (this.isSingleTapMode && eventData.pointerId >= 1)
        ) {
            return;
        }

        Ray ray = this.eventCamera.ScreenPointToRay(eventData.position);
        // Ray length is the camera's clip range, far minus near.
        float dist = this.eventCamera.farClipPlane - this.eventCamera.nearClipPlane;
        // The buffer is rebuilt only when its size differs from the serialized count, such as
        // after the constructor's default.
        if (this.hits.Length != Mathf.Max(1, this.maxDetectCount))
        {
            this.hits = new RaycastHit2D[Mathf.Max(1, this.maxDetectCount)];
        }
        int hitCnt = Physics2D.RaycastNonAlloc(
            ray.origin,
            ray.direction,
            this.hits,
            dist,
            this.finalEventMask
        );
        if (this.hits.Length != 0)
        {
            for (int i = 0; i < hitCnt && i < this.hits.Length; i++)
            {
                SpriteRenderer spriteRenderer = hits[i].collider.gameObject.GetComponent<SpriteRenderer>();
                // Distance is measured from the camera to the hit object's transform, not the hit
                // point. index is the list position before adding, and a missing SpriteRenderer
                // gives layer and order 0.
                RaycastResult result = new RaycastResult
                {
                    gameObject     = hits[i].collider.gameObject,
                    module         = this,
                    distance       = Vector3.Distance(this.eventCamera.transform.position, hits[i].transform.position),
                    worldPosition  = hits[i].point,
                    worldNormal    = hits[i].normal,
                    screenPosition = eventData.position,
                    index          = resultAppendList.Count,
                    sortingLayer   = spriteRenderer != null ? spriteRenderer.sortingLayerID : 0,
                    sortingOrder   = spriteRenderer != null ? spriteRenderer.sortingOrder : 0
                };
                resultAppendList.Add(result);
            }
        }
    }
}
