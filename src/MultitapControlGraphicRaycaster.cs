/*
 * In single-tap mode, pointers with an id of 1 or above (a second or later touch) get no UI
 * raycast results, so only pointer 0 and negative mouse ids reach the UI.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultitapControlGraphicRaycaster : GraphicRaycaster {
    public bool isSingleTapMode = true;

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
        if (isSingleTapMode && 1 <= eventData.pointerId) {
            return;
        }

        base.Raycast(eventData, resultAppendList);
    }
}
