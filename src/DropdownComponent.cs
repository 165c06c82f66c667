/*
 * Extends the UI Dropdown so its pop-up list can be drawn on the sorting layer of the nearest
 * parent Canvas, for example above particle effects. Options are rebuilt either from
 * name-to-sprite pairs or from plain names that all take the item image's sprite. After a click or
 * submit opens the list, each DropdownItemComponent in it is given its index. The Canvas setup in
 * Start runs before base.Start, and it returns early, without calling base.Start, when no parent
 * Canvas is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ドロップダウンの表示順序設定.
/// </summary>
public class DropdownComponent : Dropdown {
    protected override void Start() {
        // DropdownListと同じSortingLayerを設定(パーティクルエフェクトを表示する場合)
        Canvas listCanvas = template.gameObject.GetComponent<Canvas>();
        // The template may have no Canvas of its own, so one is added to give it a sorting layer
        // that can be overridden.
        if (listCanvas == null) {
            listCanvas = template.gameObject.AddComponent<Canvas>();
        }

        var dropdownCanvases = new List<Canvas>();
        // Passing false leaves out inactive parents, and the list is filled nearest first, so
        // index 0 is the closest Canvas at or above this object.
        gameObject.GetComponentsInParent(false, dropdownCanvases);
        if (dropdownCanvases.Count == 0) {
            return;
        }
        var dropdownCanvas = dropdownCanvases[0];

        // Without overrideSorting the list Canvas would keep the parent's sorting, and the copied
        // layer name would have no effect.
        listCanvas.overrideSorting = true;
        listCanvas.sortingLayerName = dropdownCanvas.sortingLayerName;

        base.Start();
    }

    /// <summary>
    /// Dropdownの初期化.
    /// 表示名とSpriteの対応関係で設定.
    /// </summary>
    public void Init(Dictionary<string, Sprite> options) {
        // Any earlier options are dropped, and the new order follows the dictionary's enumeration
        // order.
        this.options = new List<OptionData>();
        foreach (KeyValuePair<string, Sprite> kvp in options) {
            var optionData = new OptionData();
            optionData.text = kvp.Key;
            optionData.image = kvp.Value;
            this.options.Add(optionData);
        }
        RefreshShownValue();
    }

    /// <summary>
    /// Dropdownの初期化.
    /// 表示名のリストで初期化.
    /// </summary>
    public void Init(List<string> options) {
        this.options = new List<OptionData>();
        foreach (string optionName in options) {
            var optionData = new OptionData();
            optionData.text = optionName;
            // Every option gets the sprite that itemImage holds at the time of this call.
            optionData.image = itemImage.sprite;
            this.options.Add(optionData);
        }
        RefreshShownValue();
    }

    /// <summary>
    /// ドロップダウンリストのアイテムカラーを変更する.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);
        // The base call opens the list first, which creates the "Dropdown List" child that
        // ChangeItemsColor looks for.
        ChangeItemsColor();
    }

    public override void OnSubmit(BaseEventData eventData) {
        base.OnSubmit(eventData);
        ChangeItemsColor();
    }

    private void ChangeItemsColor() {
        var dropDownList = transform.FindChild("Dropdown List");
        if (dropDownList == null) {
            return;
        }

        var items = dropDownList.GetComponentsInChildren<DropdownItemComponent>();
        for (var i = 0; i < items.Length; i++) {
            items [i].Init(i);
        }
    }

    /// <summary>
    /// indexを設定し、選択値に変更する
    /// </summary>
    public void SetIndex(int index) {
        // A null option list or an index outside 0..Count-1 leaves the selection unchanged.
        if ((this.options != null) && (index >= 0) && (index < this.options.Count)) {
            this.value = index;
        }
    }
}
