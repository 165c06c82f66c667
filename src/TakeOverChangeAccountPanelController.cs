/*
 * Lets a user switch to another account with an ID and password. Confirm checks the input
 * component's validity flags first. It then calls connect with force off. Status -2 shows a
 * mismatch message, and status -1 asks for confirmation and calls again with force on. The forced
 * reply always leads to Connected, which reboots the app.
 */
using System.Collections.Generic;
using UnityEngine;
public class TakeOverChangeAccountPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnConfirm = null;
	[SerializeField] private TakeOverInfoComponent inputComponent = null;

	[SerializeField] private GameObject objNoLoginCaution = null;

	protected override void ViewActionInstantiate ()
	{
		this.btnConfirm.BtnInit( this.OnClickedConfirm );
		// The caution object is shown only while the cached user has no takeover ID.
		UtilComponent.SetActive( objNoLoginCaution, string.IsNullOrEmpty( Cache.user.takeOverID ) );

		inputComponent.Init();
		base.ViewActionInstantiate ();
	}

	void OnClickedConfirm(){
		bool isID 			= this.inputComponent.isID;
		bool isPassword 	= this.inputComponent.isPassword;
		// Both the ID and the password must be valid. ErrorModal on the input component reports
		// which one is not.
		if( !isID || !isPassword ){
			this.inputComponent.ErrorModal();
			return;
		}

		this.TakeOverConnectApi( isForce: false );
	}

	/// <summary>
	/// The parameter defaults to true, so OnClickedConfirm passes false explicitly for the first,
	/// unforced attempt.
	/// </summary>
	void TakeOverConnectApi( bool isForce = true ){
		// Does nothing while another access is running, so a repeated tap sends no second request.
		if( AppMgrs.access.isProcess ){ return; }
		IDictionary<object, object> args = new Dictionary<object, object>(){
			{ "id",				this.inputComponent.inputID.text 	},
			{ "uuid", 			UserDataPack.GetUuid() },
			{ "password", 		this.inputComponent.inputPassword.text },
			{ "force_flg", 		( isForce ? "1" : "0" ) }
		};

		var apiAccess = new ApiAccess("portal/manage/connect", args, (serverAccess, resultData)=>{
			int status = (int)resultData[ "action" ][ "result" ][ "status" ];
			// On a forced call the status is not checked; any reply counts as connected. On an
			// unforced call, statuses other than -2 and -1 show nothing.
			if( isForce ){ this.Connected(); return; }
			if( status == -2 ){ this.PasswordMismatch(); return; }
			if( status == -1 ){ this.CheckConnect();
			}
		});

		AppMgrs.access.AccessSet( apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}
		
	void PasswordMismatch(){
		AppMgrs.modal.ShowOneBtnModal( "確認", "IDまたはパスワードが一致しません", null );
	}
		
	void CheckConnect(){
		AppMgrs.modal.ShowTwoBtnModal("確認", "データ引き継ぎを行います。\n\n" +
			"<color=red>異なるOS間（iOS/Android）でデータ引き継ぎを行った場合、\n有償クリスタルを引き継ぐことはできません</color>\n\n" +
			"本当によろしいですか？", ()=>{ TakeOverConnectApi( isForce: true ); }, null );
	}
	void Connected(){
		// Reboot runs when the modal button is pressed.
		AppMgrs.modal.ShowOneBtnModal( "確認", "連携しました。\n一度ログイン画面に戻ります。", AppMgrs.app.Reboot );
	}
}
