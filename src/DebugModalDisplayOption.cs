/*
 * Opens a debug modal from whatever prefab path the caller supplies.
 */
using UnityEngine;

public class DebugModalDisplayOption : ModalDisplayOption
{
    public DebugModalDisplayOption( string prefabPath ) : base ( prefabPath ) { }
}
