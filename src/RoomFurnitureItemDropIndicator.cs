/*
 * Indicator type that declares no members beyond RoomIndicatorBase.
 */
using UnityEngine;


public class RoomFurnitureItemDropIndicator : RoomIndicatorBase {



}
