/*
 * Lets the user link or unlink Twitter with one button. The login state is read fresh through
 * isOnLoginButton on every use. The message and button label switch between the login and logout
 * texts. Login hands Callback to LogIn, and Callback re-reads the state. Logout first asks for
 * confirmation and then always shows the login texts.
 */
using UnityEngine;
using UnityEngine.UI;


public class TwitterLinkTopPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnConfirm	    = null;

	[SerializeField] private Text txtMessage                = null;
	[SerializeField] private Text txtButton                 = null;

    readonly string STR_LOGIN = "ツイッターIDとの連携を実行します。\nツイッターに関連した報酬を受け取ることができます。";
    readonly string STR_LOGOUT = "ツイッターIDとの連携を解除します。";

    readonly string STR_LOGIN_BUTTON = "連携";
    readonly string STR_LOGOUT_BUTTON = "ログアウト";

    bool isOnLoginButton
    {
        get
        {
            // True when no Twitter login is active, meaning the button should offer to link.
            return !FabricTwitterLoginManager.instance.CheckLogin();
        }
    }

	protected override void ViewActionPrep()
	{
		this.btnConfirm.BtnInit( OnTwitterLoginLogout );
		ViewPreped();
	}

	protected override void ViewActionInstantiate ()
	{
        SetDisplay();
		base.ViewActionInstantiate ();
	}

    void SetDisplay()
    {
        SetDisplay(isOnLoginButton);
    }

    void SetDisplay(bool isOnLogin)
    {
        var msg = isOnLogin ? STR_LOGIN : STR_LOGOUT;
        var button = isOnLogin ? STR_LOGIN_BUTTON : STR_LOGOUT_BUTTON;

        UtilComponent.SetLabel(txtMessage, msg);
        UtilComponent.SetLabel(txtButton, button);
    }

	void OnTwitterLoginLogout()
	{
        if (isOnLoginButton)
        {
            FabricTwitterLoginManager.instance.LogIn(Callback);
        }
        else
        {
            // Logout runs only if the user confirms; cancel does nothing.
            AppMgrs.modal.ShowTwoBtnModal("Twitter連携", "ログアウトします。よろしいですか？", Logout, null);
        }
	}

    void Logout()
    {
        FabricTwitterLoginManager.instance.LogoutFromTwitter((bool _result) =>
        {
            // The logout result is ignored; the login display is shown even if logout reported
            // failure.
            SetDisplay(true);
        });
    }

    void Callback(bool result)
    {
        // The result flag is not used; the display follows whatever CheckLogin now reports.
        SetDisplay();
    }

}
