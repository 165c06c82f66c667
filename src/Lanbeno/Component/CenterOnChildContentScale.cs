/*
 * Scales and fades each CenterOnChild child by its horizontal distance from the centre, through
 * the centerChangeScale callback that Init installs, replacing any earlier one.
 */
namespace Lanbeno.Component {
 using UnityEngine;
 using UnityEngine.UI;
  public class CenterOnChildContentScale : MonoBehaviour {
    private float maxScale = 1.3f;
    private float minScale = 1f;
    private float hoge = 100f;
    private CenterOnChild centerOnChild;

    public void Init(CenterOnChild centerOnChild) {
      this.centerOnChild = centerOnChild;
      this.centerOnChild.centerChangeScale = CenterChangeScale;
    }

    private void Update() {
      if (centerOnChild == null) {
        return;
      }
    }
    public void CenterChangeScale(Vector2 pos, RectTransform targetTran)
    {
      var scaleRange = 150f; // 画面中央からの距離に応じて150の間拡縮が変わるようにする
      var maxScale = 1.3f;
      var scale = 1f;
      var alpha = 0.3f;
      var absPosX = Mathf.Abs (pos.x);
      // Within 150 units, scale falls linearly from 1.3 to 1 and alpha from 1 to 0.3; at |x| 75
      // they are 1.15 and 0.65. Farther away they stay at 1 and 0.3.
      if (absPosX < scaleRange) {
        scale = maxScale - ((maxScale - 1f) * absPosX / scaleRange);  // 画面中央からの距離の近さに応じて大きくする
        alpha = 1f - 0.7f * absPosX / scaleRange;
      }
      targetTran.localScale = scale*Vector3.one;
      targetTran.gameObject.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, alpha);
    }
  }
}
