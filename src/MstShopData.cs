/*
 * Turns one shop master row into typed properties on construction, and gives fallbacks to its
 * optional columns. Required columns are cast directly, and the display period goes through base
 * helpers. Free quantity, name and description are built from other fields when their columns are
 * absent. SetData also sets the public isLock flag to false, so reloading a row unlocks it.
 */
using UnityEngine;
using System;

/// <summary>
/// DBマスター：shop
/// </summary>
public class MstShopData : MstBaseData
{
	public bool isLock;

	public MstShopData( AppData data ){ SetData( data ); }

	public int price { get; private set; }							//< 値段
	public int paidQuantity { get; private set; }					//< 有償個数
	public int freeQuantity { get; private set; }					//< 無償個数
	public int osType { get; private set; }							//< OS種別
	public string productId { get; private set; }					//< 製品ID
	public int priority { get; private set; }						//< 表示優先度
	public int limitedCount { get; private set; }					//< 購入制限回数
	public int isCampaign { get; private set; }						//< キャンペーン期間中フラグ
	public DateTime startDate { get; private set; }					//< 掲出開始日時
	public DateTime endDate { get; private set; }					//< 掲出終了日時
	public int isDeleted { get; private set; }						//< 削除フラグ
	public string createdAt { get; private set; }					//< レコード生成日時
	public string updatedAt { get; private set; }					//< 更新日時
	public string name { get; private set; }						//< 名称
	public string description { get; private set; }					//< 説明

	public override void SetData( AppData appData )
	{
		isLock			= false;
		this.price 		= (int)appData[ "price" ];
		// paidQuantity is read from the quantity column; no column named paid_quantity is read.
		this.paidQuantity= (int)appData[ "quantity" ];
		this.osType 	= (int)appData[ "os_type" ];
		this.productId 	= (string)appData[ "product_id" ];
		this.priority 	= (int)appData[ "priority" ];
		this.limitedCount= (int)appData[ "limited_count" ];
		this.isCampaign	= (int)appData[ "is_campaign" ];
		this.isDeleted	= (int)appData[ "is_deleted" ];
		this.createdAt	= (string)appData[ "created_at" ];
		this.updatedAt	= (string)appData[ "updated_at" ];

		// 日付はヌル文字あり期待
		this.startDate	= GetMinDate( appData, "start_date" );
		this.endDate	= GetMaxDate( appData, "end_date" );

		// A row without free_quantity counts as zero free items. This must happen before the name
		// and description fallbacks below, which use the value.
		freeQuantity	= ( appData.ContainsKey( "free_quantity" ) )
			? (int)appData[ "free_quantity" ]
			: 0;

		if( appData.ContainsKey( "name" ) )
		{
			name = (string)appData[ "name" ];
		} else {
			// With quantity 100, free_quantity 20 and no name column, name becomes クリスタル120個.
			int crystal = paidQuantity + freeQuantity;
			name = "クリスタル" + crystal + "個";
		}

		if( appData.ContainsKey( "description" ) )
		{
			description = (string)appData[ "description" ];
		} else {
			// With the same numbers, the fallback description is 有償100個 無償20個.
			description = "有償" + paidQuantity + "個 無償" + freeQuantity + "個";
		}
	}
}
