/*
 * Edits the user's greeting comment through a single input field. Every confirm button sends it
 * through the base class under the comment key. If a value change leaves text that fails
 * UtilSystem.IsMatchCharacter, its last character is removed. Ending an edit with an empty field
 * restores the last non-empty text held in currentText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileCommentChangeModalDisplayOption : ProfileChangeBaseModalDisplayOption
{
    public ProfileCommentChangeModalDisplayOption(string prefabPath, System.Action successCallback = null) : base(prefabPath, successCallback) { }
}

public class ProfileCommentChangeModalController : ProfileChangeBaseModalController
{

    [SerializeField]
    private InputField inputComment;

    [SerializeField]
    private ButtonComponent[]   btnConfirm;

    protected override void ViewActionPrep()
    {
        // The modal action holds only Cancel. Saving goes through the btnConfirm buttons, which
        // all share one handler.
        modalDispOpt.action = new System.Collections.Generic.Dictionary<BTN_TYPE, ModalBtnOption>()
        {
            {BTN_TYPE.CANCEL,   new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,   mdo => mdo.HideModal(), true)}
        };

        for (var i = 0; i < btnConfirm.Length; i++)
        {
            btnConfirm[i].BtnInit(OnClickedConfirm, ButtonComponent.Trigger.OnClick);
        }

        UtilComponent.SetInput(inputComment, Cache.user.param.userComment);

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        // Taken after ViewActionPrep has filled the field with the cached comment, so the first
        // empty edit restores that comment.
        currentText = inputComment.text;
        base.ViewActionInstantiate();
    }

    public void OnValueChanged()
    {
        string text = inputComment.text;
        if (!UtilSystem.IsMatchCharacter(text))
        {
            // Only the last character is dropped, which suits input that grows by one character at
            // a time.
            UtilComponent.SetInput(inputComment, text.Remove(text.Length - 1));
        }
    }

    public void OnEndEdited()
    {
        if (string.IsNullOrEmpty(inputComment.text))
        {
            inputComment.text = currentText;
        }

        currentText = inputComment.text;
    }

    protected override void ViewActionDidAppear()
    {
        base.ViewActionDidAppear();
    }

    private void OnClickedConfirm()
    {
        UpdateProfile(TARGET_PARAM_COMMENT, inputComment.text);
    }

}
