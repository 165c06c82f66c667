/*
 * Abstract scene option: subclasses name the scene to load and may override LoadSceneResource, and
 * pageDispOpt is the page SceneMonoManager opens first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class SceneDisplayOption : DisplayOption {

	public IDictionary<string, object> param;
	public PageDisplayOption pageDispOpt;

	#region 抽象プロパティ
	public abstract string loadSceneName { get; }
	#endregion

	public SceneDisplayOption() {
		this.param = new Dictionary<string, object>();
	}
	/// <summary>
	/// This constructor leaves param null; only the parameterless one creates it.
	/// </summary>
	public SceneDisplayOption(PageDisplayOption pageDispOpt) {
		this.pageDispOpt = pageDispOpt;
	}

	public virtual IEnumerator LoadSceneResource() {
		yield break;
	}

	public override List<string> needAssetBundlePath {
		get {
			return base.needAssetBundlePath;
		}
	}
}
