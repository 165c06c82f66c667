/*
 * Holds the swipe direction set on each bottle prefab; RIGHT has value 0, which
 * GMSortUnit.throwSuccess checks as an int.
 */
using UnityEngine;

public class GMSortStatus {
    public enum SwipeDirection
    {
        RIGHT,
        LEFT,
    }
}
