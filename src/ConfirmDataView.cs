/*
 * Fills four labels of an inquiry confirmation screen from a string dictionary, putting a fixed
 * caption before each value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDataView : PrefabBehaviour
{
    [SerializeField] private Text mailTxt;
    [SerializeField] private Text typeTxt;
    [SerializeField] private Text dayTxt;
    [SerializeField] private Text inqueryTxt;

    public void Init(Dictionary<string, string> confirmData, List<string> typeList)
    {
        string mail;
        // A missing key leaves the value null, so the label shows only its caption.
        confirmData.TryGetValue("mail_address", out mail);
        UtilComponent.SetLabel(mailTxt, "返信メールアドレス：" + mail);

        string type;
        confirmData.TryGetValue("category_type", out type);
        // category_type holds an index into typeList as text, so "2" shows typeList[2]; a missing
        // or non-numeric value makes int.Parse throw.
        UtilComponent.SetLabel(typeTxt, "種別：" + typeList[int.Parse(type)]);

        string day;
        confirmData.TryGetValue("target_date", out day);
        UtilComponent.SetLabel(dayTxt, "発生日時：" + day);

        string inquery;
        confirmData.TryGetValue("inquiry_text", out inquery);
        UtilComponent.SetLabel(inqueryTxt, "お問い合わせ内容(800文字以内)\n" + inquery);
    }
}
