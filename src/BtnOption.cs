using System;

/// <summary>
/// ボタンにタブコールバックを登録する際に使うオプションクラス
/// </summary>
public class BtnOption
{
	/// <summary>
	/// ボタンの表示名
	/// </summary>
	public string				name		{ get; private set; }

	/// <summary>SEのID</summary>
	public DEFINE_APP.SE_ID			seId		{ get; private set; }

	/// <summary>
	/// ボタンを押したときに実行するデリゲート
	/// </summary>
	public Action				action		{ get; private set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="action"></param>
	public BtnOption(Action action)
	{
		// With this constructor, name stays null and seId keeps its default value.
		this.action = action;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name"></param>
	/// <param name="seId"></param>
	/// <param name="action"></param>
	public BtnOption(string name , DEFINE_APP.SE_ID seId , Action action)
	{
		this.name		= name;
		this.seId		= seId;
		this.action		= action;
	}

	/// <summary>
	/// メンバに登録された自身の処理を呼び出す
	/// </summary>
	public virtual void Done()
	{
		// A null action makes this a no-op.
		if ( null != action )
		{
			action();
		}
	}
}

/// <summary>
/// モーダルのボタン要オプションクラス
/// </summary>
public class ModalBtnOption : BtnOption
{
	/// <summary>モーダル表示オプション</summary>
	private ModalDisplayOption			modalDispOpt;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="action"></param>
	/// <param name="isAutoHide">モーダルを自動で非表示するか</param>
	public ModalBtnOption(string name , DEFINE_APP.SE_ID seId , Action<ModalDisplayOption> action , bool isAutoHide=true)
		: base(name , seId , null)
	{
		// The base action is left null, because Done is overridden to run modalAct instead.
		this.modalAct	= action;
		this.isAutoHide	= isAutoHide;
	}

	/// <summary>ボタンが押されたときに行われる処理</summary>
	public Action<ModalDisplayOption>			modalAct	{ get; private set; }
	/// <summary>モーダルを自動で非表示するか</summary>
	public bool									isAutoHide	{ get; private set; }

	/// <summary>
	/// モーダル表示オプションをセットしておく
	/// </summary>
	/// <param name="modalDispOpt"></param>
	public void SetModalDisplayOption(ModalDisplayOption modalDispOpt)
	{
		this.modalDispOpt = modalDispOpt;
	}

	/// <summary>
	/// ボタン押下時の処理
	/// </summary>
	public override void Done()
	{
		// Without auto-hide, the action runs at once and the modal stays open.
		if ( ! isAutoHide )
		{
			CallModalAction();
			return;
		}

		// モーダルを閉じておく
		if ( null == modalDispOpt )
		{
			// With no display option set, every modal is hidden before the action runs.
			AppMgrs.scene.HideModalAll(CallModalAction);
		}
		else
		{
			// The action runs only after this modal's hide calls back.
			modalDispOpt.HideModal(CallModalAction);
		}
	}

	/// <summary>
	/// 自身の指定するコールバック処理を呼び出す
	/// </summary>
	private void CallModalAction()
	{
		if ( null != modalAct )
		{
			modalAct(modalDispOpt);
		}
	}
}
