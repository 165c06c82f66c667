using UnityEngine;

/// <summary>
/// Page controller.
/// </summary>
public abstract class PageController : PrefabBehaviour
{
	public Transform main2DCamera;

    public Transform mainFreeCamera;
	
	/// <summary>
	/// Panelの表示位置親
	/// </summary>
	public Transform panelParent;
	
	public PageDisplayOption pageDispOpt{get{ return prefabDispOpt as PageDisplayOption;}}
	
	/// <summary>
	/// Override this instance.
	/// </summary>
	public override void Initialize ()
	{
		// Set before the base call so the base initialization sees that this page should not be
		// auto-deactivated.
		isAutoInActive = false;
		base.Initialize ();
	}
}
