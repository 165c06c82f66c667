/*
 * Shows a title and a multi-line message in a modal, using an option object that carries both
 * strings and the prefab path. When the modal is instantiated, the message is split on newlines
 * into blocks of ten. Each block goes into a fresh clone of a template text object, and the
 * template is then hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字列表示モーダルの表示オプション
/// </summary>
public class RoomDebugDisplayModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// タイトル
    /// </summary>
    public string title { get; private set; }

    /// <summary>
    /// 表示文
    /// </summary>
    public string message { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">表示文</param>
	public RoomDebugDisplayModalDisplayOption(string title, string message) : base("Prefabs/Modal/Room/RoomDebugDisplayModal")
	{
        this.title = title;
        this.message = message;
	}

}

/// <summary>
/// 文字列表示モーダルのクラス
/// </summary>
public class RoomDebugDisplayModal : ModalController
{
	/// <summary>
	/// 文字列のベースオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject messageTextOriginal = null;

    /// <summary>
    /// モーダル表示オプション
    /// </summary>
    private RoomDebugDisplayModalDisplayOption displayOption;

    /// <summary>
    /// モーダルのインスタンスが生成されたタイミング
    /// </summary>
	protected override void ViewActionInstantiate()
    {
        // The option must be a RoomDebugDisplayModalDisplayOption, because its title and message
        // are read right away.
        this.displayOption = GetOption<RoomDebugDisplayModalDisplayOption>();

        // タイトルの反映
        UtilComponent.SetLabel(txtTitle, this.displayOption.title);         // モーダル基底クラスのタイトルラベル

        // 文字列を１０行ごとに分割
        string[] msgArr = this.displayOption.message.Split('\n');
        Text txtNow = null;
        for ( int i=0; i<msgArr.Length; ++i)
        {
            if ((i % 10) == 0)  // １０行ごと
            {
                GameObject obj = Instantiate(this.messageTextOriginal);
                obj.transform.SetParent(this.messageTextOriginal.transform.parent);
                obj.transform.SetLocalScale(1f, 1f, 1f);
                obj.transform.SetAsLastSibling();
                obj.name = "txtLog (" + i + "-" + (i + 9) + ")";
                txtNow = obj.GetComponent<Text>();
            }
            // txtNow is never null here, because i = 0 always creates a clone first. Each clone
            // also begins with whatever text the template holds.
            txtNow.text = txtNow.text + msgArr[i] + "\n";
        }if (txtNow != null)
        {
            // Only the last clone loses its trailing newline. Earlier clones keep theirs.
            txtNow.text = txtNow.text.TrimEnd('\n');
        }
        // The template is hidden only after cloning, so the clones are created active.
        UtilComponent.SetActive(messageTextOriginal, false);

        base.ViewActionInstantiate();
    }
}
