using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bar-プリセット-適用時の注意モーダル表示オプション <br/>
/// 編集発注モードで、所持していない商品があった場合のアラート表示を行う
/// </summary>
public class RoomPresetLoadedNoteModalDisplayOption : RoomModalDisplayOptionBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoomPresetLoadedNoteModalDisplayOption"/> class.
    /// </summary>
    /// <param name="invalidItemIds">Invalid item identifiers.</param>
    public RoomPresetLoadedNoteModalDisplayOption(RoomContext context, List<long> invalidItemIds) : base("Prefabs/Modal/Room/Preset/RoomPresetLoadedNoteModal", context)
    {
        this.invalidItemIds = invalidItemIds;
        // A null list becomes an empty list, so readers never need a null check.
        if (this.invalidItemIds == null) this.invalidItemIds = new List<long>();
    }

    /// <summary>
    /// 所持していないワインIDリスト
    /// </summary>
    /// <value>The invalid item identifiers.</value>
    public List<long> invalidItemIds { get; private set; }
}
