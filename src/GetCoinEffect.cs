/*
 * Wraps one serialized Animation and plays it on request; Play does nothing when no animation is
 * assigned.
 */
using UnityEngine;

/*
 * コイン取得エフェクト
 */
public class GetCoinEffect : PrefabBehaviour {
	[SerializeField] Animation coinAnimation;

    /* ============================================================
	 * Public Functions
	 * ============================================================ */
    public void Play() {
        if (this.coinAnimation != null) this.coinAnimation.Play();
    }
}
