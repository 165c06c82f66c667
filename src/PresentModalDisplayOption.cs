/*
 * Display option for the present modal that only passes the prefab path to its base.
 */
using UnityEngine;

/// <summary>
/// プレゼントモーダルの表示オプション.
/// </summary>
public class PresentModalDisplayOption : ModalDisplayOption
{   
    public PresentModalDisplayOption(string prefabPath) : base(prefabPath)
    {
	}
}
