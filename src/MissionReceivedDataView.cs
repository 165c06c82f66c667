/*
 * Shows one received item through an item info view, and Display adds nothing further.
 */
using UnityEngine;

public class MissionReceivedDataView : BaseDataView {
	[SerializeField] private ItemInfoView	itemInfoView = null;

	public void Init( ItemInfo itemInfo ) {
		this.itemInfoView.Init( itemInfo, false );
		Display();
	}
	private void Display() {
	}
}
