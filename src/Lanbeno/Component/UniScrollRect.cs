/*
 * Adds a drag flag to ScrollRect that updates only in Update, so it lags the drag events and stays
 * fixed when read later that frame.
 */
namespace Lanbeno.Component {
 using UnityEngine;
 using UnityEngine.UI;
 using UnityEngine.EventSystems;

  public class UniScrollRect : ScrollRect {
    public bool isDrag { get; private set; }
    private bool _isDrag;

    private void Update() {
      isDrag = _isDrag;
    }

    public override void OnBeginDrag(PointerEventData eventData) {
      base.OnBeginDrag(eventData);
      _isDrag = true;
    }

    public override void OnEndDrag(PointerEventData eventData) {
      base.OnEndDrag(eventData);
      _isDrag = false;
    }
  }
}
