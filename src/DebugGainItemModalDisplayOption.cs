/*
 * Opens the debug item-grant modal prefab and carries an optional callback that runs after each
 * successful grant.
 */
using System;

public class DebugGainItemModalDisplayOption : ModalDisplayOption
{
	public DebugGainItemModalDisplayOption (Action callbackUpdate = null) : base ("Prefabs/Modal/Debug/DebugGainItemModal")
	{
		this.callbackUpdate = callbackUpdate;
    }

	public Action callbackUpdate {
		get;
		private set;
	}
}
