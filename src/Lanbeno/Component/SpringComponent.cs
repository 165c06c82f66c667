/*
 * Eases a RectTransform's anchoredPosition toward a target every frame and disables itself on
 * arrival.
 */
namespace Lanbeno.Component
{
  using System;
  using UnityEngine;

  /// <summary>
  /// 場所に応じたバネの振る舞いを設定するコンポーネント
  /// </summary>
  public class SpringComponent : ContentsBehaviour
  {
    public Vector2 target = Vector2.zero;
    public float strength = 10f;
    public Action onFinished;

    private void Update()
    {
      AdvanceTowardsPosition();
    }

    protected virtual void AdvanceTowardsPosition()
    {
      var delta = Time.unscaledDeltaTime;
      var finished = false;
      var cur = (transform as RectTransform).anchoredPosition;
      // With strength 8 at 60 fps, t is about 0.133, so each frame covers about 13% of the
      // remaining gap. It uses unscaled time, so it still runs when the time scale is 0.
      var pos = Vector2.Lerp(cur, target, strength * delta);

      // Within 0.1 units it snaps exactly to the target.
      if ((pos - target).sqrMagnitude < 0.01f)
      {
        pos = target;
        enabled = false;
        finished = true;
      }
      (transform as RectTransform).anchoredPosition = pos;
      if (finished && onFinished != null)
      {
        onFinished();
      }
    }

    /// <summary>
    /// Reuses an existing component and clears onFinished, so callers must set onFinished after
    /// calling Begin.
    /// </summary>
    static public SpringComponent Begin(GameObject go, Vector2 pos, float strength)
    {
      SpringComponent comp = go.GetComponent<SpringComponent>();

      if (comp == null)
      {
        comp = go.AddComponent<SpringComponent>();
      }
      comp.target = pos;
      comp.strength = strength;
      comp.onFinished = null;
      comp.enabled = true;
      return comp;
    }
  }
}
