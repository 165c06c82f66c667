/*
 * Controller base whose Init only logs and whose view hooks only call the base. Quit requests a
 * memory reset and then loads the given scene, switching to the scene cache instead of resetting
 * the whole app cache.
 */
using UnityEngine;

public class GMController : PrefabBehaviour
{

	public GMController(){}
	public virtual void Init()
	{
		AppDebug.LogError("GMController.Init", "Develop");
	}
	protected override void ViewActionPrep()
	{
		base.ViewActionPrep();
	}
	protected override void ViewActionWillAppear()
	{
		base.ViewActionWillAppear();
	}
	protected override void ViewActionDidAppear()
	{
		base.ViewActionDidAppear();
	}
	protected override void ViewActionWillDisappear()
	{
		base.ViewActionWillDisappear();
	}
	public virtual void Quit(SceneDisplayOption sceneDispOpt)
	{
		AppDebug.LogError("GMController.Quit", "Develop");

		Util.MemoryReset();
		AppMgrs.app.LoadLevel(sceneDispOpt,false);
	}
}
