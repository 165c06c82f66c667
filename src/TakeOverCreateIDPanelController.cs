/*
 * Creates a takeover ID for the current device. The modal option class pairs a prefab path with an
 * optional success callback. The panel checks the ID, password and re-entered password flags, then
 * asks for confirmation in a two-button modal. On DONE it posts the uuid, ID and password to the
 * create API. Success caches the ID and password and moves to the ID confirm panel. Error code
 * 4014 gets a cancel-type error modal, and every other error gets the default handling.
 */
using System.Collections.Generic;
using UnityEngine;

public class TakeOverCreateIDModalDisplayOption : ModalDisplayOption
{
	public TakeOverCreateIDModalDisplayOption(string prefabPath, System.Action successCallback = null) : base(prefabPath)
	{
		this.successCallback = successCallback;
	}
	/// <summary>
	/// Can only be set through the constructor; it is null when none is passed.
	/// </summary>
	public System.Action successCallback {get; private set;}
}
    
public class TakeOverCreateIDPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnCreate = null;
	[SerializeField] private TakeOverInfoComponent takeOverInfo = null;

	protected override void ViewActionPrep()
	{
		this.btnCreate.BtnInit(  this.OnCreate  );
		ViewPreped();
	}
		
	protected override void ViewActionInstantiate ()
	{
		this.takeOverInfo.Init();
		base.ViewActionInstantiate ();
	}

	void OnCreate()
	{
		bool isID 			= this.takeOverInfo.isID;
		bool isPassword 	= this.takeOverInfo.isPassword;
		bool isRePassword 	= this.takeOverInfo.isRePassword;
		// All three flags must be true; otherwise the input component's ErrorModal reports the
		// failure and no modal opens.
		if( !isID || !isPassword || !isRePassword ){ 
			this.takeOverInfo.ErrorModal();
			return;
		}

		var opt = new ModalDisplayOption( "Prefabs/Modal/Common/TwoBtnModal" );
		opt.option[ "title" ] 		= "確認";
		opt.option[ "message" ] 	= "カクプリIDを作成しますか？";
		opt.action = new System.Collections.Generic.Dictionary<BTN_TYPE, ModalBtnOption>();
		// The cancel button's delegate is empty, so it only closes the modal.
		opt.action.Add( BTN_TYPE.CANCEL, new ModalBtnOption( "閉じる", DEFINE_APP.SE_ID.CANCEL, delegate(ModalDisplayOption o) {
		}, true));

		opt.action.Add( BTN_TYPE.DONE, new ModalBtnOption( "決定", DEFINE_APP.SE_ID.DONE, delegate(ModalDisplayOption o) {
			this.TakeOverCreateIDApi();
		}, true));

		AppMgrs.scene.ShowModal( opt );
	}

	void TakeOverCreateIDApi(){
		// Skips the request while another access is running, for example after a quick second
		// DONE.
		if( AppMgrs.access.isProcess ){ return; }
		IDictionary<object, object> args = new Dictionary<object, object>(){
			{ "uuid", 		UserDataPack.GetUuid() 		        },
			{ "id", 		this.takeOverInfo.inputID.text 		},
			{ "password", 	this.takeOverInfo.inputPassword.text }
		};

		AppDebug.Log( "<color=blue>[create]"
			+ " uuid:" 		+ UserDataPack.GetUuid() 			+ " id:" 		+ this.takeOverInfo.inputID.text
			+ "</color>", "Develop" );

		var apiAccess = new ApiAccess( "portal/manage/create", args, TakeOverCreateApiSuccess, TakeOverCreateApiError );
		AppMgrs.access.AccessSet( apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}

	void TakeOverCreateApiSuccess( Access access, AppData resultData ) {
		// Stores the entered ID and password in the user cache before moving on.
		Cache.user.SetTakeOverIDAndPass(this.takeOverInfo.inputID.text, this.takeOverInfo.inputPassword.text);
		AppMgrs.scene.Next( new TakeOverIDConfirmPanelDisplayOption() );
	}
		
	protected void TakeOverCreateApiError( ServerAccess access, AppData data ) {
		// Code 4014 is singled out for a cancel-type error modal with an empty callback; other
		// codes use the access's default error handling.
		if (access.serverResult.code == 4014) {
			Access.ErrorModalTypeCancel(access, () => {
			});
		} else {
			access.DoneStatusErrorDefault();
		}
	}
}
