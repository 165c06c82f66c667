/*
 * Display option holding a prefab path for the base option and a parameterless callback exposed
 * read-only to the modal.
 */
using UnityEngine;

public class TwitterPostingModalDisplayOption : ModalDisplayOption 
{
	public TwitterPostingModalDisplayOption(string prefabPath, System.Action callback) : base(prefabPath)
	{
		this.callback = callback;
	}

	public System.Action callback {get; private set;}
}
