/*
 * The option for the trust rank-up modal. It builds the notice from server data when constructed
 * and holds the close callback. SetNotice adds further unlocked content to the same notice instead
 * of replacing it.
 */
using System;

public class UserCharaTrustRankUpModalDisplayOption : ModalDisplayOption
{
	public UserCharaTrustRankUpModalDisplayOption(int charaId, AppData data, Action<ModalDisplayOption> callback, bool isSystemModal) : base("Prefabs/Modal/Common/UserCharaTrustRankUpModal", isSystemModal)
	{
		this.notice = new CharaTrustRankUpNoticeData (charaId, data);
		this.callback = callback;
	}

	public CharaTrustRankUpNoticeData notice {
		get;
		private set;
	}

	public Action<ModalDisplayOption> callback {
		get;
		private set;
	}

	public void SetNotice(AppData data)
	{
		this.notice.SetNotice (data);
	}
}
