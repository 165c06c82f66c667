using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// ====================================================================================================
/// <summary>
/// 部屋内装飾品 コンポーネントベース
/// </summary>
// ====================================================================================================
public abstract class RoomFurnitureComponentBase : ContentsBehaviour
{
	//----------------------------------------------------------------------------------------------------
	// 通常フィールド
	//----------------------------------------------------------------------------------------------------
	protected RoomContext context;
	/// <summary>
	/// Set only in OnPrepare(context, self); it is null before that call.
	/// </summary>
	protected RoomFurnitureBase self;

    //----------------------------------------------------------------------------------------------------
	// プロパティ
	//----------------------------------------------------------------------------------------------------
	/// <summary>
	/// 描画仕様範囲
	/// </summary>
	public virtual int drawOrderRange
	{
		get
		{
			// By default, a component uses no extra draw-order slots.
			return 0;
		}
	}

    //----------------------------------------------------------------------------------------------------
    // コールバック
    //----------------------------------------------------------------------------------------------------
	/// <summary>
	/// 【ライフサイクル】準備
	/// </summary>
	/// <param name="context"></param>
	/// <param name="self"></param>
	public virtual void OnPrepare(RoomContext context, RoomFurnitureBase self)
	{
		this.context = context;
		this.self = self;
        // The parameterless hook runs after context and self are assigned, so overrides can use
        // them.
        OnPrepare();
	}

    /// <summary>
    /// 【ライフサイクル】準備
    /// </summary>
    public virtual void OnPrepare() {}

	/// <summary>
	/// 【ライフサイクル】ロード処理
	/// </summary>
	public virtual void OnLoaded() {}

    /// <summary>
    /// 【設計外関数】 状態変化
    /// </summary>
    public virtual void OnChangeState(DEFINE_APP.ROOM.FURNITURE_STATE state) {}

	/// <summary>
	/// 【設計外関数】 描画順序変更
	/// </summary>
	public virtual void OnSetDrawOrder(int baseOrder) {}

	/// <summary>
	/// 【ライフサイクル】表示切り替え
	/// </summary>
	public virtual void OnChangeImage() {}

	/// <summary>
	/// 【ライフサイクル】色変更
	/// </summary>
	public virtual void OnSetColor(Color color) {}

	/// <summary>
	/// 【ライフサイクル】メニュー開く前
	/// </summary>
	public virtual void OnOpenMenu(RoomContentMenu menu) {}

	/// <summary>
	/// 【ライフサイクル】メニュー閉じた後
	/// </summary>
	public virtual void OnCloseMenu() {}

	/// <summary>
	/// 【ライフサイクル】選択メニュー取得前
	/// </summary>
	public virtual List<RoomContentMenuItem> OnGetSelectMenuItems(List<RoomContentMenuItem> menuItems)
	{
		// By default, the menu items are passed through unchanged.
		return menuItems;
	}

	/// <summary>
	/// 【ライフサイクル】移動メニュー取得前
	/// </summary>
	public virtual List<RoomContentMenuItem> OnGetMoveMenuItems(List<RoomContentMenuItem> menuItems)
	{
		return menuItems;
	}

	/// <summary>
	/// 【ライフサイクル】備付メニュー取得前
	/// </summary>
	public virtual List<RoomContentMenuItem> OnGetEntryMenuItems(List<RoomContentMenuItem> menuItems)
	{
		return menuItems;
	}

	/// <summary>
	/// 【ライフサイクル】アイテムを選択できるかどうかを返す処理
	/// </summary>
	public virtual bool IsSelect()
	{
		// By default, the component never blocks selection.
		return true;
	}

	/// <summary>
	/// 【ライフサイクル】移動可能かどうかを返す処理
	/// </summary>
	public virtual bool IsMoveStart()
	{
		return true;
	}

    /// <summary>
    /// 【ライフサイクル】倉庫へ入庫できるかどうかを返す処理
    /// </summary>
    public virtual bool IsStorage()
    {
        return true;
    }

	/// <summary>
	/// 【ライフサイクル】家具を削除する前に呼び出す処理
	/// </summary>
	public virtual void OnDelete()
	{
		
	}

	/// <summary>
	/// アバターを絡めたアクションが流れた再生開始時をコールバック
	/// </summary>
	public virtual void OnPlayActionWithAvatar(bool isItemAction) {}

	public virtual void OnActionEnded() {}
}
