/*
 * One row in an info list that shows the title, days since posting, the opening date and a badge.
 * On tap it passes the record id to the caller and hides the badge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
 *	@brief	掲載情報
 */
public class InfoCategoryDataView : PrefabBehaviour {

	public MstInfoData mstInfo { get; private set; }

	[SerializeField] GameObject newImageObj = null;
	[SerializeField] Text dayTxt = null;
	[SerializeField] Text beforDayTxt = null;
	[SerializeField] Text titleTxt = null;

	[SerializeField] ButtonComponent buttonComponent = null;

	private Action<long> callback = null;

	public void Init( MstInfoData infoData, Action<long> callback ) {
		mstInfo = infoData;

		UtilComponent.SetLabel( titleTxt, infoData.title );
		// Only whole days of timeSpan are shown, so anything under a day reads as 0 days.
		UtilComponent.SetLabel( beforDayTxt,  infoData.timeSpan.Days + "日前" );
		UtilComponent.SetLabel( dayTxt, infoData.openDate.ToString("yyyy/MM/dd HH:mm") );
		this.callback = callback;

		buttonComponent.BtnInit( new BtnOption( string.Empty, DEFINE_APP.SE_ID.DONE, OnTapButton ), ButtonComponent.Trigger.OnClick );
		UtilComponent.SetActive( newImageObj, infoData.isBadge );
	}

	// ボタンをタップした時の処理
	private void OnTapButton() {
		// The id goes to the caller first, and then the badge is cleared for this row only.
		callback.Invoke( mstInfo.id );
		UtilComponent.SetActive( newImageObj, false );
	}
}
