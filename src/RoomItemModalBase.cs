/*
 * Holds the shared tab, dropdown and scroll state for room item list modals, while subclasses
 * supply the list cell setup and the sort labels. On instantiation it selects the starting
 * category and sub-category through OnTabButton, then builds the sort dropdown only when both
 * dropdowns are assigned. OnTabButton records the selection, rebuilds the sub-category dropdown
 * only when the category changes, and scrolls the list back to the top. The dropdown change
 * handlers are empty here so subclasses can override them, and OnButtonPurchase opens the crystal
 * consume modal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ルームアイテムモーダルのベースクラス.
/// </summary>
public abstract partial class RoomItemModalBase : ModalController {
	[SerializeField] protected RoomModalHeader header;
	[SerializeField] protected Transform parentDataViews;
	[SerializeField] protected RoomTabComponent tabComponent;
	[SerializeField] protected DataViewListComponent listComponent;
	[SerializeField] protected ButtonComponent btnBack;
	protected int firstCategoryId;
	protected int firstSubCategoryId;
	[SerializeField] protected DropdownComponent dropDownSubCategory;
	[SerializeField] protected DropdownComponent dropDownSort;
	[SerializeField] private Image imgDropdownItemBG; // ドロップダウン背景色用Image.
	[SerializeField] protected ScrollRect scrollRect;
	/// <summary>
	/// Both selection fields start at -1, so the first OnTabButton call for any category id other
	/// than -1 never matches the current selection and always runs.
	/// </summary>
	protected int selectedCategoryId = -1;
	protected int selectedSubCategoryId = -1;
	protected List<int> subCategoryDropDownIndexList = new List<int>();
	protected List<ROOM_ITEM_SORT_TYPE> sortDropDownIndexList = new List<ROOM_ITEM_SORT_TYPE>();

	/// <summary>
	/// データビュー初期化処理.
	/// </summary>
	/// <param name="prefabComponent">Prefab component.</param>
	/// <param name="data">Data.</param>
	protected abstract void DataViewInitAction(PrefabBehaviour prefabComponent, object data);

    /// <summary>
    /// 初期生成処理.
    /// </summary>
    protected override void ViewActionInstantiate() {
        // 初期カテゴリのタブ処理.
        this.OnTabButton(firstCategoryId, firstSubCategoryId);

        // ソート、サブカテゴリのドロップダウンの初期生成処理.
        if (this.dropDownSort != null && this.dropDownSubCategory != null) {
            this.CreateSortDropDown();
        }

        base.ViewActionInstantiate();
    }

	/// <summary>
	/// タブオンボタン時の処理、サブカテゴリを0にして行う
	/// </summary>
	/// <param name="categoryId">Category identifier.</param>
	protected virtual void OnTabButton(int categoryId) {
		// Switching tabs by category alone always starts at sub-category 0.
		var subCategoryId = 0;
		this.OnTabButton(categoryId, subCategoryId);
	}

	/// <summary>
	/// タブオンボタン時の処理
	/// </summary>
	/// <param name="categoryId">Category identifier.</param>
	/// <param name="subCategoryId">Sub category identifier.</param>
	/// <param name="isRepeat">If set to <c>true</c> is repeat.</param>
	protected virtual void OnTabButton(int categoryId, int subCategoryId, bool isRepeat = false) {
		// 同じ処理解除.
		if (!isRepeat &&
		    this.selectedCategoryId == categoryId &&
		    this.selectedSubCategoryId == subCategoryId) {
			// Re-selecting the current tab and sub-category does nothing unless isRepeat forces a
			// refresh.
			return;
		}

		// カテゴリが別の場合は、ドロップダウンメニューを新規作成する.
		if (this.selectedCategoryId != categoryId) {
			// This comparison runs before the fields are updated below, so it sees the previous
			// category.
			this.CreateSubCategoryDropDown(categoryId);
		}

		this.selectedCategoryId = categoryId;
		this.selectedSubCategoryId = subCategoryId;

        // A normalized y of 1 is the top of a ScrollRect, so each selection starts the list at its
        // first rows and keeps the horizontal position.
        if (this.scrollRect != null) {
		    // スクロールバーの位置を元に戻す.
		    this.scrollRect.normalizedPosition = new Vector2(this.scrollRect.normalizedPosition.x, 1.0f);
        }
	}

	/// <summary>
	/// ソートオブションをモーダル個別に取得できるようにしている
	/// </summary>
	/// <returns>The item sort options.</returns>
	protected virtual Dictionary<ROOM_ITEM_SORT_TYPE, string> GetItemSortOptions () {
		// The base returns an empty set of options, and overriding modals can return one of the
		// RoomSortLogic label tables.
		return new Dictionary<ROOM_ITEM_SORT_TYPE, string> ();
	}

	/// <summary>
	/// サブカテゴリドロップダウンの値が変更された時
	/// </summary>
	/// <param name="index">Index.</param>
	public virtual void OnSubCategoryValueChanged(int index) {}

	/// <summary>
	/// ソートドロップダウンの値が変更された時
	/// </summary>
	/// <param name="index">Index.</param>
	public virtual void OnSortValueChanged(int index) {}

	/// <summary>
	///クリスタル購入ボタンコールバック
	/// </summary>
	/// <param name="onSuccess">For OnClose.</param>
	protected void OnButtonPurchase(Action onSuccess = null) {
		DEFINE_APP.CONSUME_MODAL_TYPE type = DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY;

		// Opens the shared consume-item modal for the repository extension type, paid in crystals.
		// onSuccess is passed through unchanged and may be null.
		var option = new ConsumeItemCommonModalDisplayOption(
			"Prefabs/Modal/Shop/ConsumeItemCommonModal",
			type,
			DEFINE_APP.ITEM_TYPE.CRYSTAL,
			0,
			onSuccess
		);
		AppMgrs.scene.ShowModal(option);
	}
}
