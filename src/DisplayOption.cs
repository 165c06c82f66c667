using System;
using System.Collections.Generic;

/// <summary>
/// What a prefab view needs in order to be shown: its prefab path, the resources to download
/// before it appears, and its loader.
/// </summary>
public class DisplayOption
{
	protected string _prefabPath;

	// Default entries a subclass offers to its option table (ModalDisplayOption fills them in).
	protected IDictionary<string, object> _default = new Dictionary<string, object>();

	// Asset bundle path -> (asset name -> type) to load from it before the view appears.
	public Dictionary<string, Dictionary<string, Type>> needAssets = new Dictionary<string, Dictionary<string, Type>>();

	private ResourceDownLoad _preDownload;

	// The view this option was given to (PrefabBehaviour.Initialize).
	protected PrefabBehaviour behaviour { get; private set; }

	public DisplayOption() { }

	public DisplayOption(string prefabPath)
	{
		_prefabPath = prefabPath;
	}

	public virtual string prefabPath { get { return _prefabPath; } }

	public virtual List<string> needAssetBundlePath { get { return new List<string>(); } }

	public virtual DEFINE_APP.ACCESS.LOADER_TYPE baseLoaderType { get { return DEFINE_APP.ACCESS.LOADER_TYPE.Normal; } }

	// Downloads made before the view appears. Made on first use; InitPreLoad then adds the
	// option's own files to it.
	public ResourceDownLoad preDownload {
		get {
			if (_preDownload == null) {
				_preDownload = new ResourceDownLoad();
				InitPreLoad();
			}
			return _preDownload;
		}
	}

	protected virtual void InitPreLoad() { }

	public void SetBehaviour(PrefabBehaviour behaviour)
	{
		this.behaviour = behaviour;
	}

	// The option as T, or null when it is null or of another type.
	public static T CastDisplayOption<T>(DisplayOption displayOption) where T : DisplayOption
	{
		return displayOption as T;
	}
}
