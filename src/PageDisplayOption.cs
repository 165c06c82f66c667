/*
 * PageDisplayOption is the base for page display options. It finds a page's prefab path by pageId
 * and falls back to the common page prefab when the id is not listed. ParamPageDisplayOption
 * builds a page from AppData: the "page" entry names the page id with an optional param string,
 * and an optional "panels" list names the panels. Both lookups go through the AppDisplayOptions
 * factories.
 */
using UnityEngine;


/// <summary>
/// 表示情報の基底クラス
/// </summary>
public abstract class PageDisplayOption : DisplayOption
{
	/// <summary>プレハブ名</summary>
	public override string prefabPath 
	{
		get
		{
			// Any page id missing from DEFINE_PREFAB.PAGES uses the shared common page prefab.
			if (DEFINE_PREFAB.PAGES.ContainsKey(pageId))
			{
				return DEFINE_PREFAB.PAGES[pageId];
			}
			return "Prefabs/Pages/Common/CommonPage";
		}
	}

	/// <summary>
	/// 各画面共通で異なるPanelから呼ばれるPageを取得する
	/// Pageの上に乗っているPanelが全て同じだった場合、nullを返す
	/// </summary>
	public abstract DEFINE_APP.PAGE_ID       pageId{get;}
	public abstract PanelDisplayOption firstPnlDispOpt{get;}

	/// <summary>
	/// 各画面ごとで同じPanelから呼ばれるPageを取得する
	/// </summary>
	public virtual PanelDisplayOption[] firstPnlDispOpts{get;protected set;}

	/// <summary>===デフォルトの背景を表示するかどうか</summary>
	public virtual bool bgDotFlg{get{return DEFINE_APP.bgDotFlg;}}

	/// <summary>
	/// 事前ロードが必要な場合は実装する
	/// </summary>
	protected override void InitPreLoad()
	{
	}
}

public class ParamPageDisplayOption:PageDisplayOption
{
	DEFINE_APP.PAGE_ID _pageId;
	PanelDisplayOption _firstPnlDispOpt;

	public ParamPageDisplayOption(AppData pageParam) :base()
	{
		// The constructor requires a "page" entry holding an "id". GetPageOptByParam checks for
		// both before constructing. The real option is built only to copy its pageId and, when
		// needed, its first panel option.
		AppData pageData = pageParam["page"];
		PageDisplayOption pageOptReal = AppDisplayOptions.GetPageDisplayOption((DEFINE_APP.PAGE_ID)(int)pageData["id"],pageData.ContainsKey("param")?(string)pageData["param"]:null);
		
		_pageId = pageOptReal.pageId;
		firstPnlDispOpts = GetPanelsOptByParam(pageParam);

		// When a panel list is given, _firstPnlDispOpt stays null and firstPnlDispOpts describes
		// the panels instead.
		if (firstPnlDispOpts == null)
		{
			_firstPnlDispOpt = pageOptReal.firstPnlDispOpt;
		}
	}

	public override DEFINE_APP.PAGE_ID pageId
	{
		get
		{
			return _pageId;
		}
	}

	public override PanelDisplayOption firstPnlDispOpt
	{
		get
		{
			return _firstPnlDispOpt;
		}
	}

	public static PanelDisplayOption[] GetPanelsOptByParam(AppData pageParam)
	{
		if (pageParam == null )
		{
			return null;
		}
		else if( !pageParam.ContainsKey("panels") || pageParam["panels"].Count.Equals(0) )
		{
			return null;
		}

		System.Collections.Generic.List<PanelDisplayOption> list = new System.Collections.Generic.List<PanelDisplayOption>();
		// Entries without "id" are skipped. With two entries where one lacks "id" the result holds
		// one option, and if all lack it the result is an empty array, not null.
		foreach(AppData prmData in pageParam["panels"])
		{
			if (prmData.ContainsKey("id"))
			{
				PanelDisplayOption panelOpt = AppDisplayOptions.GetPanelDisplayOption((DEFINE_APP.PANEL_ID)(int)prmData["id"],prmData.ContainsKey("param")?(string)prmData["param"]:null);
				list.Add(panelOpt);
			}
		}

		return list.ToArray();
	}

	/// <summary>
	/// Returns null when the data is null or lacks page.id, so callers can fall back to another way
	/// of building the page.
	/// </summary>
	public static PageDisplayOption GetPageOptByParam(AppData pageParam)
	{
		if (pageParam == null )
		{
			return null;
		}
		else if( !pageParam.ContainsKey("page") || !pageParam["page"].ContainsKey("id") )
		{
			return null;
		}

		return new ParamPageDisplayOption(pageParam);
	}
}
