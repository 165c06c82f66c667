/*
 * A switch that, for the push-notice option, requires overlay permission before the change is
 * applied. It also mirrors the setting to a push tag.
 */
using UnityEngine;

public class OptionSwitchNotificationComponent : OptionSwitchComponent
{
	// ON/OFF変更
	public override void OnChange(bool isActive)
	{
		//プッシュ通知（OPTION,NOTICE_PUSH）の場合は、overlayパーミッションチェック
		if (optionType == DEFINE_APP.OPTION.OPTION_TYPE_BOOL.NOTICE_PUSH) {
			if (!AppMgrs.felloPush.HasOverlayPermission()) {
				//overlayパーミッションがなければ取得を促す
				AppMgrs.felloPush.RequestOverlayPermission(true);
				// Returning here leaves both the stored value and the ON or OFF display unchanged.
				return;	//値変更せずに、抜け
			}
			// The tag is set to 1 for on and 0 for off.
			AppMgrs.felloPush.SetTag("PUSH_FLG", isActive ? 1 : 0);
		}

		// 値変更
		base.OnChange(isActive);
	}
}
