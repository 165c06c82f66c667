/*
 * Resolves item types and master IDs to IItem display records and builds quantity strings for
 * on-screen display. GetIItem looks up the master-data caches for CARD, ITEM, ROOM_ITEM and
 * CHARA_COSTUME, and otherwise reads the BASE table that the static constructor fills. The
 * GetDisplayCount and GetCrystalDisplayCount overloads each narrow their arguments down to a final
 * overload. That overload caps the quantity, adds a "+" marker when capped, and fills the item's
 * format string. GetUserItemCount reads the player's holdings from Cache.user.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// アイテム定義
/// </summary>
public static class ITEM {

	/// <summary>
	/// アイテムベース情報クラス 
	/// アイテム表示が特殊な物は個別で処理
	/// </summary>
	private class ItemBaseInfo : IItem {
		/// <summary>
		/// Format placeholders shared by every display method: {0} is the item name, {1} the
		/// displayed count with thousands grouping, {2} the "+" cap marker (empty when not capped)
		/// and {3} the unit; e.g. "クリスタル", 120, "", "個" gives "クリスタル × 120 個".
		/// </summary>
		public DEFINE_APP.ITEM_TYPE _itemType;
		public string				_itemName;
		public string				_itemUnit;
		public string				_imageNameFormat;
		public string				_itemDispFormatNameQtyUnit	= "{0} × {1:#,0}{2} {3}";		// アイテム名、ユーザデータの数量表示フォーマット
		public string				_itemDispFormatNameQty		= "{0} × {1:#,0}{2}";			// アイテム名、ユーザデータの数量表示フォーマット
		public string				_itemDispFormatQtyUnit		= "{1:#,0}{2} {3}";				// ユーザデータの数量表示フォーマット　（単位有り物用）
		public string				_itemDispFormatQty			= "{1:#,0}{2}";					// ユーザデータの数量表示フォーマット　（単位無し物用）
		public string				_itemDispFormatTimesQty		= "×{1:#,0}{2}";				// 消費枠などに使用
		/// <summary>
		/// The value -1 is the default for both limits; the display methods test limitDisplay &gt;
		/// 0, so -1 (or 0) means the count is never capped.
		/// </summary>
		public int					_limitCount					= -1;							// 所持上限
		public int					_limitDisplay				= -1;                           // 所持上限表示

		/// <summary>アイテム名</summary>
		public string itemName{
			get{
				return _itemName;
			}
		}
		/// <summary>数量の単位</summary>
		public string itemUnit{
			get{
				return _itemUnit;
			}
		}
		/// <summary>アイテム名と個数の表示フォーマット</summary>
		public string itemDispFormatNameQtyUnit{
			get{
				return _itemDispFormatNameQtyUnit;
			}
		}
		/// <summary>アイテム名と個数の表示フォーマット</summary>
		public string itemDispFormatNameQty{
			get{
				return _itemDispFormatNameQty;
			}
		}
		/// <summary>数量の表示フォーマット　（単位有り物用）</summary>
		public string itemDispFormatQtyUnit{
			get{
				return _itemDispFormatQtyUnit;
			}
		}
		/// <summary>数量の表示フォーマット　（単位無し物用）</summary>
		public string itemDispFormatQty{
			get{
				return _itemDispFormatQty;
			}
		}
		/// <summary>×付き数量の表示フォーマット</summary>
		public string itemDispFormatTimesQty{
			get{
				return _itemDispFormatTimesQty;
			}
		}
		/// <summary>アイテム所持上限</summary>
		public int limitCount{
			get{
				return _limitCount;		
			}
		}
		/// <summary>アイテム表示上限(GetDisplayCountの本ソースにそれなりの処理があります)</summary>
		public int limitDisplay{
			get{
				return _limitDisplay;		
			}
		}
		/// <summary>イメージの名前をフォーマット</summary>
		public string imageNameFormat{
			get{
				return _imageNameFormat;		
			}
		}
	}

	/// <summary>
	/// Shared, statically filled table keyed by item type; GetIItem returns its entries for
	/// non-master types and as the fallback for master types whose ID is not found.
	/// </summary>
	public static Dictionary<DEFINE_APP.ITEM_TYPE, IItem> BASE;
	/// <summary>
	/// Cap used by the GetCrystalDisplayCount overloads in place of each item's own limitDisplay.
	/// </summary>
	private static int crystalLimitDisplay;
	static ITEM(){

		//-----------------------------------------
		//--												Key type		Item name	Item unit	qty format NameQtyUnit	QtyUnit	Qty
		//-----------------------------------------
		Dictionary<DEFINE_APP.ITEM_TYPE, IItem> dic = new Dictionary<DEFINE_APP.ITEM_TYPE, IItem>();

    // NONE is the fallback returned for types missing from BASE; with empty name and unit the
    // default format gives " × 5 " for qty 5, which the final Trim turns into "× 5".
    dic.Add(DEFINE_APP.ITEM_TYPE.NONE				, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.NONE, _itemName = string.Empty,    _itemUnit = string.Empty, _limitCount = 1, _limitDisplay = 999});
		dic.Add(DEFINE_APP.ITEM_TYPE.PAID_COIN			, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.PAID_COIN,		_itemName = "クリスタル", _itemUnit = "個", _limitCount = 999999999, _limitDisplay = 99999 });
		dic.Add(DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN		, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN,	_itemName = "クリスタル", _itemUnit = "個", _limitCount = 999999999, _limitDisplay = 99999 });
		dic.Add(DEFINE_APP.ITEM_TYPE.CRYSTAL			, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.CRYSTAL,			_itemName = "クリスタル", _itemUnit = "個", _limitCount = 999999999, _limitDisplay = 99999 });
		// Gold and gacha points put the name after the number, e.g. qty 1500 gives "1,500 ゴールド"
		// for NAME_QTY_UNIT and "1,500 G" for QTY_UNIT.
		dic.Add(DEFINE_APP.ITEM_TYPE.GAME_COIN			, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.GAME_COIN,		_itemName = "ゴールド",	_itemUnit = "G", _itemDispFormatNameQtyUnit = "{1:#,0}{2} {0}", _itemDispFormatQtyUnit = "{1:#,0}{2} {3}", _itemDispFormatQty = "{1:#,0}{2}", _limitCount = 999999999, _limitDisplay = 99999999});
		dic.Add(DEFINE_APP.ITEM_TYPE.GACHA_PT			, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.GACHA_PT,		_itemName = "ガチャポイント",	_itemUnit = "GPT", _itemDispFormatNameQtyUnit = "{1:#,0}{2} {0}", _itemDispFormatQtyUnit = "{1:#,0}{2} {3}", _itemDispFormatQty = "{1:#,0}{2}", _limitCount = 999999999, _limitDisplay = 999999999});
		// These four entries set no _itemName, so the name is null and String.Format renders it as
		// empty; they are reached only when the master lookup in GetIItem misses.
		dic.Add(DEFINE_APP.ITEM_TYPE.CARD				, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.CARD,			_itemUnit = "枚", _limitCount = -1, _limitDisplay = -1});
		dic.Add(DEFINE_APP.ITEM_TYPE.ITEM				, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.ITEM,			_itemUnit = "個", _limitCount = 999999999, _limitDisplay = 999999999});
		dic.Add(DEFINE_APP.ITEM_TYPE.ROOM_ITEM			, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.ROOM_ITEM,		_itemUnit = "個", _limitCount = 999999999, _limitDisplay = 99999 });
		dic.Add(DEFINE_APP.ITEM_TYPE.CHARA_COSTUME		, new ItemBaseInfo(){ _itemType = DEFINE_APP.ITEM_TYPE.CHARA_COSTUME,	_itemUnit = "個", _limitCount = 999999999, _limitDisplay = 999999999});

		BASE = dic;

		//-----------------------------------------
		//--										表示制限品目
		//-----------------------------------------
		crystalLimitDisplay = 9999;

	}

	/// <summary>
	/// アイテム情報のクラスを取得
	/// </summary>
	/// <param name="itemType">アイテムの種類</param>
	/// <param name="itemId">アイテムID（マスタID）</param>
	/// <returns>アイテム情報</returns>
	public static IItem GetIItem(DEFINE_APP.ITEM_TYPE itemType, int itemId=-1){

		//マスタから参照できるアイテム
		switch( itemType ){
		// For master-backed types a missing ID is logged and the switch breaks, so control falls
		// through to the BASE entry for the same type rather than returning null.
		case DEFINE_APP.ITEM_TYPE.CARD:
			if( !Cache.mst.card.ContainsKey( itemId ) ){
				AppDebug.LogError("<color=red>[MstCardData] itemId:"+itemId + "のマスタが存在しない</color>", "Develop");
			}else{
				return Cache.mst.card[ itemId ];
			}
			break;
		case DEFINE_APP.ITEM_TYPE.ITEM:
			if( !Cache.mst.item.ContainsKey( itemId ) ){
				AppDebug.LogError("<color=red>[MstItemConsumeData] itemId:"+itemId + "のマスタが存在しない</color>", "Develop");
			}else{
				return Cache.mst.item[ itemId ];
			}
			break;
		case DEFINE_APP.ITEM_TYPE.ROOM_ITEM:
			if(!Cache.mst.room.item.ContainsKey(itemId)){
				AppDebug.LogError("<color=red>[MstRoomItemData] itemId:"+itemId + "のマスタが存在しない</color>", "Develop");
			}else{
				return Cache.mst.room.item[itemId];
			}
			break;
		case DEFINE_APP.ITEM_TYPE.CHARA_COSTUME:
			if( !Cache.mst.charaCostume.ContainsKey( itemId ) ){
				AppDebug.LogError("<color=red>[MSTCharaCostume] itemId:"+itemId + "のマスタが存在しない</color>", "Develop");
			}else{
				return Cache.mst.charaCostume[ itemId ];
			}
			break;
		}
		
		//ベースアイテムから参照
		if( !BASE.ContainsKey(itemType) ){
			AppDebug.LogError("itemTypeが未定義です。"+itemType,"Develop");
			return BASE[ DEFINE_APP.ITEM_TYPE.NONE ];
		}

		return BASE[ itemType ];
	}

	/// <summary>
	/// アイテム名を取得
	/// </summary>
	/// <param name="itemType">アイテムの種類</param>
	/// <param name="itemId">アイテムID（マスタID）</param>
	/// <returns></returns>
	public static string GetItemName(DEFINE_APP.ITEM_TYPE itemType, int itemId=-1){
		// For a master type with an unknown ID this returns the BASE entry's name, which is null
		// for CARD, ITEM, ROOM_ITEM and CHARA_COSTUME.
		IItem item = GetIItem(itemType,itemId);
		return item.itemName;
	}

	/// <summary>
	/// アイテム表示を取得
	/// </summary>
	/// <param name="itemInfo">アイテム情報</param>
	/// <param name="displayType">アイテム名、単位付きの個数話表示を返す</param>
	/// <returns></returns>
	public static string GetDisplayCount(ItemInfo itemInfo, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		// The stored itemType is cast to the enum; this overload forwards false for isBreak, so a
		// line break takes effect only through the IItem or name overloads.
		return GetDisplayCount((DEFINE_APP.ITEM_TYPE)itemInfo.itemType, itemInfo.itemId, itemInfo.itemQty , displayType,false);
	}
	

	/// <summary>
	/// アイテム表示を取得
	/// </summary>
	/// <param name="itemType">アイテムの種類</param>
	/// <returns></returns>
	public static string GetDisplayCount(DEFINE_APP.ITEM_TYPE itemType,int qty ,DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		// With itemId -1, master-backed types miss their lookup and resolve to their BASE entry,
		// so this suits the currency-like types held in BASE.
		return GetDisplayCount( itemType, -1, qty , displayType, false);
	}

	/// <summary>
	/// アイテム表示を取得
	/// </summary>
	/// <param name="itemType">アイテムの種類</param>
	/// <param name="itemId">アイテムID（マスタID）</param>
	/// <param name="qty">アイテム数</param>
	/// <param name="displayType">アイテム名を含むか、</param>
	/// <returns></returns>
	public static string GetDisplayCount(DEFINE_APP.ITEM_TYPE itemType, int itemId, int qty , DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
    // Also forwards false for isBreak.
    IItem item = GetIItem(itemType,itemId);
    return GetDisplayCount(item, qty, displayType,false);
	}
	
	
	/// <summary>
	/// アイテム表示を取得
	/// </summary>
	/// <param name="item">アイテム情報クラス</param>
	/// <param name="qty">アイテム数</param>
	/// <param name="displayType">アイテム名を含むか、</param>
	/// <returns></returns>
	public static string GetDisplayCount(IItem item, int qty, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		// Uses the record's own name; the name overload below lets callers substitute a different
		// label.
		return GetDisplayCount( item.itemName, item, qty , displayType,isBreak);
	}
	
	/// <summary>
	/// アイテム表示を取得　設定項目名入り
	/// </summary>
	/// <param name="itemName">設定項目名</param>
	/// <param name="item">アイテム情報クラス</param>
	/// <param name="qty">数量</param>
	/// <param name="displayType">表示タイプ</param>
	/// <returns></returns>
	public static string GetDisplayCount(string itemName, IItem item, int qty, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){

		// Capping applies only when qty is strictly above a positive limitDisplay; e.g. ROOM_ITEM
		// (limit 99999) with qty 100000 shows 99999 plus "+", while qty 99999 shows unchanged.
		string option = string.Empty;
		int itemCount = qty;
		if(item.limitDisplay>0 && qty > item.limitDisplay){
			itemCount = item.limitDisplay;
			option = "+";
		}


		// Fallback result, used only when displayType matches none of the cases below: the raw,
		// uncapped quantity, e.g. 100000 gives "100,000".
		string returnTxt = String.Format("{0:#,0}", qty);

		// The newline goes onto the name, so it splits the line only where {0} is followed by
		// text; for gold the name is last and the trailing newline is removed by Trim.
		if(isBreak){
			itemName += "\n";
		}

		switch( displayType ){
			case DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT:
				returnTxt = String.Format(item.itemDispFormatNameQtyUnit, itemName, itemCount, option, item.itemUnit );
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT:
				returnTxt = String.Format(item.itemDispFormatQtyUnit, itemName, itemCount, option, item.itemUnit );
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.QTY:
				returnTxt = String.Format(item.itemDispFormatQty, itemName, itemCount, option, item.itemUnit );
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.TIMES_QTY:
				returnTxt = String.Format(item.itemDispFormatTimesQty, itemName, itemCount, option, item.itemUnit );
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY:
				// Only three arguments are supplied here, so any NameQty format string must not
				// reference {3} or String.Format throws.
				returnTxt = String.Format(item.itemDispFormatNameQty, itemName, itemCount, option );
				break;
		}
		// Trim removes the spaces left around an empty name or unit.
		returnTxt = returnTxt.Trim();
		return returnTxt;
	}



	/// <summary>
	/// クリスタル専用の表示上限でアイテム表示を取得
	/// </summary>
	public static string GetCrystalDisplayCount(DEFINE_APP.ITEM_TYPE itemType, int qty, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		return GetCrystalDisplayCount( itemType, -1, qty , displayType, false);
	}
	/// <summary>
	/// クリスタル専用の表示上限でアイテム表示を取得
	/// </summary>
	public static string GetCrystalDisplayCount(DEFINE_APP.ITEM_TYPE itemType, int itemId, int qty , DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
    IItem itemInfo = GetIItem( itemType,itemId );
    return GetCrystalDisplayCount(itemInfo, qty, displayType,false);
	}


	/// <summary>
	/// クリスタル専用の表示上限でアイテム表示を取得
	/// </summary>
	public static string GetCrystalDisplayCount(IItem item, int qty, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		return GetCrystalDisplayCount(item.itemName, item, qty , displayType,isBreak);
	}
	
	/// <summary>
	/// アイテム表示を取得　設定項目名入り
	/// </summary>
	/// <param name="itemName">設定項目名</param>
	/// <param name="item">アイテム情報クラス</param>
	/// <param name="qty">数量</param>
	/// <param name="displayType">表示タイプ</param>
	/// <returns></returns>
	public static string GetCrystalDisplayCount(string itemName, IItem item, int qty, DEFINE_APP.ITEM_DISPLAY_TYPE displayType=DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT, bool isBreak=false){
		
		string option = string.Empty;
		int itemCount = qty;
		// The item's own limitDisplay only decides whether capping is allowed; the cap itself is
		// 9999, e.g. CRYSTAL with qty 12000 gives "クリスタル × 9,999+ 個", while CARD (limit -1) is
		// never capped.
		if(item.limitDisplay>0 && qty > crystalLimitDisplay ){
			itemCount = crystalLimitDisplay;
			option = "+";
		}
		

		string returnTxt = String.Format("{0:#,0}", qty);
		
		if(isBreak){
			itemName += "\n";
		}

		// NAME_QTY has no case here, so it returns the uncapped plain number from the fallback
		// above.
		switch( displayType ){
			case DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT:
				returnTxt = String.Format(item.itemDispFormatNameQtyUnit, itemName, itemCount, option, item.itemUnit);
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT:
				returnTxt = String.Format(item.itemDispFormatQtyUnit, itemName, itemCount, option, item.itemUnit);
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.QTY:
				returnTxt = String.Format(item.itemDispFormatQty, itemName, itemCount, option, item.itemUnit);
				break;
			case DEFINE_APP.ITEM_DISPLAY_TYPE.TIMES_QTY:
				returnTxt = String.Format(item.itemDispFormatTimesQty, itemName, itemCount, option, item.itemUnit);
				break;
		}
		
		returnTxt = returnTxt.Trim();
		return returnTxt;
	}
	

	/// <summary>
	/// ユーザのアイテムを取得
	/// </summary>
	/// <param name="itemType"></param>
	/// <param name="itemId"></param>
	/// <returns></returns>
	public static int GetUserItemCount(DEFINE_APP.ITEM_TYPE itemType, int itemId){
		// Currency types read counters from the user parameters and ignore itemId; ITEM reads the
		// user's item dictionary by ID; a missing dictionary, an unknown ID or any other type
		// returns 0.
		switch( itemType ){
			case DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN	: return Cache.user.param.freePaidCrystal;
			case DEFINE_APP.ITEM_TYPE.PAID_COIN			: return Cache.user.param.paidCrystal;
			case DEFINE_APP.ITEM_TYPE.CRYSTAL			: return Cache.user.param.crystal;
			case DEFINE_APP.ITEM_TYPE.GAME_COIN			: return Cache.user.param.money;
			case DEFINE_APP.ITEM_TYPE.ITEM				: {
				if( Cache.user.userItemDic != null && Cache.user.userItemDic.ContainsKey( itemId ) ){
					return Cache.user.userItemDic[ itemId ].itemQty;
				}
				break;
			}

		}
		return 0;
	}
}
