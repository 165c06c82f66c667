/*
 * Empty behaviour with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMOrderMenu : MonoBehaviour {
}
