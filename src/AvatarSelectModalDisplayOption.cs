/*
 * Carries the costume-pick callback into AvatarSelectModal and fixes the prefab path the modal
 * loads from.
 */
using System;

public class AvatarSelectModalDisplayOption : ModalDisplayOption
{
	public System.Action<int> onCostumeSelect;

    // #################################################### Constructor

    public AvatarSelectModalDisplayOption(System.Action<int> onCostumeSelect ) : base("Prefabs/Modal/Avatar/AvatarSelectModal")
	{
		this.onCostumeSelect = onCostumeSelect;
    }
}
