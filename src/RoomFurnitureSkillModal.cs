/*
 * Shows a furniture's skill text, taken from the option's "skill_list" entry, with an OK button
 * and a back action that both just close the modal.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家具スキルモーダル.
/// </summary>
public class RoomFurnitureSkillModal : ModalController {
    [SerializeField] private ButtonComponent closeButton = default;      // 了解ボタン.
    [SerializeField] private Text skillText = default;              // スキルテキスト.
    [SerializeField] private GameObject notExistSkillObject = default;  // スキルが存在しないオブジェクト.
    
    /// <summary>
    /// 生成処理.
    /// </summary>
    protected override void ViewActionInstantiate() {
        // パネル引数.
        var skill = string.Empty;
        // A missing key leaves the text empty, and then the no-skill object is shown instead.
        if (this.modalDispOpt.option.ContainsKey("skill_list")) {
            // The value must be a string or null, because the cast throws on any other type.
            skill = (string)this.modalDispOpt.option["skill_list"];
        }

        // スキル.
        UtilComponent.SetLabel(this.skillText, skill);
        
        // スキルが設定だれていない.
        UtilComponent.SetActive(this.notExistSkillObject, string.IsNullOrEmpty(skill));

        // 了解ボタンタップ.
        this.closeButton.BtnInit(() => { this.HideModal(); }, ButtonComponent.Trigger.OnClick);

        // 戻るの処理.
        this.SetOnBackCallback (() => { this.HideModal (); });
        
        base.ViewActionInstantiate();
    }
}
