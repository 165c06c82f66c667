/*
 * Spins the loading indicator by taking 15 degrees off its z rotation on each fixed step while
 * this object is active in the hierarchy.
 */
using UnityEngine;

public class CommonLoaderComponent : ContentsBehaviour
{

	[SerializeField]
	private Transform trLoading;

	private const float ROTATE_VALUE = -15f;

	private void FixedUpdate()
	{
		if (trLoading == null)
		{
			return;
		}
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		trLoading.localEulerAngles = new Vector3(trLoading.localEulerAngles.x, trLoading.localEulerAngles.y, trLoading.localEulerAngles.z - 15f);
	}
}
