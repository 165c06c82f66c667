/*
 * Shows the download-in-progress label and, only when the access progress reports a total of at
 * least two accesses, reveals the progress bar and animates trailing dots on the label before
 * handing off to the base view update. Single-access or missing progress keeps the bar hidden and
 * skips the base update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ロード中の表示画面
/// データ更新と共に文言とプログレスバーを制御し表示する
/// </summary>
public class CustomLoadingProgressView : LoadingProgressView
{
	/// <summary>ロード中の文言</summary>
	private const string TXT_NOW_LOADING = "データダウンロード中";
	/// <summary>文言の更新時間(1秒ずつ文言に . を増やしていく)</summary>
	private const float NOW_LOADING_DOT_TIME = 1f;

	/// <summary>プログレスバーの親オブジェクト</summary>
	[SerializeField] private GameObject		objAccessProgressWrap;
	//文言「データダウンロード中」のテキスト
	[SerializeField] private Text			txtNowLoading;

	private int multiAccessMinCount			= 2;
	private string nowLoadingDotTxt			= string.Empty;

	/// <summary>複数アクセスかを返す</summary>
	private bool isAccessProgress
	{
		// With no progress source this is false, so the bar stays hidden; a total count of 1 is
		// false too, since the threshold is 2.
		get { return (null != accessProgress) ? (accessProgress.totalCount >= multiAccessMinCount) : false ;}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init(IAccessProgress accessProgress)
	{
		UtilComponent.SetLabel(txtNowLoading , TXT_NOW_LOADING + nowLoadingDotTxt);
		base.Init(accessProgress);
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	protected override void UpdateView()
	{
		// 複数アクセスならプログレスバーを表示
		if ( null != objAccessProgressWrap
		&& objAccessProgressWrap.activeSelf != isAccessProgress )
		{
			UtilComponent.SetActive(objAccessProgressWrap , isAccessProgress);
		}

		// For single or unknown progress, returning here skips both the dot animation and
		// base.UpdateView.
		if ( ! isAccessProgress )
		{
			return;
		}

		// 文言制御
		if ( timeMeasurement.CheckTime(this.GetType().FullName) > 1f )
		{
			timeMeasurement.Reset(this.GetType().FullName);
			nowLoadingDotTxt += ".";
			// Dots cycle one, two, three, then back to one: appending to "..." gives four
			// characters, which resets to ".".
			if( nowLoadingDotTxt.Length > 3 )
			{
				nowLoadingDotTxt = ".";
			}
			UtilComponent.SetLabel(txtNowLoading , TXT_NOW_LOADING + nowLoadingDotTxt);
		}

		base.UpdateView();
	}
}
