/*
 * Lists a read-only history of presents: after base initialization it loads one PresentDataView
 * per entry in the option's array. It shows a no-history message when the array is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;

public class PresentHistoryModalController : ModalController
{
    [SerializeField]
    Text txtItemName;

    /// <summary>インスタンスの親</summary>
    [SerializeField]
    Transform trParent;

    [SerializeField]
    Text txtMessageNoHistory;

    //===============================================================
    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    public override void Initialize()
    {
        base.Initialize();

        InitializeModal();
    }

    private void InitializeModal()
    {
        PresentHistoryModalDisplayOption o = GetOption<PresentHistoryModalDisplayOption>();

        PresentData[] infos = o.presentDataArray;

        foreach (PresentData info in infos)
        {
            PresentDataView pdv = PrefabBehaviour.Load<PresentDataView>(info.prefabPath, trParent, true);
            // canReceieve false with no callback hides the receive button and expiry, and shows
            // the received date instead.
            pdv.Init(info, null, isNew: false, canReceieve: false);
            pdv.Show();
        }

        UtilComponent.SetActive(txtMessageNoHistory, infos.Length == 0);
    }

    void CallFromButtonComponent()
    {
        AppDebug.LogError("SampleUGUIModalController : CallFromButtonComponent");
    }
}
