/*
 * Applies the serialized sorting order and layer name to a renderer once, in Awake.
 */
namespace Lanbeno.Component {
 using UnityEngine;

  public class RendererSortingOrderComponent : MonoBehaviour {
    [SerializeField]
    private Renderer _renderer;
    [SerializeField]
    private int sortingOrder;

    [SerializeField]
    private string layerName;

    private void Awake() {
      // Falls back to this object's own Renderer, and does nothing if there is none.
      if (_renderer == null) {
        _renderer = GetComponent<Renderer>();
      }
      if (_renderer == null) {
        return;
      }
      _renderer.sortingOrder = sortingOrder;
      _renderer.sortingLayerName = layerName;
    }
  }
}
