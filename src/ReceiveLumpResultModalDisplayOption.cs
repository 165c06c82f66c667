/*
 * Carries the array of failed and successful receive results shown by the lump result modal.
 */
using UnityEngine;

/// <summary>
/// プレゼントモーダルの表示オプション.
/// </summary>
public class ReceiveLumpResultModalDisplayOption : ModalDisplayOption
{
	public ReceiveLumpResultModalDisplayOption(string prefabPath, PresentData[] infos) : base(prefabPath)
	{
        presentDataArray = infos;
	}

    /// <summary> プレゼントデータ </summary>
    public PresentData[] presentDataArray { get; private set; }
}
