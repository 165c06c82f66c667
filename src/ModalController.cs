/*
 * Drives one modal dialog from its ModalDisplayOption: before appearing it applies title, message,
 * font size, colour and back-key settings from the option dictionary, binds each configured button
 * action to every button of that type, optionally plays a voice, and opens through the animator
 * when one is set. Closing puts the animator in its close state and holds the process counter
 * until the close-state exit event releases it and finishes disappearance a frame later. The back
 * key goes through OnBack, which tries a custom callback, then the cancel action, then hiding via
 * the modal manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// モーダル表示クラス
/// 
/// アニメータが設定されている場合はアニメーションを使用してモーダルを表示する
/// </summary>
public class ModalController : PrefabBehaviour
{
	/// <summary>モーダルレンダリング用アニメータ</summary>
	public Animator		animatorModal;
	/// <summary>モーダル表示タイトル用テキスト</summary>
	public Text			txtTitle;
	/// <summary>モーダル表示メッセージ用テキスト</summary>
	public Text			txtMessage;
	/// <summary>ボタンコンポーネントテーブル</summary>
	public BtnCompTable					BtnCompTable;
	/// <summary>表示を１フレーム待つか</summary>
	public bool							waitApearOneFrame;

	/// <summary>モーダル表示オプション</summary>
	public ModalDisplayOption			modalDispOpt	{ get{ return prefabDispOpt as ModalDisplayOption;} }

	/// <summary>androidのBack処理時に呼ばれる</summary>
	public System.Action			onBackCallback	{ get; private set; }

	/// <summary>androidのBack処理を無効にする場合はtrue</summary>
	public bool						isIgnoreOnBackCallback	{ get; private set; }

	/// <summary>
	/// チュートリアル進行可能かを返す
	/// </summary>
	public virtual bool isCallTutorialAction
	{
		get { return false; }
	}

	/// <summary>
	/// Awake
	/// </summary>
	public override void Awake()
	{
		// デフォルトのonBackCallbackをセット
		SetOnBackCallback(CallCancelAction);
		// デフォルトのisIgnoreOnBackCallbackをセット
		SetIgnoreOnBackCallback(false);

		// waitApearOneFrame is set to true after base.Awake, so every controller starts out
		// deferring its animated open by one frame in ViewActionWillAppear.
		base.Awake();

		// アニメーション表示と変数の初期化チェック用に変数を用意した
		this.waitApearOneFrame = true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		// モーダル表示オプションを設定
		this.modalDispOpt.SetController(this);

		return;
	}

	/// <summary>
	/// 表示直前
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		if ( null != animatorModal )
		{
			// フレームが変わって変数が初期化された場合に２回モーダルが呼ばれる事態を避ける
			if ( ! this.waitApearOneFrame )
			{
				// The open state is set at once only when the flag has been cleared; otherwise
				// CallbackWaitForFrame sets it a frame later.
				animatorModal.SetInteger("ModalFlg" , (byte)MODAL_STATUS.OPEN);
			}
			else
			{
				// 変数の初期化が１フレーム以上になった場合は１フレーム待ってから開く
				CallbackWaitForFrame(() =>
					{
						animatorModal.SetInteger("ModalFlg" , (byte)MODAL_STATUS.OPEN);
					}
				);
			}
		}

		// タイトル
		if ( modalDispOpt.option.ContainsKey("title") )
		{
			UtilComponent.SetLabel(txtTitle , (string)modalDispOpt.option["title"]);
		}
		// メッセージ
		if ( modalDispOpt.option.ContainsKey("message") )
		{
			// Literal backslash-n sequences in the stored message become real line breaks, so text
			// stored as A, backslash, n, B shows on two lines.
			UtilComponent.SetLabel(txtMessage , ((string)modalDispOpt.option["message"]).Replace("\\n" , "\n"));
		}
		// フォントサイズ
		if ( modalDispOpt.option.ContainsKey("fontSize") )
		{
			// fontSize and message_color are unboxed with direct casts, so the stored values must
			// be an int and a Color.
			txtMessage.fontSize = (int)modalDispOpt.option["fontSize"];
		}
		// メッセージ色
		if ( modalDispOpt.option.ContainsKey("message_color") )
		{
			UtilComponent.SetLabelColor(txtMessage , (Color)modalDispOpt.option["message_color"]);
		}
		// androidのbackを無効にする
		if ( modalDispOpt.option.ContainsKey("is_ignore_android_callback") )
		{
			SetIgnoreOnBackCallback((bool)modalDispOpt.option["is_ignore_android_callback"]);
		}


		// アクションの登録
		IDictionary<BTN_TYPE , ButtonComponent[]> btnCompTable = BtnCompTable.GetTable();
		// Only button types that have an action in the option are wired. The same ModalBtnOption
		// is shared by every button of that type and receives this modal's option, so its Done
		// closes this modal instead of falling back to hiding all modals.
		foreach ( KeyValuePair<BTN_TYPE , ButtonComponent[]> kVp in btnCompTable )
		{
			if ( ! modalDispOpt.action.ContainsKey(kVp.Key) )
			{
				continue;
			}

			// 1つのタイプのボタンが複数個ある場合があるのでループ
			foreach ( ButtonComponent btnComp in kVp.Value )
			{
				ModalBtnOption modalBtnOpt = modalDispOpt.action[kVp.Key];
				modalBtnOpt.SetModalDisplayOption(modalDispOpt);

				// ボタンの押下時処理追加
				btnComp.BtnInit(modalBtnOpt , ButtonComponent.Trigger.OnClick);
			}
		}

		// モーダルを開いたときに入る処理
		if ( modalDispOpt.option.ContainsKey("voice_name") )
		{
			string voiceName = (string)modalDispOpt.option["voice_name"];
			if ( ! string.IsNullOrEmpty(voiceName) )
			{
				// The voice plays only when voice_name is present and non-empty.
				AppMgrs.audio.PlayVoice(voiceName , null , Cache.CACHE_TYPE.PANEL);
			}
		}

		// ViewDidAppear runs right after setup, even when the animated open is deferred by a
		// frame.
		ViewDidAppear();
	}

	/// <summary>
	/// チュートリアルのアクションを呼び出す
	/// </summary>
	/// <param name="tutorialAction"></param>
	public virtual void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
	}

	/// <summary>
	/// モーダルのバックボタンによる呼び出し
	/// </summary>
	public void OnBack()
	{
		if ( isIgnoreOnBackCallback )
		{
			return;
		}

		// Back presses are dropped while the ignore flag is set or while the controller reports it
		// is busy.
		if ( this.IsProcess(false , true , true) )
		{
			return;
		}

		// 独自処理登録がある場合はそっちを呼ぶ
		// TOAST表示中にBackKeyDownしてもここにかかる
		if ( null != onBackCallback )
		{
			// Awake installs CallCancelAction as the default, so the branches below run only if a
			// caller sets the callback to null; a modal without a cancel action otherwise does
			// nothing on back.
			onBackCallback();
		}
		// cancelアクションがある場合はそれを呼ぶ
		else if ( modalDispOpt.action.ContainsKey(BTN_TYPE.CANCEL) )
		{
			modalDispOpt.action[BTN_TYPE.CANCEL].Done();
		}
		// 独自処理登録もキャンセルの押下処理もなければ閉じる
		else
		{
			HideModal();
		}
	}

	/// <summary>
	/// バックボタン押下時の独自処理登録
	/// </summary>
	/// <param name="onBackCallback"></param>
	public void SetOnBackCallback(System.Action onBackCallback)
	{
		this.onBackCallback = onBackCallback;
	}

	/// <summary>
	/// バックボタン押下を無効にする
	/// </summary>
	/// <param name="isIgnoreOnBackCallback"></param>
	public void SetIgnoreOnBackCallback(bool isIgnoreOnBackCallback)
	{
		this.isIgnoreOnBackCallback = isIgnoreOnBackCallback;
	}

	/// <summary>
	/// 決定ボタンアクションを呼び出す
	/// </summary>
	public void CallDoneAction()
	{
		if ( modalDispOpt.action.ContainsKey(BTN_TYPE.DONE) )
		{
			modalDispOpt.action[BTN_TYPE.DONE].Done();
		}
	}

	/// <summary>
	/// キャンセルボタンアクションを呼び出す
	/// </summary>
	public void CallCancelAction()
	{
		if ( modalDispOpt.action.ContainsKey(BTN_TYPE.CANCEL) )
		{
			modalDispOpt.action[BTN_TYPE.CANCEL].Done();
		}
	}

	/// <summary>
	/// 非表示直前
	/// </summary>
	protected override void ViewActionWillDisappear()
	{
		// Returning while processing keeps a second hide request during the close animation from
		// setting the state or incrementing the counter again.
		if ( isProcess )
		{
			return;
		}

		if ( null != animatorModal )
		{
			animatorModal.SetInteger("ModalFlg" , (byte)MODAL_STATUS.CLOSE);
			// This increment pairs with the decrement in AnimExitCloseState; without an animator
			// the base disappearance runs directly.
			ProcessIncrement();
		}
		else
		{
			base.ViewActionWillDisappear();
		}
	}

	/// <summary>
	/// モーダル非表示アニメーション終端で呼ばれるイベント
	/// </summary>
	public void AnimEventHideModal()
	{
	}

	/// <summary>
	/// モーダル表示アニメーション終端で呼ばれるイベント
	/// </summary>
	public virtual void OnOpened()
	{
	}

	/// <summary>
	/// モーダル非表示アニメーション終端で呼ばれるイベント
	/// </summary>
	public virtual void AnimExitCloseState()
	{
		// The decrement and ViewDidDisappear are deferred one frame, while the animator flag
		// returns to normal right away.
		CallbackWaitForFrame(() =>
			{
				ProcessDecrement();
				ViewDidDisappear();
			}
		);

		animatorModal.SetInteger("ModalFlg" , (byte)MODAL_STATUS.NORMAL);
	}

	/// <summary>
	/// モーダルを閉じる
	/// </summary>
	public void HideModal()
	{
		// Both overloads route through the modal manager, which removes this controller from its
		// list and refreshes the modal layers before running cb.
		AppMgrs.modal.HideModal(this , null);
	}

	/// <summary>
	/// モーダルを閉じる
	/// </summary>
	public void HideModal(System.Action cb)
	{
		AppMgrs.modal.HideModal(this , cb);
	}

	/// <summary>
	/// ボタンの使用設定切り替え
	/// </summary>
	/// <param name="btnType"></param>
	/// <param name="isEnable"></param>
	protected void SetEnableButton(BTN_TYPE btnType , bool isEnable)
	{
		IDictionary<BTN_TYPE , ButtonComponent[]> btnCompTable = BtnCompTable.GetTable();
		if ( btnCompTable.ContainsKey(btnType) )
		{
			// Null entries in a type's array are skipped, and a type missing from the table
			// changes nothing.
			for ( int i = 0 ; i < btnCompTable[btnType].Length ; i++ )
			{
				if ( null != btnCompTable[btnType][i] )
				{
					btnCompTable[btnType][i].SetEnabled(isEnable);
				}
			}
		}
	}
}
