/*
 * Lists several receive results in one modal. Initialize reads the
 * ReceiveLumpResultModalDisplayOption and creates a PresentDataView under trParent for each entry.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReceiveLumpResultModalController : ModalController
{
    [SerializeField] Text txtItemName;
    [SerializeField] Transform trParent;

    #region ViewAction
    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
	}
    #endregion

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        InitializeModal();
    }

    //--------------------- PRIVATE METHOD -----------------------------------------------------

	/// <summary>
	/// モーダル固有の初期化処理.
	/// </summary>
	private void InitializeModal()
	{
		// 各情報を初期化
		ReceiveLumpResultModalDisplayOption modalDispOption = this.GetOption<ReceiveLumpResultModalDisplayOption>();

        foreach(PresentData data in modalDispOption.presentDataArray)
        {
            // Rows appear in array order; the present box builds that array with failed entries
            // first.
            PresentDataView view = PrefabBehaviour.Load<PresentDataView>(data.prefabPath, trParent, true);
            // No receive callback is passed, so the rows here are display-only.
            view.Init(data, null, false, false, true);
            view.Show();
        }
	}

	/// <summary>
	/// ボタンコンポーネントからの呼び出し.
	/// </summary>
	private void CallFromButtonComponent()
	{
		AppDebug.LogError("SampleUGUIModalController : CallFromButtonComponent", "Develop");
	}
}
