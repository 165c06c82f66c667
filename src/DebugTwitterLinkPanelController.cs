/*
 * Debug panel that drives FabricTwitterLoginManager.instance through four buttons wired in
 * ViewActionPrep: log in, log out, post the input field's text, or post that text with the panel's
 * image encoded as PNG. Every result is written back into the same input field, so a post replaces
 * the text that was sent.
 */
using UnityEngine;

public class DebugTwitterLinkPanelController : PanelController
{
    [SerializeField]
    private ButtonComponent btnLogin;
    [SerializeField]
    private ButtonComponent btnLogout;
    [SerializeField]
    private ButtonComponent btnPost;
    [SerializeField]
    private ButtonComponent btnPostImg;

    [SerializeField]
    private UnityEngine.UI.RawImage imgPost;

    [SerializeField]
    private UnityEngine.UI.InputField twitterLog;

    /// <summary>
    /// True when CheckLogin reports no login.
    /// </summary>
    private bool isOnLoginButton
    {
        get
        {
            return !FabricTwitterLoginManager.instance.CheckLogin();
        }
    }

    protected override void ViewActionPrep()
    {
        btnLogin.BtnInit(OnTwitterLogin, ButtonComponent.Trigger.OnClick);
        btnLogout.BtnInit(OnTwitterLogout, ButtonComponent.Trigger.OnClick);
        btnPost.BtnInit(OnTwitterPost, ButtonComponent.Trigger.OnClick);
        btnPostImg.BtnInit(OnTwitterPostImage, ButtonComponent.Trigger.OnClick);
        // Called only after all four buttons are wired.
        ViewPreped();
    }

    private void CallBack(bool result)
    {
        // Login and logout results appear as True or False.
        SetDisplay(result.ToString());
    }

    private void OnTwitterLogin()
    {
        FabricTwitterLoginManager.instance.LogIn(CallBack);
    }

    private void OnTwitterLogout()
    {
        FabricTwitterLoginManager.instance.LogoutFromTwitter(CallBack);
    }

    private void OnTwitterPost()
    {
        FabricTwitterLoginManager.instance.PostTweet(SetDisplay,twitterLog.text);
    }

    private void OnTwitterPostImage()
    {
        // The cast gives null unless the RawImage shows a Texture2D, and EncodeToPNG needs a
        // readable texture.
        var texture = imgPost.texture as Texture2D;
        var bytes = texture.EncodeToPNG();

        FabricTwitterLoginManager.instance.PostTweetWithImage(SetDisplay,bytes, twitterLog.text);

    }

    private void SetDisplay(string log)
    {
        twitterLog.text = log;
    }

    /// <summary>
    /// Writes only log; the other three arguments are ignored.
    /// </summary>
    private void SetDisplay(bool first, bool second, string str ,string log)
    {
        twitterLog.text = log;
    }
}
