/*
 * Adds a DOTween alpha fade for UI Graphics that returns null when the target is null.
 */
namespace Lanbeno {
 using DG.Tweening;
 using UnityEngine;
 using UnityEngine.UI;

  public static class DoTweenExtend {
    public static Tween DoAlpha(this Graphic self, float endValue, float duration) {
      if (self == null)
      {
        return null;
      }
      return DOTween.ToAlpha(() => self.color, color => self.color = color, endValue, duration);
    }
  }
}
