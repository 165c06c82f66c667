/*
 * Shows a single receive result. Initialize fills the prefab's PresentDataView from the display
 * option and colors the message red when that present was not received.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReceiveResultModalController : ModalController
{
    [SerializeField] PresentDataView dataView;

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
		ReceiveResultModalDisplayOption modalDispOption = this.GetOption<ReceiveResultModalDisplayOption>();
        PresentData data = modalDispOption.presentData;

        // No receive callback is passed, so the view is display-only.
        dataView.Init(data, null, false, false, false);

        // Only the message color changes here: a failed receive shows its message in the emphasis
        // red.
        if( ! modalDispOption.presentData.isReceiveSuccess)
        {
            UtilComponent.SetLabelColor(txtMessage, DEFINE_APP.COLOR.emphasisRed);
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
