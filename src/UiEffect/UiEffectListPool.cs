/*
 * Keeps one static pool of List<T> for each element type T, since each closed generic type has its
 * own static field. Get takes a list from the pool and Release hands it back. The callback passed
 * to the pool clears each list it receives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UiEffect {
    public static class UiEffectListPool<T> {
        // Object pool to avoid allocations.
        private static readonly UiEffectObjectPool<List<T>> s_ListPool = new UiEffectObjectPool<List<T>>(null, l => {
            l.Clear();
        });

        public static List<T> Get() {
            return s_ListPool.Get();
        }

        public static void Release(List<T> toRelease) {
            s_ListPool.Release(toRelease);
        }
    }
}
