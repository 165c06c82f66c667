/*
 * On start, activates one of the first three listed objects at random; the int overload of
 * Random.Range excludes its upper bound of 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class particleColorSelect : MonoBehaviour {

	[SerializeField]
	private List<GameObject> particleColor = new List<GameObject>();

	// Use this for initialization
	private void Start () {
		particleColor[Random.Range(0,3)].SetActive(true);
	}

}
