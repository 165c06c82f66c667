/*
 * Scroll template view for the debug template panel; Init does no setup.
 */
using UnityEngine;

public class DebugTempScrollDataView : PrefabBehaviour
{
// #################################################### Public Method

    public void Init()
    {
    }
}
