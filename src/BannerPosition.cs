/*
 * Shows either the active or the inactive layer; the first assignment always applies, later ones
 * only when the value changes.
 */
using UnityEngine;

public class BannerPosition : PrefabBehaviour {
	public GameObject activeLayer;
	public GameObject inactiveLayer;

	public bool isActive {
		get {
			return _isActive;
		}
		set {
			if ( !isFirst && _isActive == value ) {
				return;
			}
			isFirst = false;
			activeLayer.SetActive( value );
			inactiveLayer.SetActive( ! value );
			_isActive = value;
		}
	}
	private bool _isActive;
	private bool isFirst = true;
}
