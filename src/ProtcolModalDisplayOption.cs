/// <summary>
/// Tells the terms modal which tab to open, defaulting to PROTOCOL, the first tab.
/// </summary>
public class ProtcolModalDisplayOption : ModalDisplayOption {


	public ProtcolModalController.ProtocolType openTabNum;
	public ProtcolModalDisplayOption (
		string prefabPath, 
		ProtcolModalController.ProtocolType openTab = ProtcolModalController.ProtocolType.PROTOCOL) 
		: base (prefabPath) {
		openTabNum = openTab;
	}
}
