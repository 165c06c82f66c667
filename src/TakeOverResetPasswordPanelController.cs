/*
 * Changes the takeover password. Confirm requires both the password and the re-entry flags to be
 * valid, then asks for confirmation. Only after that does it post the uuid, the password and the
 * re-entered password to change_password. Only a success callback is given, and it shows a done
 * message.
 */
using System.Collections.Generic;
using UnityEngine;
public class TakeOverResetPasswordPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnConfirm = null;
	[SerializeField] private TakeOverInfoComponent inputComponent = null;
	protected override void ViewActionInstantiate ()
	{
		btnConfirm.BtnInit( OnClickedConfirm );
		inputComponent.Init();
		base.ViewActionInstantiate ();
	}
		
	void OnClickedConfirm(){
		bool isPassword 	= this.inputComponent.isPassword;
		bool isRePassword 	= this.inputComponent.isRePassword;
		// If either flag fails, the input component's error modal is shown and no request is made.
		if( !isPassword || !isRePassword ){ 
			this.inputComponent.ErrorModal();
			return;
		}
		AppMgrs.modal.ShowTwoBtnModal( "確認", "パスワードを変更しますか？", ()=>{ TakeOverPasswordResetApi(); }, null );
	}

	void TakeOverPasswordResetApi(){
		// Returns without sending while another access is running.
		if( AppMgrs.access.isProcess ){ return; }
		IDictionary<object, object> args = new Dictionary<object, object>(){
			{ "uuid", 			UserDataPack.GetUuid() },
			{ "password", 		this.inputComponent.inputPassword.text },
			{ "re_password", 	this.inputComponent.inputReEnterPassword.text }
		};

		var apiAccess = new ApiAccess("portal/manage/change_password", args, (serverAccess, resultData)=>{
			AppMgrs.modal.ShowOneBtnModal(  "確認", "パスワードを変更しました", null );
		});

		AppMgrs.access.AccessSet( apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}
}
