/*
 * Gathers an inquiry form's input into the public inputData string dictionary. Init wires the
 * confirm button and fills the type dropdown. It then seeds category_type with 0, device_name, and
 * year through minute with the current time. The public Get* handlers overwrite one key each as
 * the user edits, always through AddOrReplace, so each key keeps a single entry. Tapping confirm
 * only calls the stored callback with true, so inputData is read by whoever holds this view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InquiryInputDataView : PrefabBehaviour
{
    [SerializeField] private Button mailButton;
    [SerializeField] private Button inquiryButton;
    [SerializeField] private RectTransform rectTransform;

    [SerializeField] private DropdownComponent dropDownType; //種別
    [SerializeField] private InputField inputFieldYear;       //入力：年
    [SerializeField] private InputField inputFieldMonth;       //入力：月
    [SerializeField] private InputField inputFieldDay;      //入力：日
    [SerializeField] private InputField inputFieldHour;       //入力：時
    [SerializeField] private InputField inputFieldMinute;      //入力：分
    [SerializeField] private InputField inputFieldMail;     //入力：メールアドレス
    [SerializeField] private InputField inputFieldnIquiry;   //入力：問い合わせ内容
    [SerializeField] private Text cautionText;             //注意書き
    [SerializeField] private ButtonComponent confirmBtn;        //機能ボタン

    /// <summary>
    /// Set by Init and invoked by OnTapButton, so Init must run before the button can be tapped.
    /// </summary>
    private Action<bool> callback;

    List<string> typeList = new List<string>(); //種類一覧
    List<string> yearList = new List<string>();  //年一覧
    List<string> monthList = new List<string>(); //月一覧
    List<string> dayList = new List<string>();  //日一覧
    List<string> hourList = new List<string>(); //時一覧
    List<string> minuteList = new List<string>(); //分一覧
    /// <summary>
    /// All values are strings keyed by field name; category_type holds the dropdown index as text.
    /// </summary>
    public Dictionary<string, string> inputData = new Dictionary<string, string>();

    /// <summary>
    /// Builds a new InputField.SubmitEvent with the given callback as its only listener.
    /// </summary>
    private InputField.SubmitEvent CreateEvent(UnityEngine.Events.UnityAction<string> cb)
    {
        var submitEvent = new InputField.SubmitEvent();
        submitEvent.AddListener(cb);
        return submitEvent;
    }

    public void Init(List<string> typeList, Action<bool> cb)
    {
        // Fixes the width at 760 and keeps the current height.
        rectTransform.sizeDelta = new Vector2(760, rectTransform.sizeDelta.y);
        callback = cb;

        confirmBtn.BtnInit(
         new BtnOption(
             string.Empty,
             DEFINE_APP.SE_ID.DONE,
             OnTapButton)
        );

        // Keeps the caller's list instance, and the dropdown is filled from that same list.
        this.typeList = typeList;
        dropDownType.Init(this.typeList);

        // Index 0, the first dropdown entry, is the category until GetType reports another one.
        int categoryType = 0;
        AddOrReplace(inputData, "category_type", categoryType.ToString());
        AddOrReplace(inputData, "device_name", SystemInfo.deviceName);

        UtilComponent.SetLabel(cautionText, "ご注意\n＊ご回答まで日数をいただく場合がございます。\n＊ご回答は「help@inquiry-desk.example」より差し上げます。" +
                                            "\n＊ドメイン指定されている方は設定をお願いいたします。\n[サポート対応時間]\n月曜日から金曜日（祝日を除く）\n10:00から17:00");

        CreateDateInput();
    }

    void CreateDateInput()
    {
        // Now is read once so all five fields come from the same instant; the values are not
        // zero-padded, so 9:05 gives hour "9" and minute "5".
        var DT = AppDateTime.Now;
        //今現在の時間設定する。
        inputFieldYear.text = DT.Year.ToString();
        inputFieldMonth.text = DT.Month.ToString();
        inputFieldDay.text = DT.Day.ToString();
        inputFieldHour.text = DT.Hour.ToString();
        inputFieldMinute.text = DT.Minute.ToString();

        AddOrReplace(inputData, "year", inputFieldYear.text);
        AddOrReplace(inputData, "month", inputFieldMonth.text);
        AddOrReplace(inputData, "day", inputFieldDay.text);
        AddOrReplace(inputData, "hour", inputFieldHour.text);
        AddOrReplace(inputData, "minute", inputFieldMinute.text);
    }

    /// <summary>
    /// Builds the picker lists: yearList from start's year stepping one year while not past end,
    /// plus fixed month, day, hour and minute ranges.
    /// </summary>
    void CreateDateList(DateTime start, DateTime end)
    {
        yearList.Clear();

        // When end is one year and one day after start, two years are added; when end is one day
        // short of a year after start, only start's year is added.
        for (var i = start; i <= end; i = i.AddYears(1))
            yearList.Add(i.Year.ToString());
        
        for (int i = 1; i <= 12; i++)
            monthList.Add(i.ToString());

        for (int i = 1; i <= 31; i++)
            dayList.Add(i.ToString());

        for (int i = 0; i <= 24; i++)
            hourList.Add(i.ToString());


        for (int i = 0; i <= 59; i++)
            minuteList.Add(i.ToString());

    }
    /// <summary>
    /// Dropdown handler that stores the selected index as text under category_type.
    /// </summary>
    public void GetType(int index)
    {

        AddOrReplace(inputData, "category_type", index.ToString());
    }

    /// <summary>
    /// Stores the text as given; the address format is not checked here.
    /// </summary>
    public void GetMail(string txt)
    {

        AddOrReplace(inputData, "mail_address", txt);
    }

    public void GetInquiry(string txt)
    {

        AddOrReplace(inputData, "inquiry_text", txt);
    }

    public void GetYear(string txt)
    {

        AddOrReplace(inputData, "year", txt);
    }

    public void GetMonth(string txt)
    {

        AddOrReplace(inputData, "month", txt);
    }

    public void GetDay(string txt)
    {

        AddOrReplace(inputData, "day", txt);
    }

    public void GetHour(string txt)
    {

        AddOrReplace(inputData, "hour", txt);
    }

    public void GetMinute(string txt)
    {

        AddOrReplace(inputData, "minute", txt);
    }

    /// <summary>
    /// Assigns when the key exists and adds it otherwise, so a repeated key never makes
    /// Dictionary.Add throw.
    /// </summary>
    private void AddOrReplace<TKey, TValue>(Dictionary<TKey, TValue> self, TKey key, TValue value)
    {
        if (self.ContainsKey(key))
            self[key] = value;
        else
            self.Add(key, value);
    }

    /// <summary>
    /// Reports only true; the form's values stay in inputData for the caller to read.
    /// </summary>
    void OnTapButton()
    {
        callback(true);
    }
}
