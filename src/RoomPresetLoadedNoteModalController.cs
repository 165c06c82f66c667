/*
 * Lists the room items that a preset load could not place: for each listed item ID that exists in
 * the room item master, a note unit is loaded under contents and filled from that master entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomPresetLoadedNoteModalController : ModalController
{
	/// <summary>ディスプレイオプション</summary>
	private RoomPresetLoadedNoteModalDisplayOption displayOption;

	/// <summary>アイテム一覧</summary>
	[SerializeField]
	private Transform contents;

	//----------------------------------------------------------

	/// <summary>コールバック、実体化</summary>
	protected override void ViewActionInstantiate()
	{
		// オプションの保存
		this.displayOption = this.GetOption<RoomPresetLoadedNoteModalDisplayOption>();

		{
			// 設置不可能アイテム情報の構築
			List<long> invalidItemIds = this.displayOption.invalidItemIds;

			for(int i = 0; i < invalidItemIds.Count; ++i)
			{
				// Nothing is shown for an ID absent from the master table, and an empty ID list
				// leaves contents with no rows.
				long roomItemId = invalidItemIds[i];

				// 念のため配置可能アイテムリストに含まれるか検索しておく
				if(Cache.mst.room.item.ContainsKey(roomItemId))
				{
					// 存在するアイテムがあったので、アイテム表示を生成
					var recv = PrefabBehaviour.Load<RoomPresetLoadedNoteUnit>("Prefabs/Parts/Room/Preset/RoomPresetLoadedNoteUnit", this.contents);
					recv.Prepate(Cache.mst.room.item[roomItemId]);
				}
			}
		}

		base.ViewActionInstantiate();
	}

}
