/*
 * Furniture component type that declares no members beyond its base class.
 */
using UnityEngine;
using DG.Tweening;

public class RoomFurnitureItemDropComponent : RoomFurnitureComponentBase {



}
