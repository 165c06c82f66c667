/*
 * Inspector-set slot layers for one layout; field creation empties each layer's list after use.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMSolitaireCardPositionData : MonoBehaviour {
	[SerializeField]
	private List<GamePositionList> PosList = new List<GamePositionList>();
	public List<GamePositionList> GetPosList {
		get {return PosList;}
	}
}
