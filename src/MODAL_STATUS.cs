/// <summary>
/// The modal animator's "ModalFlg" values: at rest, opening, closing.
/// </summary>
public enum MODAL_STATUS : byte
{
	NORMAL	= 0,
	OPEN	= DEFINE_APP.MODAL.displayOpen,
	CLOSE	= DEFINE_APP.MODAL.displayClose,
}
