/*
 * Holds two callbacks for a full-storage room modal, one raising the storage limit and one
 * organizing storage, on top of the base modal options.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomFullStorageModalDisplayOption : RoomModalDisplayOptionBase {
    public Action callbackAddStorageLimit; // ストレージ拡張
    public Action callbackOrderStorage; // ストレージの整理

    public RoomFullStorageModalDisplayOption(string prefabPath, RoomContext context) : base(prefabPath, context) {
    }
}
