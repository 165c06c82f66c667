/*
 * Holds one plate: its id, its name, the ids that unlock it and its text colors. The self-unlock
 * ids are parsed from a comma-separated string into a list with duplicates removed. The text and
 * outline colors come from HTML color strings via ColorUtility, with white used when parsing
 * fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class MstPlateData : MstBaseData
{
    public MstPlateData(AppData data)
    {
        SetData(data);
    }

	/// <summary>
	/// プレートIDを取得する
	/// </summary>
	/// <value>The plate identifier.</value>
    public int plateId { get; private set; }

	/// <summary>
	/// プレート名を取得する
	/// </summary>
	/// <value>The name of the plate.</value>
    public string plateName { get; private set; }

    /// <summary>
    /// プレートの解放条件が自身のIDで取得できるなら、そのIDリスト。
    /// </summary>
    /// <returns>The self unlock identifiers.</returns>
    public List<int> selfUnlockIds { get; private set; }

    /// <summary>
    /// テキストの色
    /// </summary>
    public Color textColor { get; private set; }

    /// <summary>
    /// テキストのアウトライン色
    /// </summary>
    public Color textOutlineColor { get; private set; }

    /// <summary>
    /// テキストのアウトラインを使用するかどうか
    /// </summary>
    public bool isUseTextOutline { get; private set; }

	/// <summary>
	/// マスターデータをセットする
	/// </summary>
	/// <param name="appData">App data.</param>
	public override void SetData(AppData appData)
    {
        this.plateId = (int)appData["plate_id"];
        this.plateName = (string)appData["plate_name"];
        this.SetSelfUnlockIds((string)appData["self_unlock_ids"]);

        var strTextColor = (string)appData["text_color"];
        Color tmpColor = Color.white;
        // An unparseable or empty text color falls back to white.
        if (!ColorUtility.TryParseHtmlString(strTextColor, out tmpColor)) { tmpColor = Color.white; }
        this.textColor = tmpColor;

        strTextColor = (string)appData["text_outline_color"];
        // The outline is enabled whenever the column is non-empty. Even an unparseable value
        // enables it and then draws in white.
        this.isUseTextOutline = !string.IsNullOrEmpty(strTextColor);
        if (!ColorUtility.TryParseHtmlString(strTextColor, out tmpColor)) { tmpColor = Color.white; }
        // Alpha is forced to 1, so "#FF000080" becomes an opaque red outline.
        tmpColor.a = 1f;
        this.textOutlineColor = tmpColor;
	}

    private void SetSelfUnlockIds(string ids)
    {
        // The list is created once and reused, so callers holding it see later changes.
        if (this.selfUnlockIds == null)
            this.selfUnlockIds = new List<int>();

        // An empty or null string returns before Clear, which leaves any earlier entries in place.
        if (string.IsNullOrEmpty(ids)) { return; }
        this.selfUnlockIds.Clear();

        // "3,5,3" gives [3, 5], keeping first-seen order. An empty entry such as in "3,,5" makes
        // int.Parse throw FormatException.
        var stA = ids.Split(',');
        for (var i = 0; i < stA.Length; i++)
        {
            var selfUnlockID = int.Parse(stA[i]);
            if (this.selfUnlockIds.Contains(selfUnlockID)) { continue; }

            this.selfUnlockIds.Add(selfUnlockID);
        }
    }
}
