/*
 * Edits the user name and story name together and sends both in a single profile change request.
 * Each field removes a last character that fails the character check and reverts to its previous
 * non-empty value when left empty. After the base success handling, an analytics update for the
 * name change is recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileUserNameChangeModalDisplayOption : ProfileChangeBaseModalDisplayOption
{
    public ProfileUserNameChangeModalDisplayOption(string prefabPath, System.Action successCallback = null) : base(prefabPath, successCallback) { }
}

public class ProfileUserNameChangeModalController : ProfileChangeBaseModalController
{

    [SerializeField]
    private InputField inputUserName;
    [SerializeField]
    private InputField inputStoryName;

    protected string currentUserName;
    protected string currentStoryName;

    [SerializeField]
    private GameObject[] objTutorial;
    [SerializeField]
    private GameObject[] objNormal;

    [SerializeField]
    private ButtonComponent[]   btnConfirm;
    protected override void ViewActionPrep()
    {
        modalDispOpt.action = new System.Collections.Generic.Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {BTN_TYPE.CANCEL,   new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,   mdo => mdo.HideModal(), true)}
        };

        for (var i = 0; i < btnConfirm.Length; i++)
        {
            btnConfirm[i].BtnInit(OnClickedConfirm, ButtonComponent.Trigger.OnClick);
        }

        UtilComponent.SetInput(inputUserName, Cache.user.param.userName);
        UtilComponent.SetInput(inputStoryName, Cache.user.param.storyName);

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        // These snapshots hold the cached values filled in by ViewActionPrep and are later updated
        // by OnEndEdit.
        currentUserName = inputUserName.text;
        currentStoryName = inputStoryName.text;
        base.ViewActionInstantiate();
    }

    public void OnValueChangedUser()
    {
        string text = inputUserName.text;
        if (!UtilSystem.IsMatchCharacter(text))
        {
            // Same rule as the story field: only the last character is removed when the text fails
            // IsMatchCharacter.
            UtilComponent.SetInput(inputUserName, text.Remove(text.Length - 1));
        }
    }
    public void OnValueChangedStory()
    {
        string text = inputStoryName.text;
        if (!UtilSystem.IsMatchCharacter(text))
        {
            UtilComponent.SetInput(inputStoryName, text.Remove(text.Length - 1));
        }
    }

    public void OnEndEditUser()
    {
        OnEndEdit(inputUserName, ref currentUserName);
    }
    public void OnEndEditStory()
    {
        OnEndEdit(inputStoryName, ref currentStoryName);
    }

    /// <summary>
    /// The ref parameter lets one helper update whichever snapshot belongs to the field. For
    /// example, if the user name field is cleared and left, it goes back to the last name shown.
    /// </summary>
    public void OnEndEdit(InputField input, ref string currentStr)
    {
        if (string.IsNullOrEmpty(input.text))
        {
            input.text = currentStr;
        }

        currentStr = input.text;
    }

    private void OnClickedConfirm()
    {
        // When IsProcess returns true, the click is ignored.
        if (IsProcess(false, true, true))
        {
            return;
        }

        // Validation runs in list order, so if both fields are empty only the user name message
        // appears and no request is sent.
        UpdateProfile(
            new List<Dictionary<string, string>>() 
            {
                new Dictionary<string,string> 
                { 
                    {"key",   TARGET_PARAM_USER_NAME},
                    {"value", inputUserName.text}
                },
                new Dictionary<string,string> 
                { 
                    {"key",   TARGET_PARAM_STORY_NAME},
                    {"value", inputStoryName.text}
                }
            });
    }

    protected override void UpdateProfileSuccess(Access access, AppData resultData)
    {
        // The base call runs successCallback and hides the modal before the analytics call below.
        base.UpdateProfileSuccess(access, resultData);

        // アナリティクス
        AppAnalysis.UpdateProfileName();

    }
}
