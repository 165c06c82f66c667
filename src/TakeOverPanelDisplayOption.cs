/*
 * Holds the display settings for the takeover panels. The base class sets the top panel id, the
 * title and subtitle, the default background and a simple header. Each subclass overrides the
 * panel id and subtitle, repeats the same title, and inherits the background and header. Panels
 * move to one another by passing `new` instances of these subclasses to AppMgrs.scene.Next.
 */
using UnityEngine;

public class TakeOverBasePanelDisplayOption : PanelLocalDisplayOption
{
	public TakeOverBasePanelDisplayOption() { }
	public TakeOverBasePanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_TOP; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "データを引き継ぐことができます"; } }
	public override DEFINE_APP.BG_TYPE bgType 		{ get { return DEFINE_APP.BG_TYPE.DEFAULT; } }
	public override headerTypeEnum headerType 		{ get { return headerTypeEnum.SIMPLE; } }
}

/// <summary>
/// Repeats the base class's panel id, title and subtitle, so it shows the same as the base option.
/// </summary>
public class TakeOverTopPanelDisplayOption : TakeOverBasePanelDisplayOption
{
	public TakeOverTopPanelDisplayOption() { }
	public TakeOverTopPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_TOP; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "データを引き継ぐことができます"; } }
}

/// <summary>
/// Opened from the top panel's create button; the subtitle says an ID can be created.
/// </summary>
public class TakeOverCreateIDPanelDisplayOption : TakeOverBasePanelDisplayOption
{
	public TakeOverCreateIDPanelDisplayOption() { }
	public TakeOverCreateIDPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_CREATE_ID; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "カクプリIDを作成できます"; } }
}

/// <summary>
/// Opened by TakeOverCreateIDPanelController after its create API succeeds.
/// </summary>
public class TakeOverIDConfirmPanelDisplayOption : TakeOverBasePanelDisplayOption 
{
	public TakeOverIDConfirmPanelDisplayOption() { }
	public TakeOverIDConfirmPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_ID_CONFIRM; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "カクプリIDを作成しました"; } }
}

/// <summary>
/// Opened by both change-account buttons on the top panel, one before an ID exists and one after.
/// </summary>
public class TakeOverChangeAccountPanelDisplayOption : TakeOverBasePanelDisplayOption 
{
	public TakeOverChangeAccountPanelDisplayOption() { }
	public TakeOverChangeAccountPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_CHANGE_ACCOUNT; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "別のアカウントでログインできます"; } }
}
/// <summary>
/// Opened by the top panel's reset-password button; the subtitle says the password can be changed.
/// </summary>
public class TakeOverResetPasswordPanelDisplayOption : TakeOverBasePanelDisplayOption 
{
	public TakeOverResetPasswordPanelDisplayOption() { }
	public TakeOverResetPasswordPanelDisplayOption(AppData param) : base(param) { }
	public override DEFINE_APP.PANEL_ID panelId 	{ get { return DEFINE_APP.PANEL_ID.MENU_TAKEOVER_RESET_PASSWORD; } }
	public override string panelTitle 		{ get { return "データ引き継ぎ"; } }
	public override string panelSubTitle 	{ get { return "パスワードを変更できます"; } }
}
