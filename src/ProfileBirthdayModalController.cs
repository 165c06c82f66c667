/*
 * Asks for a birthday as year, month and day text, checks it, shows a confirmation modal and posts
 * it to "user/birthday" as an eight-digit string. IsValidate copies the typed text back into the
 * display option before parsing, so re-showing the modal after Cancel or an error brings back the
 * same input. A success response triggers an analytics update and then the option's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// These three strings set the initial field text, and IsValidate overwrites them with whatever was
/// last typed.
/// </summary>
public class ProfileBirthdayModalDisplayOption : ModalDisplayOption
{
    public string txtYear;
    public string txtMonth;
    public string txtDay;

    public ProfileBirthdayModalDisplayOption(string prefabPath, Action callback) : base(prefabPath) 
    {
        this.callback = callback;
    }

    /// <summary>
    /// Invoked only from the success response of the birthday request, with no null check.
    /// </summary>
    public Action callback { get; private set; }
}

public class ProfileBirthdayModalController : ModalController
{
    [SerializeField]
    private InputField inputYear;
    [SerializeField]
    private InputField inputMonth;
    [SerializeField]
    private InputField inputDay;

    [SerializeField]
    private Text txtAge;
    [SerializeField]
    private Text txtLimit;

    /// <summary>
    /// Reset to MinValue at the start of each IsValidate call and set only when validation passes.
    /// </summary>
    private DateTime birthDay = DateTime.MinValue;

    private ProfileBirthdayModalDisplayOption opt;

    protected override void ViewActionPrep()
    {
        opt = GetOption<ProfileBirthdayModalDisplayOption>();

        modalDispOpt.action = new System.Collections.Generic.Dictionary<BTN_TYPE, ModalBtnOption>
        {
            {BTN_TYPE.CANCEL,  new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL, mdo => mdo.HideModal(), true) },
            {BTN_TYPE.DONE,    new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,   mdo => OnCheckBirthday(), true) },
        };

        inputYear.text = opt.txtYear;
        inputMonth.text = opt.txtMonth;
        inputDay.text = opt.txtDay;

        // The four age bands line up row by row with the four limits in txtLimit. N0 adds group
        // separators, so 10000 is shown as "10,000".
        txtAge.text = "14歳未満\n14歳以上18歳未満\n18歳以上20歳未満\n20歳以上";
        txtLimit.text = $"{MST_CONFIG.PURCHASE_LIMIT_UNDER_14:N0}円まで\n{MST_CONFIG.PURCHASE_LIMIT_UNDER_18:N0}円まで\n{MST_CONFIG.PURCHASE_LIMIT_UNDER_20:N0}円まで\n無制限";
        

        ViewPreped();

    }

    void OnCheckBirthday()
    {
        if (IsValidate())
        {
            string msg = string.Format("\n\n\n\n\n{0} 年 {1} 月 {2} 日\nよろしいでしょうか\n\n\n\n<color=red>※1度入力すると変更できません\n※登録した誕生日に店員たちがお祝いしてくれるかも！？</color>", birthDay.Year, birthDay.Month, birthDay.Day);
            // Zero-padded for the request, so 5 March 2001 becomes "20010305".
            string birthday = string.Format("{0:D4}{1:D2}{2:D2}", birthDay.Year, birthDay.Month, birthDay.Day);

            // Yes sends the request. No re-shows this modal with its option, whose text fields now
            // hold the last input.
            AppMgrs.modal.ShowTwoBtnModal("年齢確認", msg, (() => 
            {
                string apiPath = "user/birthday";
                ApiAccess access = new ApiAccess
                    (
                        apiPath,
                        new System.Collections.Generic.Dictionary<object, object>
                        {
                            { "birthday", birthday }
                        },
                        (_access, _appData) =>
                        {
                            AppAnalysis.UpdateProflieBirthday();

                            // コールバック
                            opt.callback();
                        }
                    );

                // Only a success handler is passed, so on failure the callback is not called.
                AppMgrs.access.AccessSet(access);
            }),
            (() =>
            {
                AppMgrs.scene.ShowModal(this.modalDispOpt);
            }));
        }
        else
        {
            // Any parse or range failure ends here, and closing the message re-shows the modal
            // with the typed text kept.
            AppMgrs.modal.ShowOneBtnModal("年齢確認", "<color=red>入力された値が不正です</color>", () =>
            {
                AppMgrs.scene.ShowModal(this.modalDispOpt);
            });
        }
    }

    bool IsValidate()
    {
        birthDay = DateTime.MinValue;
        int year   = 0;
        int month  = 0;
        int day    = 0;

        // This is copied before parsing, so invalid input is also kept for the next display.
        opt.txtYear  = inputYear.text;
        opt.txtMonth = inputMonth.text;
        opt.txtDay   = inputDay.text;
        
        // Empty or non-numeric text in any field fails here, before any date check.
        if (int.TryParse(inputYear.text, out year) == false)
        {
            return false;
        }
        if (int.TryParse(inputMonth.text, out month) == false)
        {
            return false;
        }
        if (int.TryParse(inputDay.text, out day) == false)
        {
            return false;
        }

        // Builds text such as "2001/3/5" for DateTime.TryParse. Impossible dates such as 2001/2/30
        // fail to parse and are rejected.
        string dt_str = $"{year}/{month}/{day}";

        DateTime dt;
        if (DateTime.TryParse(dt_str, out dt) == false)
        {
            return false;
        }

        // The difference includes the time of day, so a birth date equal to today is not in the
        // future.
        var t = AppDateTime.Now - dt;

        //誕生日が未来の場合
        if (t.TotalSeconds < 0)
        {
            return false;
        }

        //150歳を超えた場合
        if (t.TotalDays > 54750)
        {
            // 54750 is 150 × 365, so leap days are not counted and the limit falls roughly 37 days
            // before an exact 150th birthday.
            return false;
        }

        birthDay = dt;
        return true;
    }

    void ErrorModal()
    {
	}
}
