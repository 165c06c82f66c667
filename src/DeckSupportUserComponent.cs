/*
 * Adds no members of its own to ContentsBehaviour.
 */
using UnityEngine;

public class DeckSupportUserComponent : ContentsBehaviour
{
}
