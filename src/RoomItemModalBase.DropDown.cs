/*
 * Builds the sort and subcategory dropdowns of a room item modal, along with the parallel lists
 * that map a dropdown position back to a sort type or a subcategory ID. Each list is cleared and
 * refilled in the same order as the dropdown labels, so entry i of the list matches entry i of the
 * dropdown.
 */
using System.Collections.Generic;

public abstract partial class RoomItemModalBase {
	/// <summary>
	/// ソートのドロップダウンをモーダルのソートオプション (GetItemSortOptions) の順で作る.
	/// 選ばれた位置のソート種別は sortDropDownIndexList で引く.
	/// </summary>
	protected void CreateSortDropDown() {
		this.sortDropDownIndexList.Clear();
		var names = new List<string>();
		foreach (var option in this.GetItemSortOptions()) {
			this.sortDropDownIndexList.Add(option.Key);
			names.Add(option.Value);
		}
		this.dropDownSort.Init(names);
	}

	/// <summary>
	/// 指定カテゴリのサブカテゴリのドロップダウンを作る. 先頭はサブカテゴリ 0 (カテゴリ全体) で、
	/// 以下マスターのサブカテゴリID順. 選ばれた位置のサブカテゴリIDは subCategoryDropDownIndexList で引く.
	/// </summary>
	protected void CreateSubCategoryDropDown(int categoryId) {
		// A modal without a subcategory dropdown skips the whole build, leaving
		// subCategoryDropDownIndexList as it was.
		if (this.dropDownSubCategory == null) {
			return;
		}
		var subCategories = new List<MstRoomItemSubCategoryData>();
		foreach (var subCategory in Cache.mst.room.roomItemSubCategory.Values) {
			// Subcategory 0 is skipped here because it is added first, by hand, as the "すべて"
			// entry.
			if (subCategory.category_id == categoryId && subCategory.sub_category_id != 0) {
				subCategories.Add(subCategory);
			}
		}
		// Sorting by ID fixes the order no matter how the master dictionary enumerates. For
		// example, IDs 3, 1, 2 end up as 0, 1, 2, 3 once the leading 0 is added.
		subCategories.Sort((a, b) => a.sub_category_id.CompareTo(b.sub_category_id));

		this.subCategoryDropDownIndexList.Clear();
		this.subCategoryDropDownIndexList.Add(0);
		var names = new List<string> { "すべて" };
		foreach (var subCategory in subCategories) {
			this.subCategoryDropDownIndexList.Add(subCategory.sub_category_id);
			names.Add(subCategory.categoryName);
		}
		this.dropDownSubCategory.Init(names);
		// Every rebuild resets the selection to the first entry, subcategory 0.
		this.dropDownSubCategory.SetIndex(0);
	}
}
