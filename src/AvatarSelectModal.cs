/*
 * Lists each costume from the master cache as a selectable unit, then hands the chosen id back
 * through the display option's callback and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

public class AvatarSelectModal : ModalController {
	// ################################################################# InspectorField

	[SerializeField] private GameObject costumeUnitOriginal;





	protected override void ViewActionWillAppear ()
	{
		foreach ( MstCharaCostumeData costume in Cache.mst.charaCostume.Values )
		{
			GameObject template = GameObject.Instantiate<GameObject>(this.costumeUnitOriginal);
			AvatarSelectUnit costumeComponent = template.GetComponent<AvatarSelectUnit>();
			costumeComponent.Prepare( costume, this.OnSelectCostume );
			costumeComponent.transform.SetParent( this.costumeUnitOriginal.transform.parent );
			// Clones copy the template's scale rather than a fixed one.
			costumeComponent.transform.localScale = this.costumeUnitOriginal.transform.localScale;
			costumeComponent.SetActive( true );
		}

		base.ViewActionWillAppear();
	}





	void OnSelectCostume ( int costumeId )
	{
		// The caller's callback runs before the modal hides; the option must be an
		// AvatarSelectModalDisplayOption.
		this.GetOption<AvatarSelectModalDisplayOption>().onCostumeSelect( costumeId );

		this.HideModal();
	}
}
