/*
 * Drives one placed room furniture item. It copies position, size and type from the user's item
 * record and its master data, then gathers the enabled furniture components on the same
 * GameObject. Most lifecycle events (prepare, load, draw order, color, state change, menu, delete)
 * are forwarded to each component in list order. A wait, select, move and entry state machine
 * decides which content menu opens and how the item is tinted. Menu callbacks move, rotate,
 * confirm, store or cancel the item through the context's furniture manager and history. Prepare
 * must run first, because it builds the components list that most methods loop over.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public partial class RoomFurnitureBase : RoomContentBase {

	//===============================================
	//  public / protected / private variables
	//===============================================

	/// <summary>
	/// 関連家具の親との位置関係.
	/// </summary>
	public RoomAxis relation;

	/// <summary>
	/// Root under which the Animation and animation event handler are added on demand, so it must
	/// be assigned before either property is read.
	/// </summary>
	[Header("### Renderers")]
	[SerializeField]
	protected Transform objectRoot;
	/// <summary>
	/// One renderer per facing, indexed by direction: ChangeImage reads indexes 0 and 1 for INVERT
	/// items and 0 to 3 for ROTATE items, so the list must hold at least that many entries.
	/// </summary>
	[SerializeField]
	protected List<SpriteRenderer> rendererList;
	/// <summary>
	/// 家具の当たり判定のリスト.
	/// </summary>
	protected List<Collider2D> colliderList;
	/// <summary>
	/// 家具のインプットモジュール.
	/// </summary>
	protected RoomFurnitureInputModule inputModule;
	/// <summary>
	/// 家具の状態.
	/// </summary>
	protected DEFINE_APP.ROOM.FURNITURE_STATE currentState;
	/// <summary>
	/// 家具のメニュー.
	/// </summary>
	protected RoomContentMenu menu;
	/// <summary>
	/// モーダルのセレクター.
	/// </summary>
	protected RoomModalSelecterBase modalSelecter;
	/// <summary>
	/// 家具設置時の位置ずれ補正値.
	/// </summary>
	protected Vector2 adjustMovePos;
	/// <summary>
	/// 家具の関係配置を開始したかどうかを表します.
	/// </summary>
	protected bool isStartedRelation;
	/// <summary>
	/// 家具の連続配置が可能な状態かどうかを表します.
	/// </summary>
	protected bool isEnabledSerialConfirm;
	/// <summary>
	/// Created lazily on first access; GetOrAddComponent reuses an existing component on this
	/// transform before adding a new one.
	/// </summary>
	private RoomFurnitureSelectReaction _selectReaction;
	protected RoomFurnitureSelectReaction selectReaction {
		get {
			if( _selectReaction == null ) {
				_selectReaction = RoomUtility.GetOrAddComponent<RoomFurnitureSelectReaction>( transform );
			}
			return _selectReaction;
		}
	}

	/// <summary>
	/// Lives on objectRoot rather than on this transform, so the component is added there on first
	/// access.
	/// </summary>
	private Animation _animationPlayer;
	public Animation animationPlayer {
		get {
			if( _animationPlayer == null ) {
				_animationPlayer = RoomUtility.GetOrAddComponent<Animation>( objectRoot );
			}
			return _animationPlayer;
		}
	}

	private RoomFurnitureAnimationEventHandler _animationEventHandler;
	public RoomFurnitureAnimationEventHandler animationEventHandler {
		get {
			if( _animationEventHandler == null ) {
				_animationEventHandler = RoomUtility.GetOrAddComponent<RoomFurnitureAnimationEventHandler>( objectRoot );
			}
			return _animationEventHandler;
		}
	}

	/// <summary>
	/// One draw-order slot for this item's own renderers plus the slots each component reports.
	/// SetDrawOrder hands out exactly this many consecutive orders. For example, components needing
	/// 2 and 3 slots give a range of 6.
	/// </summary>
	public override int drawOrderRange {
		get {
			int ret = 1;

			for( int i = 0, length = components.Count; i < length; i++ ) {
				ret += components[i].drawOrderRange;
			}

			return ret;
		}
	}

	/// <summary>
	/// アイテム名.
	/// </summary>
	public override string contentName => itemData.mstItem.itemName;
	/// <summary>
	/// 表示位置の基準高さ.
	/// </summary>
	public override float displayHeight => (size.width + size.depth) * 0.5f * context.gridUnit.imageSize.y * 0.5f;
	/// <summary>
	/// 家具が待機状態かどうかを表します.
	/// </summary>
	public bool isStateWait => currentState == DEFINE_APP.ROOM.FURNITURE_STATE.WAIT;
	/// <summary>
	/// 家具が選択状態かどうかを表します.
	/// </summary>
	public bool isStateSelect => currentState == DEFINE_APP.ROOM.FURNITURE_STATE.SELECT;
	/// <summary>
	/// 家具が移動状態かどうかを表します.
	/// </summary>
	public bool isStateMove => currentState == DEFINE_APP.ROOM.FURNITURE_STATE.MOVE;
	/// <summary>
	/// 家具が配置状態かどうかを表します.
	/// </summary>
	public bool isStateEntry => currentState == DEFINE_APP.ROOM.FURNITURE_STATE.ENTRY;
	/// <summary>
	/// 家具が（設置や移動などで）動かしている状態かどうかを表します.
	/// </summary>
	public bool isMoving => isStateMove || isStateEntry;

	public UserRoomItemData itemData { get; protected set; }
	public bool isMoved { get; protected set; }
	public RoomFurnitureRelationNode relationTree { get; protected set; }
	/// <summary>
	/// False in this base class, so relation placement stays off unless a derived item overrides
	/// it.
	/// </summary>
	public virtual bool isEnabledRelation => false;
	public bool isRelationTarget { get; protected set; }

	public List<RoomFurnitureComponentBase> components { get; protected set; }
	public RoomFurnitureOverlayComponent overlayComponent { get; protected set; }

	//===============================================
	//  public methods
	//===============================================

	/// <summary>
	/// 準備,「Prepare」メソッドより前に必ず呼ばれます。
	/// RoomContextクラスとUserRoomItemDataクラスが家具に渡される.
	/// </summary>
	/// <param name="context"> ルームシーンのデータ </param>
	/// <param name="itemData"> ユーザーのルームアイテム情報 </param>
	public void Prepare( RoomContext context , UserRoomItemData itemData ) {
		// itemData must be set before Prepare(context) runs, because InitializeItem and
		// SetupComponents both read itemData.mstItem.
		this.itemData = itemData;
		Prepare( context );
	}

	public override void Prepare( RoomContext context ) {
		// Order matters here. Cell and size come from the item record first, then per-item state
		// is reset, then the components list is rebuilt, and only then is each component given
		// OnPrepare. Calling this again on a reused object therefore drops any old menu, input
		// module and relation flags.
		base.Prepare( context );

		InitializeItem();

		menu                 = null;
		colliderList         = new List<Collider2D>();
		inputModule          = null;
		isStartedRelation    = false;
		isRelationTarget     = false;
		isEnabledSerialConfirm = false;
		currentState         = DEFINE_APP.ROOM.FURNITURE_STATE.WAIT;
		adjustMovePos        = Vector2.zero;

		SetupComponents();

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnPrepare( this.context , this );
		}
	}

	public virtual void Load() {
		// Asks the preloader for this item's assets; Loaded is passed as the completion callback,
		// along with whether the room scene has already launched.
		RoomResourcesPreload.instance.SetRoomItem( itemData.room_item_id , Loaded , context.isLaunched );
	}

	/// <summary>
	/// 素材の読み込み完了時に呼ばれます。
	/// </summary>
	public virtual void Loaded() {
		// Lets each component finish its setup once assets are available.
		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnLoaded();
		}
	}

	//===============================================
	//  protected / private methods
	//===============================================

	protected IEnumerator Prepared() {
		// 設置中の家具はすぐ表示する
		if( isStateEntry ) {
			// Items being placed skip the fade. They show at once with the select reaction,
			// because the player is actively moving them.
			selectReaction.Play();
			isPrepared = true;
			yield break;
		}
		// 予め自動描画OFFで生成している場合はすぐ表示する
		if( !context.isSmoothItemEntry ) {
			isPrepared = true;
			yield break;
		}
		// フェードインで表示する
		SetColor( 0.0f );
		// Fades in 0.08 alpha per frame. From 0 this takes 13 frames (0.96 after 12, 1.04 after
		// 13), and the final SetColor(1.0f) clamps the overshoot. isPrepared is only set after the
		// loop, so SelectSettings will not retarget the camera mid-fade.
		while( color.a < 1.0f ) {
			SetColor( color.a + 0.08f );
			yield return null;
		}
		SetColor( 1.0f );
		isPrepared = true;
	}

	/// <summary>
	/// アイテムを設定する.
	/// </summary>
	protected virtual void InitializeItem() {
		MstRoomItemData mst = itemData.mstItem;

		// Cell and size come from the user record and master data on every call, so UpdateItemData
		// can refresh them after the record is replaced.
		cell.x       = itemData.x;
		cell.y       = itemData.y;
		cell.z       = itemData.z;
		contentType  = mst.contentType;
		rideType     = mst.rideType;
		offset.z     = mst.offset_z;
		offset.x     = mst.offset_x;
		size.depth   = mst.depth;
		size.width   = mst.width;
		size.height  = mst.height;
	}

	/// <summary>
	/// 子コンポーネントを設定する.
	/// </summary>
	protected virtual void SetupComponents() {
		// A fresh list is assigned before the early returns, so components is never null after
		// this call even when the master data is missing.
		components = new List<RoomFurnitureComponentBase>();

		MstRoomItemData mst = itemData.mstItem;
		if( mst == null ) return;

		// GetComponents searches only this GameObject, not its children.
		RoomFurnitureComponentBase[] childComponents = gameObject.GetComponents<RoomFurnitureComponentBase>();
		if( childComponents == null ) return;

		for( int i = 0, length = childComponents.Length; i < length; i++ ) {
			// オーバーレイ家具の判定
			if( childComponents[i] is RoomFurnitureOverlayComponent ) {
				// The overlay component is switched on or off by the master flag before the
				// enabled check below, so a disabled overlay is left out of components and
				// overlayComponent becomes null.
				childComponents[i].enabled = mst.overlay_item_flg;
				overlayComponent = mst.overlay_item_flg
						? childComponents[i] as RoomFurnitureOverlayComponent
						: null;
			}

			// Components disabled in the scene are skipped and never receive any forwarded events.
			if( childComponents[i].enabled ) {
				components.Add( childComponents[i] );
			}
		}
	}

	/// <summary>
	/// ユーザールームアイテムのデータを再取得し、データを更新する.
	/// </summary>
	/// <param name="userItemId"> ユーザールームアイテムID </param>
	protected virtual void UpdateItemData( long userItemId ) {
		// Only swaps the record when the cache holds the id. Otherwise itemData, cell and size
		// stay as they were.
		if( Cache.user.room.item.ContainsKey( userItemId ) ) {
			itemData = Cache.user.room.item[userItemId];
			InitializeItem();
			SetGameObjectName();
		}
	}

	public override void SetDrawOrder( int baseOrder ) {
		base.SetDrawOrder( baseOrder );

		// All facing renderers share the base order, since only one of them is active at a time.
		for( int i = 0, length = rendererList.Count; i < length; i++ ) {
			rendererList[i].sortingOrder = baseOrder;
		}

		// Components get consecutive blocks after the item's own slot. For example, with base 10
		// and components of range 2 and 3, the renderers use 10, the first component starts at 11
		// and the second at 13.
		baseOrder += 1;
		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnSetDrawOrder( baseOrder );
			baseOrder += components[i].drawOrderRange;
		}
	}

	public override void SetDirection( int direction ) {
		// Other direction types make no call, so the direction stays unchanged.
		switch( itemData.mstItem.directionType ) {
			case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
				// Any non-zero input collapses to 1, so INVERT items only ever face 0 or 1.
				base.SetDirection( direction == 0 ? 0 : 1 );
				break;
			case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
				// Wraps rotation back into 0 to 3 for non-negative input. For example, Rotation at
				// direction 3 passes 4, which becomes 0.
				base.SetDirection( direction % 4 );
				break;
		}
	}

	/// <summary>
	/// 家具が待機 > 選択 > 移動 > 配置状態へ切り替わる.
	/// 家具に渡すメニュー各メニューを開く.
	/// 各家具コンポーネントに渡す.
	/// </summary>
	/// <param name="nextState"> 家具の状態の種類 </param>
	protected void ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE nextState ) {
		// isIgnore is computed before currentState is overwritten. During multi-select, or when
		// the state is unchanged, the new state is still recorded, but no menu opens, no select
		// settings run and no component is notified.
		bool isIgnore  = false;
		isIgnore |= context.isMultipleSelect;
		isIgnore |= currentState == nextState;

		currentState = nextState;
		if( isIgnore ) return;

		switch( currentState ) {
			case DEFINE_APP.ROOM.FURNITURE_STATE.WAIT:
				SelectSettings( false );
				// Re-snaps the item to its active grid after a state change so its position
				// matches the current direction and height.
				Alignment( activeGrid );
				break;
			case DEFINE_APP.ROOM.FURNITURE_STATE.SELECT:
				OpenMenu( GetSelectMenuItems() );
				SelectSettings( true );
				Alignment( activeGrid );
				break;
			case DEFINE_APP.ROOM.FURNITURE_STATE.MOVE:
				OpenMenu( GetMoveMenuItems() );
				SelectSettings( true );
				Alignment( activeGrid );
				break;
			case DEFINE_APP.ROOM.FURNITURE_STATE.ENTRY:
				SelectSettings( true );
				// ENTRY does not align here. StartEntry opens the entry menu and decides whether
				// serial placement is allowed.
				StartEntry();
				break;
		}

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnChangeState( currentState );
		}
	}

	/// <summary>
	/// 選択状態の表示設定を切り替える.
	/// </summary>
	/// <param name="isSelect"> 選択のON/OFF </param>
	protected virtual void SelectSettings( bool isSelect ) {
		if( isSelect ) {
			// （準備完了 or 設置中）の時はカメラ追従の対象も変える
			if( isPrepared || isStateEntry ) {
				// The camera only follows items that have finished fading in or are being placed.
				context.contentChaser.SetTarget( this );
			}
			isMoved = false;
			selectReaction.Play();
		}
		// The NG icon is bound to this item while selected and cleared on deselect, and it always
		// starts hidden.
		context.furnitureManager.ngIcon.Set( isSelect ? this : null );
		context.furnitureManager.ngIcon.SetActive( false );
		if( context.isOwner ) {
			// Only the owner sees the selection tint. Items on a raised level (cell.y of 1 or
			// more) use the ride color instead of the permit color.
			if( cell.y >= 1 ) {
				// 二階以上
				SetColor( isSelect
							? context.gridColor.ride
							: context.gridColor.normal
				);
			} else {
				SetColor( isSelect
							? context.gridColor.permit
							: context.gridColor.normal
				);
			}
		}
	}

	/// <summary>
	/// 画面表示される画像を切り替える.
	/// 向きに対応した家具画像を表示し、
	/// それ以外の家具画像は非表示にする.
	/// </summary>
	public virtual void ChangeImage() {
		switch( itemData.mstItem.directionType ) {
			case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
				// INVERT uses renderer 0 for direction 0 and renderer 1 for every other direction.
				UtilComponent.SetActive( rendererList[0].gameObject , direction == 0 );
				UtilComponent.SetActive( rendererList[1].gameObject , direction != 0 );
				break;
			case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
				UtilComponent.SetActive( rendererList[0].gameObject , direction == 0 );
				UtilComponent.SetActive( rendererList[1].gameObject , direction == 1 );
				UtilComponent.SetActive( rendererList[2].gameObject , direction == 2 );
				UtilComponent.SetActive( rendererList[3].gameObject , direction == 3 );
				break;
		}

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnChangeImage();
		}
	}

	/// <summary>
	/// 画面表示される画像を簡単に切り替える.
	/// </summary>
	/// <param name="isActive">家具画像表示ON/OFF</param>
	/// <param name="duration">切り替わりにかかる時間</param>
	public virtual void ChangeImage( bool isActive , float duration ) {
		// Unlike the parameterless overload, this touches only the renderer for the current facing
		// and leaves the others as they are.
		SpriteRenderer target = null;
		int            index  = 0;
		switch( itemData.mstItem.directionType ) {
			case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
				index = direction == 0 ? 0 : 1;
				break;
			case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
				index = direction;
				break;
		}
		// An index outside rendererList leaves target null, and the method returns without
		// changing anything.
		if( index >= 0 && index < rendererList.Count ) {
			target = rendererList[index];
		}
		if( target == null )
			return;
		Color color = target.color;
		if( duration <= 0.0f ) {
			// With a zero or negative duration any running tween is stopped, full alpha is
			// restored and visibility switches at once.
			target.DOKill();
			color.a      = 1.0f;
			target.color = color;
			UtilComponent.SetActive( target.gameObject , isActive );
		} else {
			// DOKill(true) completes any running fade first, so a reversed fade does not start
			// from a half-finished state.
			target.DOKill( true );
			if( isActive ) {
				UtilComponent.SetActive( target.gameObject , true );
				color.a      = 0.0f;
				target.color = color;
				target.DOFade( 1.0f , duration );
			} else {
				color.a      = 1.0f;
				target.color = color;
				// The object is only deactivated once the fade-out ends, so it stays visible
				// during the tween.
				target.DOFade( 0.0f , duration ).OnComplete( () => {
					UtilComponent.SetActive( target.gameObject , false );
				} );
			}
		}
	}

	public virtual void PlacementImage() {
	}

	public virtual void SetRaycastTarget( bool isEnabled ) {
		// Only affects colliders in colliderList; Prepare starts that list empty.
		for( int i = 0 , length = colliderList.Count ; i < length ; i++ ) {
			colliderList[i].enabled = isEnabled;
		}
	}

	public virtual void SetColor( float alpha ) {
		// Keeps the current RGB and replaces only alpha, so the Prepared fade does not disturb an
		// existing tint.
		SetColor( new Color( color.r , color.g , color.b, alpha ) );
	}

	public virtual void SetColor( Color color ) {
		// The stored color is pushed to every facing renderer, to every item in the relation tree
		// (visited in post-order) and to every component, so related furniture shares the tint.
		this.color = color;
		for( int i = 0 , length = rendererList.Count ; i < length ; i++ ) {
			rendererList[i].color = this.color;
		}

		if( relationTree != null ) {
			relationTree.PostOrder( item => item.SetColor( this.color ) );
		}

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnSetColor( this.color );
		}
	}

	/// <summary>
	/// 家具設置時の位置が範囲外かどうかを判定する.
	/// </summary>
	/// <param name="rect">部屋の範囲</param>
	protected virtual bool IsGridOutRange( RoomRect rect ) {
		// The base class never reports out of range; derived items supply the real check.
		return false;
	}

	/// <summary>
	/// コンテンツメニューを開く.
	/// </summary>
	/// <param name="items"></param>
	protected virtual void OpenMenu( List<RoomContentMenuItem> items ) {
		// 古いメニューを削除
		CloseMenu();

		// 新しいメニュー
		string title = itemData.mstItem.name;
		// Any previous menu is closed first, so an item has at most one open content menu, and
		// components are told about the new one after it exists.
		menu = context.OpenContentMenu( items , title , true );

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnOpenMenu( menu );
		}
	}

	/// <summary>
	/// 選択状態のメニューリストを取得する.
	/// </summary>
	/// <returns> 選択状態の項目リスト </returns>
	protected virtual List<RoomContentMenuItem> GetSelectMenuItems() {
		// Returns an empty list in this base class; derived items supply the entries.
		return new List<RoomContentMenuItem>();
	}

	/// <summary>
	/// 移動状態のメニューリストを取得する.
	/// </summary>
	/// <returns> 移動状態の項目リスト </returns>
	protected virtual List<RoomContentMenuItem> GetMoveMenuItems() {
		return new List<RoomContentMenuItem>();
	}

	/// <summary>
	/// 配置状態のメニューリストを取得する.
	/// </summary>
	/// <returns>配置状態の項目リスト</returns>
	protected virtual List<RoomContentMenuItem> GetEntryMenuItems() {
		return new List<RoomContentMenuItem>();
	}

	protected virtual void StartEntry() {
		OpenMenu( GetEntryMenuItems() );

		// 倉庫内の所持数が2つ以上の家具は連続配置ができる
		int hasNum = 0;
		// Counts storaged user items with the same master id and stops at 2, since only "more than
		// one" matters. The local itemData shadows the property, so the comparison uses
		// this.itemData.
		foreach( var itemPair in Cache.user.room.item ) {
			UserRoomItemData itemData = itemPair.Value;
			if( this.itemData.room_item_id == itemData.room_item_id
		    && itemData.is_storaged ) {
				hasNum++;
				if( hasNum > 1 ) {
					break;
				}
			}
		}

		// Serial placement needs at least two matching items in storage.
		isEnabledSerialConfirm = hasNum > 1;
	}

	/// <summary>
	/// 家具のメニューを閉じる.
	/// 各家具のコンポーネントに渡す.
	/// </summary>
	protected void CloseMenu() {
		// Components are notified even when no menu was open.
		if( menu != null ) {
			menu.Close();
			menu = null;
		}

		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnCloseMenu();
		}
	}

	/// <summary>
	/// 家具配置の向きが、順時針であっているかどうかを表す.
	/// （正常配置したがどうかの目印）
	/// </summary>
	/// <returns>true : 正常配置</returns>
	protected bool IsClockwiseRect() {
		// Compares the cell distance from the active grid cell to the rect's left and top edges
		// against its distance to the right and bottom edges. For example, with left 2, right 5,
		// top 6, bottom 3 and a grid cell at x 3, z 5, lt is 2 and rb is 4, so the result is true.
		RoomGridBase grid = activeGrid;
		int lt = grid.cell.x - rect.left + ( rect.top - grid.cell.z );
		int rb = rect.right - grid.cell.x + ( grid.cell.z - rect.bottom );
		if( lt > rb ) {
			// 回転方向が半時計回り
			return false;
		}
		return true;
	}

	public void SetInputListener( RoomFurnitureBase target ) {
		// Redirects this item's input callbacks to another furniture object. The input module is
		// null after Prepare and must be assigned before this call.
		inputModule.SetCallbackTarget( target );
	}

	/// <summary>
	/// 家具の移動を開始する.
	/// </summary>
	protected bool MoveStart() {
		// Any component can veto the move, and the manager must grant the hold before the state
		// becomes MOVE.
		for( int i = 0, length = components.Count ; i < length ; i++ ) {
			if( !components[i].IsMoveStart() ) {
				return false;
			}
		}

		if( context.furnitureManager.Hold( this , true ) ) {
			ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.MOVE );
			return true;
		}

		return false;
	}

	/// <summary>
	/// アイテム設置を完了する.
	/// </summary>
	protected virtual void MoveConfirm() {
		// 前回以前の状態と比べて動かしているかどうかを表す
		if( activeGrid != null && beforeGrid != null ) {
			// isMoved is left untouched when either grid is missing. Otherwise it is true only if
			// the grid index changed.
			isMoved = activeGrid.index != beforeGrid.index;
		}

		Alignment( activeGrid );
		// OnDeselect runs before beforeGrid is cleared. It closes the menu, returns to WAIT and
		// relinks the item to its grid.
		OnDeselect();
		beforeGrid = null;

		// The move is recorded in history only after the item has settled.
		context.history.Move( itemData.user_room_item_id , this );
	}

	/// <summary>
	/// 家具の回転角度を制御する.
	/// </summary>
	protected virtual void Rotation() {
		switch( itemData.mstItem.directionType ) {
			case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
				// INVERT toggles between 0 and 1, and ROTATE steps one quarter turn, wrapping
				// through SetDirection.
				SetDirection( direction == 0 ? 1 : 0 );
				break;
			case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
				SetDirection( direction + 1 );
				break;
		}
		Alignment( activeGrid );
	}

	/// <summary>
	/// 家具の配置を確定する.
	/// </summary>
	/// <param name="userItemId">ユーザールームアイテムID</param>
	protected virtual void EntryConfirm( long userItemId ) {
		// For shop placements the id comes from the purchase result. Storage placements pass 0,
		// which only replaces itemData if the cache holds key 0.
		UpdateItemData( userItemId );
		modalSelecter = null;
		// The item is registered with the manager before MoveConfirm, so the release inside
		// OnDeselect acts on a managed item.
		context.furnitureManager.AddManageItem( this );
		MoveConfirm();
		context.history.Add( itemData.user_room_item_id , DEFINE_APP.ROOM.HISTOTY_TYPE.ENTRY );
		context.UpdateUserRoomData();
	}

	/// <summary>
	/// 家具の配置をキャンセルする.
	/// </summary>
	protected virtual void EntryCancel() {
		OpenMenu( GetEntryMenuItems() );
	}

	/// <summary>
	/// 家具の配置を失敗する.
	/// </summary>
	protected virtual void EntryFailed() {
		// メニュー
		CloseMenu();
		modalSelecter = null;

		// 描画順リスト
		context.drawOrder.Remove( this );

		// 管理リスト
		context.furnitureManager.Release();
		OnDelete();
		// 配置数が0以下なら画像キャッシュから破棄(プレビュー配置家具は入っていないのでそのまま)
		if( context.furnitureManager.GetSamePlacementItemCount( itemData.room_item_id ) <= 0 ) {
			// 素材解放
			RoomResourcesCache.instance.Remove( itemData.room_item_id.ToString() , true );
		}

		// 削除
		UtilComponent.DestroyObj( gameObject );
	}

	/// <summary>
	/// 家具を倉庫に入れる.
	/// </summary>
	protected virtual void EntryStorage() {
		// メニュー
		CloseMenu();
		modalSelecter = null;

		// Hands the item to the manager's storage path after closing the menu and dropping the
		// modal selecter.
		context.furnitureManager.Storage( this );
	}

	/// <summary>
	/// 家具を一括処理の対象として選択する.
	/// </summary>
	public virtual void MultipleSelect() {
		// Multi-select mode is active here, so ChangeState only records SELECT without opening a
		// menu. The red or green tint then marks whether the item can be stored.
		ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.SELECT );
		SetColor( itemData.mstItem.is_not_storageable ? Color.red : Color.green );
		context.furnitureManager.AddMultipleSelectItem( this );
	}

	/// <summary>
	/// 家具の一括処理をキャンセルする.
	/// </summary>
	public virtual void MultipleDeselect() {
		ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.WAIT );
		SetColor( Color.white );
		context.furnitureManager.RemoveMultipleSelectItem( this );
		isStartedRelation = false;
		// Restores the master height, since relation handling may have changed size.height.
		size.height = itemData.mstItem.height;
	}

	/// <summary>
	/// 関連配置の対象かどうかを設定する.
	/// </summary>
	/// <param name="parent"> 親の家具データ </param>
	/// <param name="isEnabled"> 関連配置の対象かどうか </param>
	/// <param name="stateId"> relation.stateId の値 </param>
	public virtual void OnRelationSelect( RoomFurnitureBase parent , bool isEnabled , int stateId ) {
		isRelationTarget = isEnabled;

		// 親からの相対位置を記録する
		if( isEnabled ) {
			// Stores the offset from the parent cell. For example, a parent at (2,0,3) and this
			// item at (4,1,5) give a relation of x 2, y 1, z 2.
			relation.z = cell.z - parent.cell.z;
			relation.x = cell.x - parent.cell.x;
			relation.y = cell.y - parent.cell.y;
		} else {
			relation.z = relation.x = relation.y = 0;
		}
	}

	public virtual void OnRelationAlignment( RoomFurnitureBase parent ) {
		
	}

	public virtual void OnUpdateFloorGrid() {
	}

	public virtual void OnUpdateWallGrid() {
		
	}

	/// <summary>
	/// 家具をタップした時、家具が選択状態になる.
	/// </summary>
	public virtual void OnSelect() {
		// 一括処理に入っている時
		if( context.isMultipleSelect ) {
			// In multi-select a tap toggles membership, and the manager then recomputes the
			// overall selection state.
			if( isStateSelect ) {
				MultipleDeselect();
			} else {
				MultipleSelect();
			}
			context.furnitureManager.OnUpdateMultipleSelectState();
			return;
		}

		// 各コンポーネントの選択可否
		for( int i = 0, length = components.Count; i < length; i++ ) {
			// Any component can refuse selection, in which case the tap is ignored.
			if( !components[i].IsSelect() ) {
				return;
			}
		}

		// 選択状態へ
		if( context.furnitureManager.Hold( this , false ) ) {
			AppMgrs.audio.PlaySe( "se_main_furniture_tap" , null , Cache.CACHE_TYPE.PANEL );
			ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.SELECT );
		}
	}

	/// <summary>
	/// 家具待機状態に戻る.
	/// </summary>
	public virtual void OnDeselect() {
		// メニュー
		CloseMenu();

		// Resets the height before the state change, then drops the relation tree and flag,
		// relinks the item to the grid and releases the manager's hold.
		size.height = itemData.mstItem.height;
		ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.WAIT );
		relationTree = null;
		isStartedRelation = false;

		LinkToGrid( true );
		context.furnitureManager.Release();
	}

	/// <summary>
	/// 家具の移動をスタートする.
	/// </summary>
	public virtual void OnMoveStart() {
		if( MoveStart() ) {
			AppMgrs.audio.PlaySe( "se_main_furniture_tap" , null , Cache.CACHE_TYPE.PANEL );
		}
	}

	/// <summary>
	/// モーダル情報を取得し、配置状態に切り替える.
	/// </summary>
	/// <param name="selecter"> モーダル選択中のコンポーネント </param>
	public virtual void OnEntry( RoomModalSelecterBase selecter ) {
		// modalSelecter is only stored when the hold succeeds. The entry-menu handlers read it and
		// expect it to be non-null.
		if( context.furnitureManager.Hold( this , true ) ) {
			modalSelecter = selecter;
			ChangeState( DEFINE_APP.ROOM.FURNITURE_STATE.ENTRY );
		}
	}

	/// <summary>
	/// 家具を倉庫に入れる.
	/// </summary>
	public virtual void OnStorage() {
		// History is written before the item unlinks from the grid and its components are deleted.
		context.history.Add( itemData.user_room_item_id , DEFINE_APP.ROOM.HISTOTY_TYPE.STORAGE );

		LinkToGrid( false );
		OnDelete();
		// Assets are freed from the cache only when no placed item with the same master id
		// remains.
		if( context.furnitureManager.GetSamePlacementItemCount( itemData.room_item_id ) <= 0 ) {
			// ここに素材解放
			RoomResourcesCache.instance.Remove( itemData.room_item_id.ToString() , true );
		}
	}

	public virtual void OnDelete() {
		for( int i = 0, length = components.Count; i < length; i++ ) {
			components[i].OnDelete();
		}
	}

	public virtual void OnActionWithAvatar() {
		context.furnitureManager.Deselect();
	}

	public virtual void OnDragStart( Vector2 pos ) {
		// Records the offset from the touch point to the grid center, so the item does not jump to
		// the finger when dragging begins. For example, center (1.5, 2.0) and touch (1.0, 2.5)
		// give (0.5, -0.5).
		Vector2 center = (Vector2)activeGrid.GetCenter();
		adjustMovePos.x = center.x - pos.x;
		adjustMovePos.y = center.y - pos.y;
	}

	/// <summary>
	/// タッチを終了する.
	/// </summary>
	public virtual void OnTouchEnd() {
		// Cleared at touch end so the next drag measures its own offset.
		adjustMovePos = Vector2.zero;
	}

	//===============================================
	//  ContextMenu event listeners
	//===============================================

	/// <summary>
	/// 選択ステータスのメニューから、「移動する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnSelectMenuMove() {
		// Returns true whether or not MoveStart succeeded.
		MoveStart();
		return true;
	}

	/// <summary>
	/// 選択ステータスのメニューから、「情報確認する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnSelectMenuInformation() {
		OnDeselect();

		// Owners open the info modal with their own item record and lock status, while visitors
		// get the master data only.
		var option = context.isOwner
				? new RoomItemInfoModalDisplayOption("Prefabs/Modal/Room/RoomItemInfoModal" , context , itemData)
				: new RoomItemInfoModalDisplayOption("Prefabs/Modal/Room/RoomItemInfoModal" , context , itemData.mstItem);
		if( context.isOwner ) {
			option.SetLockStatus( true , true , null );
		}

		AppMgrs.scene.ShowModal( option );
		return true;
	}

	/// <summary>
	/// 選択ステータスのメニューから、「片付ける」を押してトリガーが実行される.
	/// </summary>
	protected bool OnSelectMenuStorage() {
		// Refuses when the storage count already meets the box limit.
		if( context.storageCount >= Cache.user.room.status.boxCount ) {
			context.PopFullStorageModal();
			return false;
		}

		bool isStorage = true;

		// 関連している家具が倉庫に入れられるかどうか判定する
		if( relationTree != null ) {
			// Every related item is checked, and one non-storable item blocks the whole group.
			relationTree.PostOrder( item => isStorage &= !item.itemData.mstItem.is_not_storageable );
		}

		if( !isStorage ) {
			context.PopOkModal( "収納" , "倉庫に収納できない家具が含まれていたため、\n収納できませんでした。" );
			return false;
		}

		for( int i = 0, length = components.Count; i < length; i++ ) {
			// Every component is asked, with no short-circuit, so each one's IsStorage runs even
			// after another has refused.
			isStorage &= components[i].IsStorage();
		}

		if( !isStorage ) {
			return false;
		}

		if( context.sideMenu.isClippingMode ) {
			context.sideMenu.RefreshClipping();
		}

		// 家具を倉庫に入れる
		context.furnitureManager.Storage( this );

		// 関連している家具を倉庫に入れる
		if( relationTree != null ) {
			// Related items are stored after the selected one, visited in post-order.
			relationTree.PostOrder( item => context.furnitureManager.Storage( item ) );
		}

		return true;
	}

	/// <summary>
	/// 選択ステータスのメニューから、「まとめて片付ける」を押してトリガーが実行される.
	/// </summary>
	protected bool OnSelectMenuMultipleStorage() {
		if( context.storageCount >= Cache.user.room.status.boxCount ) {
			context.PopFullStorageModal();
			return false;
		}

		context.furnitureManager.StartMultipleStorage();
		return true;
	}

	/// <summary>
	/// 選択ステータスのメニューから、アクションを押してトリガーが実行される.
	/// </summary>
	protected bool OnSelectMenuAction() {
		OnActionWithAvatar();
		return true;
	}

	/// <summary>
	/// 移動処理のメニューから、「キャンセルする」を押してトリガーが実行される.
	/// </summary>
	protected bool OnMoveMenuCancel() {
		// Restores the height, raw direction and grid saved at move start. base.SetDirection skips
		// the direction-type mapping, so the saved value is applied as is.
		cell.y = beforeCellY;
		base.SetDirection( beforeDirection );
		Alignment( beforeGrid );
		OnDeselect();
		beforeGrid = null;
		return true;
	}

	/// <summary>
	/// 移動処理のメニューから、「回転する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnMoveMenuRotation() {
		Rotation();
		// Returns false, as the other rotation handler does, while confirm and cancel paths return
		// true.
		return false;
	}

	/// <summary>
	/// 移動処理のメニューから、「決定する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnMoveMenuConfirm() {
		if( context.furnitureManager.IsItemPlacementLimit( this ) ) {
			context.PopOkModal( "設置エラー" , "設置上限に達してます。" );
			return false;
		}

		MoveConfirm();
		return true;
	}

	/// <summary>
	/// 配置状態のメニューから、「決定する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnEntryConfirm() {
		if( context.furnitureManager.IsItemPlacementLimit( this ) ) {
			context.PopOkModal( "設置エラー" , "設置上限に達してます。" );
			return false;
		}

		// Shop placements defer to the selecter with confirm, cancel and fail callbacks, while
		// storage placements close the selecter and confirm right away.
		switch( modalSelecter.selectType ) {
			case RoomModalSelecterBase.SELECT_TYPE.SHOP:
				( modalSelecter as RoomShopModalSelecter ).SetFurnitureConfirm( EntryConfirm , EntryCancel , EntryFailed , this );
				break;
			case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
				( modalSelecter as RoomStorageModalSelecter ).DestroySelecter();
				EntryConfirm( 0 );
				break;
		}
		return true;
	}

	/// <summary>
	/// 配置状態のメニューから、「片付ける」を押してトリガーが実行される.
	/// </summary>
	protected bool OnEntryStorage() {
		// Only shop placements have a store option; for other selecter types this just returns
		// true.
		if( modalSelecter.selectType == RoomModalSelecterBase.SELECT_TYPE.SHOP ) {
			RoomShopModalSelecter shop = modalSelecter as RoomShopModalSelecter;
			shop.PutStorageConfirm( EntryStorage , EntryCancel , EntryFailed );
		}
		return true;
	}

	/// <summary>
	/// 配置状態のメニューから、「回転する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnEntryRotation() {
		Rotation();
		return false;
	}

	/// <summary>
	/// 配置状態のメニューから、「キャンセルする」を押してトリガーが実行される.
	/// </summary>
	protected bool OnEntryCancel() {
		// The modal is reopened before EntryFailed destroys this object.
		modalSelecter.ReOpenModal();
		EntryFailed();
		return true;
	}

	/// <summary>
	/// 配置状態のメニューから、「連続決定を確認する」を押してトリガーが実行される.
	/// </summary>
	protected bool OnEntrySerialConfirm() {
		if( context.furnitureManager.IsItemPlacementLimit( this ) ) {
			context.PopOkModal( "設置エラー" , "設置上限に達してます。" );
			return false;
		}

		// 倉庫内家具から配置する場合は配置したアイテムを倉庫から探して設置状態に
		if( modalSelecter.selectType == RoomModalSelecterBase.SELECT_TYPE.STORAGE ) {
			// The selecter is copied first because EntryConfirm sets modalSelecter to null.
			RoomModalSelecterBase selecter = modalSelecter;
			EntryConfirm(0);
			UserRoomItemData storageItem = null;
			// Takes the first item with the same master id that is still in storage and starts
			// placing it with the same selecter. If none is left, the modal reopens instead.
			foreach( var itemPair in Cache.user.room.item ) {
				UserRoomItemData userItem = itemPair.Value;
				if( userItem.room_item_id == itemData.room_item_id
				    && userItem.is_storaged ) {
					storageItem = userItem;
					break;
				}
			}
			if( storageItem != null ) {
				context.furnitureManager.Entry( storageItem.user_room_item_id , selecter );
			} else {
				selecter.ReOpenModal();
			}
		}

		return true;
	}

	private LineRenderer lineRenderer;

	public virtual void ShowColliderLine( bool isEnabled ) {
		// The debug line is built only on first call; later calls just toggle it.
		if( lineRenderer == null ) {
			lineRenderer = gameObject.AddComponent<LineRenderer>();
			Material material = Resources.GetBuiltinResource<Material>( "Sprites-Default.mat" );
			lineRenderer.sharedMaterial = material;
			lineRenderer.SetColors( Color.green , Color.green );
			lineRenderer.sortingOrder = drawOrder;
			lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			lineRenderer.receiveShadows = false;
			lineRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
			lineRenderer.useWorldSpace = false;
			lineRenderer.SetWidth( 0.01f , 0.01f );

			var pos = new List<Vector3>();
			for( int i = 0 ; i < colliderList.Count ; i++ ) {
				if( colliderList[i] is PolygonCollider2D ) {
					// Only the first path of each PolygonCollider2D is traced, in local space,
					// since useWorldSpace is off.
					Vector2[] path = ( colliderList[i] as PolygonCollider2D ).GetPath( 0 );
					for( int j = 0 ; j < path.Length ; j++ ) {
						pos.Add( new Vector3( path[j].x , path[j].y , 0.0f ) );
					}
					if( pos.Count > 1 ) {
						pos.Add( pos[0] );
					}
				}
			}
			lineRenderer.SetVertexCount( pos.Count );
			lineRenderer.SetPositions( pos.ToArray() );
			lineRenderer.enabled = isEnabled;
		} else {
			lineRenderer.enabled = isEnabled;
		}
	}
}
