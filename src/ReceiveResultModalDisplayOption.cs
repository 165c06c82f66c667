/*
 * Carries the one PresentData shown by the single receive result modal.
 */
using UnityEngine;

/// <summary>
/// プレゼントモーダルの表示オプション.
/// </summary>
public class ReceiveResultModalDisplayOption : ModalDisplayOption
{
	public ReceiveResultModalDisplayOption(string prefabPath, PresentData data) : base(prefabPath)
	{
        presentData = data;
	}

    public PresentData presentData { get; private set; }
}
