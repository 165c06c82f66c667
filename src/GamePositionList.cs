/*
 * Serializable slot list for one field layer; the constructor keeps the given list itself, not a
 * copy.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GamePositionList
{
	public List<GameObject> layerPosList = new List<GameObject>();
	public GamePositionList( List<GameObject> list) {
		layerPosList = list;
	}
}
