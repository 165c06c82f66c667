/*
 * Declares a MonoBehaviour with no members of its own.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class GMMatchPuzzlePuzzleAction : MonoBehaviour {
}
