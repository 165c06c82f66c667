/*
 * Shows the account take-over ID and password from the user cache and checks three input fields as
 * the user types. Each change handler calls SetCaution. SetCaution requires at least one ASCII
 * letter, one digit, and a length of 8 to 12. It then writes and colors a caution, toggles an OK
 * image, and stores the result in isID, isPassword or isRePassword. The re-entry field must also
 * equal the password, so a password change rechecks a non-empty re-entry. Init clears every
 * caution and flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeOverInfoComponent: PrefabBehaviour {
    
    [SerializeField]
    public Text ID;
    [SerializeField]
    public Text password;
    [SerializeField]
    public InputField inputID;
    [SerializeField]
    public InputField inputPassword;
    [SerializeField]
    public InputField inputReEnterPassword;

    [SerializeField]
    private Text txtCautionID;
    [SerializeField]
    private Text txtCautionPassword;
    [SerializeField]
    private Text txtCautionReEnter;

    [SerializeField]
    private Image imgCautionID;
    [SerializeField]
    private Image imgCautionPassword;
    [SerializeField]
    private Image imgCautionReEnter;

    /// <summary>
    /// ID一意のチェック
    /// </summary>
    [SerializeField]
    private bool checkDuplicateID = false;

    /// <summary>
    /// Each flag holds the result of the latest check of its field; Init sets all three to false.
    /// </summary>
    public bool isID { get; private set; }
    public bool isPassword { get; private set; }
    public bool isRePassword { get; private set; }

    #region 初期化、更新

    public void Init()
    {
        UtilComponent.SetLabel(txtCautionID, string.Empty);
        UtilComponent.SetLabel(txtCautionPassword, string.Empty);
        UtilComponent.SetLabel(txtCautionReEnter, string.Empty);

        isID = false;
        isPassword = false;
        isRePassword = false;

        UtilComponent.SetActive(imgCautionID, false);
        UtilComponent.SetActive(imgCautionPassword, false);
        UtilComponent.SetActive(imgCautionReEnter, false);

        Display();
    }

    /// <summary>
    /// 生成したTO情報を表示。
    /// </summary>
    public void Display()
    {
        UtilComponent.SetLabel(ID, Cache.user.takeOverID);
        UtilComponent.SetLabel(password, Cache.user.takeOverPassword);
    }

    /// <summary>
    /// ID入力框の文字が変わった時に操作
    /// </summary>
    public void OnIDValueChanged()
    {
        SetCaution(DEFINE_APP.TAKE_OVER.INPUT_TYPE.ID, inputID, txtCautionID, imgCautionID);
    }

    /// <summary>
    /// パスワード入力框の文字が変わった時に操作
    /// </summary>
    public void OnPasswordValueChanged()
    {
        SetCaution(DEFINE_APP.TAKE_OVER.INPUT_TYPE.PASS, inputPassword, txtCautionPassword, imgCautionPassword);
        //パスワードの再入力が有効な時は、パスワードの文字が変わった時に再入力側もチェックする
        if (inputReEnterPassword != null && !string.IsNullOrEmpty(inputReEnterPassword.text))
        {
            SetCaution(DEFINE_APP.TAKE_OVER.INPUT_TYPE.REPASS, inputReEnterPassword, txtCautionReEnter, imgCautionReEnter);
        }
    }
    /// <summary>
    /// パスワード（再入力）入力框の文字が変わった時に操作
    /// </summary>
    public void OnReEnterPasswordValueChanged()
    {
        SetCaution(DEFINE_APP.TAKE_OVER.INPUT_TYPE.REPASS, inputReEnterPassword, txtCautionReEnter, imgCautionReEnter);
    }

    /// <summary>
    /// 入力内容をチェックし、注意文言（OK時は緑、NG時は黄）とOK画像の表示を更新する
    /// </summary>
    private void SetCaution(
        DEFINE_APP.TAKE_OVER.INPUT_TYPE type,
        InputField input,
        Text txtCaution,
        Image imageOk)
    {
        // "abc12345" passes both checks, "abcdefgh" fails for lacking a digit, and "ab1" fails on
        // length.
        bool check = (IsAlphanumeric(input.text) && IsLengthFit(input.text));
        // Stays true for ID and password, so only the format check decides their color and OK
        // image.
        bool checkSame = true;

        string str = check ? string.Empty : "英数字を混ぜて8〜12文字を入力してください";

        switch (type)
        {
            case DEFINE_APP.TAKE_OVER.INPUT_TYPE.ID:
                // When checkDuplicateID is set, the ID shows no caution text, but isID, the color
                // and the OK image still follow the format check.
                if (checkDuplicateID) { str = string.Empty; }
                isID = check;
                break;

            case DEFINE_APP.TAKE_OVER.INPUT_TYPE.PASS:
                isPassword = check;
                break;

            case DEFINE_APP.TAKE_OVER.INPUT_TYPE.REPASS:
                // Compares with the password field's current text exactly, including case.
                checkSame = (input.text == inputPassword.text);
                // The mismatch message takes priority, and the format message appears only when
                // the two texts match.
                if (check && checkSame) { str = string.Empty; }
                else if (!check && checkSame) { str = "英数字を混ぜて8〜12文字を入力してください"; }
                else if (check && !checkSame) { str = "入力した内容が一致しません"; }
                else { str = "入力した内容が一致しません"; }

                // Needs both checks, so "abc12345" against "abc12346" gives false.
                isRePassword = check && checkSame;
                break;
        }

        //ステートカラーを確認する
        Color color = (check && checkSame) ? DEFINE_APP.COLOR.cockPriGreen : DEFINE_APP.COLOR.yellow;

        UtilComponent.SetLabel(txtCaution, str);
        UtilComponent.SetLabelColor(txtCaution, color);

        // The OK image shows exactly when the field passes every check for its type.
        UtilComponent.SetActive(imageOk, (check && checkSame));
    }

    /// <summary>
    /// 入力のチェック：英数字を混ぜて
    /// </summary>
    private bool IsAlphanumeric(string input)
    {
        // Each pattern needs one matching character anywhere, so other symbols are allowed but
        // never required.
        bool hasLower = System.Text.RegularExpressions.Regex.IsMatch(input, "[a-z]+");
        bool hasUpper = System.Text.RegularExpressions.Regex.IsMatch(input, "[A-Z]+");
        bool hasNumber = System.Text.RegularExpressions.Regex.IsMatch(input, "[0-9]+");

        // A letter of either case plus a digit is enough: "abcdefg1" passes, "12345678" does not.
        return (hasLower || hasUpper) && hasNumber;
    }
    /// <summary>
    /// 入力のチェック：8以上（半角） 12以下（半角）
    /// </summary>
    private bool IsLengthFit(string input) { return input.Length >= 8 && !(input.Length > 12); }
    #endregion

    #region 取得、エラー処理
    
    void CheckDuplicateApi()
    {
    }

    void CheckDuplicateApiSuccess()
    {
    }

    public void ErrorModal()
    {
        // Shows a one-button modal with a fixed title and message and no callback.
        AppMgrs.modal.ShowOneBtnModal(
                 "確認",
                 "入力にエラーがあります",
                 null,
                 ModalDisplayOption.MODAL_TYPE.NORMAL);
    }
    #endregion
}
