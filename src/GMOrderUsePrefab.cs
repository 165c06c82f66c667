/*
 * Base behaviour with a helper that clones a prefab under a parent, sets the clone's local scale
 * to one and local position to zero, and returns it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderUsePrefab : MonoBehaviour {

	public GMOrderUsePrefab () {
	}

	protected GameObject prefabInstantiate (GameObject parent, GameObject src) {
		GameObject srcTmp = (GameObject)GameObject.Instantiate( src );
		srcTmp.transform.SetParent ( parent.transform );
		srcTmp.transform.localScale = Vector3.one;
		srcTmp.transform.localPosition = Vector3.zero;

		return srcTmp;
	}
}
