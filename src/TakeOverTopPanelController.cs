/*
 * Runs the takeover top panel. Prep wires every button and sets the Twitter visibility, then calls
 * the top API. ViewPreped is called only in that API's callback, so instantiation waits for the
 * reply, and isNew is already set when it picks the layer. Status -1 means no ID exists yet and
 * shows the pre-create layer. Status 1 caches the ID with a masked password and shows the
 * post-create layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//引き継ぎ用トップPnl
public class TakeOverTopPanelController : PanelController
{
	[SerializeField] private GameObject objPreCreateLayer 			= null;
	[SerializeField] private ButtonComponent btnCreateIDOnPreCreate		= null;
	[SerializeField] private ButtonComponent btnChangeAccountOnPreCreate	= null;

	[SerializeField] private GameObject objPostCreateLayer 					= null;
	[SerializeField] private ButtonComponent btnResetPasswordOnPostCreate	= null;
	[SerializeField] private ButtonComponent btnTwitterLinkOnPostCreate	    = null;
	[SerializeField] private ButtonComponent btnChangeAccountOnPostCreate	= null;

	[SerializeField] private TakeOverInfoComponent takeOverInfo = null;

	[SerializeField] private GameObject objTwitter = null;

	/// <summary>
	/// Stays false unless the top API returns -1, so any status other than -1 shows the post-create
	/// layer.
	/// </summary>
	private bool isNew; 

	protected override void ViewActionPrep(){
		this.btnCreateIDOnPreCreate.BtnInit( this.OnCreateID );
		this.btnChangeAccountOnPreCreate.BtnInit( this.OnChangeAccountLogin );

		this.btnResetPasswordOnPostCreate.BtnInit( this.OnResetPassword );
	    this.btnTwitterLinkOnPostCreate.BtnInit( this.OnTwitterLinkLogin );
		this.btnChangeAccountOnPostCreate.BtnInit( this.OnChangeAccountLogin );

		UtilComponent.SetActive( objTwitter, FabricTwitterLoginManager.instance.CheckLogin() );
		// A userId of "-1" is treated as a guest; the Twitter link button is then shown but
		// disabled.
		var isNotGuest = Cache.user.param.userId != "-1";
		this.btnTwitterLinkOnPostCreate.SetEnabled( isNotGuest );
        // Visibility depends only on MST_CONFIG.IS_NOT_APPLYING, separately from the enabled state
        // set above.
        UtilComponent.SetActive( btnTwitterLinkOnPostCreate.gameObject, MST_CONFIG.IS_NOT_APPLYING );

		// Must come last in prep, because its callback is what calls ViewPreped.
		this.TakeOverTopApi();
	}

	void TakeOverTopApi(){
		IDictionary<object, object> args = new Dictionary<object, object>(){
			{ "uuid", UserDataPack.GetUuid() },
		};

		var apiAccess = new ApiAccess("portal/manage/top", args, (access, resultData)=>{
			int status = (int)resultData[ "action" ][ "result" ][ "status" ];
			// Statuses other than -1 and 1 leave the cache untouched and isNew unchanged.
			switch( status ){
			case -1:
				isNew = true;
				break;
			case 1:
				isNew = false;
				string id 				= (string) resultData[ "action" ][ "result" ][ "id" ];
				string strPassword 		= string.Empty;
				// The server gives only a length, never the password. Without password_count the
				// cached password is empty.
				if( resultData[ "action" ][ "result" ].ContainsKey( "password_count" ) ){
					int passwordCount 		= (int) resultData[ "action" ][ "result" ][ "password_count" ];
					// The mask length is kept between 0 and 12. For example, 20 gives twelve '*'
					// and -3 gives an empty string.
					passwordCount 			= Mathf.Clamp( passwordCount, 0, 12 );
					strPassword 			= new String('*', passwordCount);
				}
				Cache.user.SetTakeOverIDAndPass(id, strPassword);
				break;
			}
			this.ViewPreped();
		});

		AppMgrs.access.AccessSet( apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal );
	}


	protected override void ViewActionInstantiate ()
	{
		UtilComponent.SetActive( this.objPreCreateLayer, this.isNew );
		UtilComponent.SetActive( this.objPostCreateLayer, !this.isNew );

		this.takeOverInfo.Init();

		base.ViewActionInstantiate();
	}

	protected override void ViewActionWillAppear()
	{
		base.ViewActionWillAppear();
	}

	void OnCreateID()
	{
		AppMgrs.scene.Next( new TakeOverCreateIDPanelDisplayOption() );
	}
	void OnCreateIDIgnore()
	{
	}
	void OnChangeAccountLogin()
	{
		AppMgrs.scene.Next( new TakeOverChangeAccountPanelDisplayOption() );
	}
	void OnResetPassword( )
	{
		AppMgrs.scene.Next( new TakeOverResetPasswordPanelDisplayOption() );
	}
	void OnTwitterLinkLogin()
	{
		AppMgrs.scene.Next( new TwitterLinkTopPanelDisplayOption() );
	}
}
