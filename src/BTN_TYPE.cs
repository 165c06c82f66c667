/// <summary>
/// The buttons of a modal (ModalDisplayOption.action, BtnCompTable).
/// </summary>
public enum BTN_TYPE
{
	DONE,
	CANCEL,
	NONE,
}
