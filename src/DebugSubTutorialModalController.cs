/*
 * A debug modal that lists every frontExplain master id in a dropdown and opens the explanation
 * modal for the chosen id. valueList stays parallel to the dropdown options.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugSubTutorialModalController : ModalController
{
    [SerializeField]
    private DropdownComponent dropdown;

    public string tmp;
    List<string> valueList = new List<string>();
    public override void Awake()
    {
        base.Awake();
    }

    protected override void ViewActionInstantiate()
    {
        List<string> textList = new List<string>();
        foreach (KeyValuePair<int, IList<MstFrontExplainData>> pair in Cache.mst.frontExplain)
        {
            textList.Add(string.Format("ID:{0}", (int)pair.Key));
            this.valueList.Add(pair.Key.ToString());
        }
        dropdown.Init(textList);
        base.ViewActionInstantiate();

    }

    /// <summary>
    /// ドロップダウンリストからidを取得する
    /// </summary>
    public void OnClickDropdownList()
    {
        int _targetSubTutorial;
        // valueList is filled only from int keys, so the parse here succeeds for options built in
        // this file.
        bool _isNumber = int.TryParse(valueList[dropdown.value], out _targetSubTutorial);
        string _targetSubTutorial_id = _isNumber ? _targetSubTutorial.ToString() : valueList[dropdown.value];
        ViewSubtutorial(_targetSubTutorial_id);

    }

    private void ViewSubtutorial(string targetSubTutorial)
    {
        int _id;
        var isValid = int.TryParse(targetSubTutorial, out _id);

        // The parse result is passed to the option as a validity flag. Closing the explanation
        // moves TutorialManager to its next action.
        var _subTutorial = new ExplainModalDisplayOption(_id, () =>
        {
            TutorialManager.instance.NextAction();
        }, isValid);

        AppMgrs.scene.ShowModal(_subTutorial);
    }
}
