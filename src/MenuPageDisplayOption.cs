/*
 * Describes the menu page: its page id plus an optional first panel that falls back to the menu
 * top panel.
 */
using UnityEngine;

//=====Option=====
/// <summary>
/// メニュー画面全体のオプション
/// </summary>
public class MenuPageDisplayOption : PageDisplayOption
{
	//----------コンストラクタ
	public MenuPageDisplayOption() : base(){ }
	/// <summary>
	/// The AppData argument is ignored, so this behaves like the parameterless constructor.
	/// </summary>
	public MenuPageDisplayOption(AppData appData) : base() { }

	public MenuPageDisplayOption(PanelDisplayOption firstPanel) : base()
	{
		_firstPnlDispOpt = firstPanel;
	}


	//----------定義
	// ページ番号
	public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.MENU; } }

	// 最初に表示されるべきパネルのオプション
	private PanelDisplayOption _firstPnlDispOpt;
	public override PanelDisplayOption firstPnlDispOpt
	{
		get
		{
			// With no first panel given, every read returns a new MenuTopPanelDisplayOption.
			if (_firstPnlDispOpt == null)
			{
				return new MenuTopPanelDisplayOption();
			}
			return _firstPnlDispOpt;
		}
	}
}
