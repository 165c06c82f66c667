/*
 * Declares a ContentsBehaviour subclass with no members of its own.
 */
using UnityEngine;

public class ExtendSizePanelComponent : ContentsBehaviour {
	
}
