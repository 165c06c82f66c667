/*
 * Debug panel that shows one of four template views at a time, chosen by four tab buttons.
 * InitPanel binds the tabs, loads each view prefab under parent, and records each view with its
 * arrow marker in TempType order, then selects BUTTON. ChangeType uses the enum value as an index
 * into both lists to show one view and one arrow and hide the rest.
 */
using System.Collections.Generic;
using static DEFINE_APP;
using UnityEngine;
using UnityEngine.UI;

public class DebugTemplateTopPanelController : PanelController {
    /// <summary>
    /// Values double as list indexes; MAX is the count of real entries, 4, and must stay after the
    /// last one.
    /// </summary>
    private enum TempType
    {
        BUTTON = 0,
        MODAL,
        DROPDOWN,
        SCROLL,
        MAX
    }

    [SerializeField] private ButtonComponent btn;
    [SerializeField] private ButtonComponent modal;
    [SerializeField] private ButtonComponent dropDown;
    [SerializeField] private ButtonComponent scrollView;

    [SerializeField] private GameObject parent;
    [SerializeField] private GameObject btnArrow;
    [SerializeField] private GameObject modalArrow;
    [SerializeField] private GameObject dropDownArrow;
    [SerializeField] private GameObject scrollViewArrow;

    /// <summary>
    /// Index of the template currently shown, taken from TempType.
    /// </summary>
    private int typeCur;
    private List<GameObject> tempList = new List<GameObject>();
    private List<GameObject> arrowList = new List<GameObject>();

    /// <summary>
    /// Completes the prep step at once, without base preparation.
    /// </summary>
    protected override void ViewActionPrep() {
        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        // The views are loaded before the instantiate step is reported done.
        InitPanel();
        ViewInstantiated();
    }

    private void InitPanel()
    {
        btn.BtnInit(new BtnOption( "", SE_ID.DONE, CallFromBtnButton));  
        modal.BtnInit(new BtnOption( "", SE_ID.DONE, CallFromModalButton));
        dropDown.BtnInit(new BtnOption( "", SE_ID.DONE, CallFromDropDownButton));
        scrollView.BtnInit(new BtnOption( "", SE_ID.DONE, CallFromScrollViewButton));

        // データ格納
        DebugTempButtonDataView btnTempl = Load<DebugTempButtonDataView>("Prefabs/Parts/DebugTempButtonDataView", parent.transform);
        // Each view is set up and shown here; ChangeType then hides all but one.
        btnTempl.Init();
        btnTempl.Show();
        // Views and arrows must be added in TempType order so that list index i matches enum value
        // i.
        tempList.Add(btnTempl.gameObject);
        arrowList.Add(btnArrow);

        DebugTempModalDataView modalTempl = Load<DebugTempModalDataView>("Prefabs/Parts/DebugTempModalDataView", parent.transform);
        modalTempl.Init();
        modalTempl.Show();
        tempList.Add(modalTempl.gameObject);
        arrowList.Add(modalArrow);

        DebugTempDropDownDataView dropDownTmpl = Load<DebugTempDropDownDataView>("Prefabs/Parts/DebugTempDropDownDataView", parent.transform);
        dropDownTmpl.Init();
        dropDownTmpl.Show();
        tempList.Add(dropDownTmpl.gameObject);
        arrowList.Add(dropDownArrow.gameObject);

        DebugTempScrollDataView scrollViewTmpl = Load<DebugTempScrollDataView>("Prefabs/Parts/DebugTempScrollDataView", parent.transform);
        scrollViewTmpl.Init();
        scrollViewTmpl.Show();
        tempList.Add(scrollViewTmpl.gameObject);
        arrowList.Add(scrollViewArrow);

        // 選択状態変更
        ChangeType(TempType.BUTTON);
    }

    private void ChangeType(TempType type)
    {
        typeCur = (int)type;
        // Both lists must hold at least MAX entries. Example: ChangeType(DROPDOWN) sets typeCur to
        // 2, activates tempList[2] and arrowList[2], and deactivates indexes 0, 1 and 3.
        for( int i = 0 ; i < (int)TempType.MAX ; ++i )
        {
            if( i == typeCur )
            {
                tempList[i].SetActive(true);
                arrowList[i].SetActive(true);
            }
            else
            {
                tempList[i].SetActive(false);
                arrowList[i].SetActive(false);
            }
        }
    }

    private void CallFromBtnButton()
    {
        ChangeType(TempType.BUTTON);
    }

    private void CallFromModalButton()
    {
        ChangeType(TempType.MODAL);
    }

    private void CallFromDropDownButton()
    {
        ChangeType(TempType.DROPDOWN);
    }

    private void CallFromScrollViewButton()
    {
        ChangeType(TempType.SCROLL);
    }
}
