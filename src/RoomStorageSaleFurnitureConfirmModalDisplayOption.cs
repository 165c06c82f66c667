/*
 * Display option for the sale confirmation: it passes the prefab path and the shared
 * RoomStorageModalInfo to the base and keeps the callback that the sale button invokes with this
 * option.
 */
using System;
using UnityEngine;

public class RoomStorageSaleFurnitureConfirmModalDisplayOption
  : RoomStorageModalDisplayOptionBase
{
  public System.Action<RoomStorageSaleFurnitureConfirmModalDisplayOption> callbackOnSale
  {
    get;
    private set;
  }

  public RoomStorageSaleFurnitureConfirmModalDisplayOption(
      string prefabPath,
      Action<RoomStorageSaleFurnitureConfirmModalDisplayOption> callbackSaleFurnitureConfirm,
      RoomStorageModalInfo modalInfo)
    : base(prefabPath, modalInfo)
  {
    this.callbackOnSale = callbackSaleFurnitureConfirm;
  }
}
