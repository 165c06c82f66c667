/*
 * Fills both template dropdowns with the same sample entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugTempDropDownDataView : PrefabBehaviour
{
    [SerializeField] private DropdownComponent largeDropDown;
    [SerializeField] private DropdownComponent smallDropDown;

    private List<string> listTest = new List<string>();

	// #################################################### Public Method

    public void Init()
    {
        // ドロップダウン初期化
        listTest.Add( "サンプル" );
        // Six identical entries are added; each Init call appends six more, and both dropdowns
        // receive the same list instance.
        listTest.Add( "サンプル" );
        listTest.Add( "サンプル" );
        listTest.Add( "サンプル" );
        listTest.Add( "サンプル" );
        listTest.Add( "サンプル" );
        largeDropDown.Init( listTest );
        smallDropDown.Init( listTest );
    }
}
