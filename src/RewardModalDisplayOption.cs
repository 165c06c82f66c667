/*
 * Builds the option for a reward modal from either a reward record or ready-made present data, and
 * picks the prefab by item count.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// 報酬モーダル
/// </summary>
public class RewardModalDisplayOption : ModalDisplayOption
{
    public PresentData[] itemDataArr { get; private set; }
    public Action<ModalDisplayOption> callback { get; private set; }

    public RewardModalDisplayOption(AppData rewardData, Action<ModalDisplayOption> callback = null) : base(null)
    {
        List<PresentData> presentDataList = new List<PresentData>();
        // Each entry under "reward" becomes a PresentData; "title" and "message" must be strings,
        // as they are cast directly.
        foreach (AppData itemData in rewardData["reward"])
        {
            PresentData pData = new PresentData(itemData, true, true);
            presentDataList.Add(pData);
        }
        this.Init((string)rewardData["title"], (string)rewardData["message"], presentDataList.ToArray(), callback);
    }

    public RewardModalDisplayOption(string title, string message, PresentData[] itemDataArr, Action<ModalDisplayOption> callback = null) : base(null)
    {
        this.Init(title, message, itemDataArr, callback);
    }

    private void Init(string title, string message, PresentData[] itemDataArr, Action<ModalDisplayOption> callback = null)
    {
        option["title"] = title;
        option["message"] = message;
        this.itemDataArr = itemDataArr;
        this.callback = callback;
        // Overrides the null prefab path given to the base: two or more items use the all-received
        // prefab, while one or zero use the single prefab. itemDataArr must not be null, since its
        // Length is read.
        if (this.itemDataArr.Length > 1)
        {
            _prefabPath = "Prefabs/Modal/Common/RewardReceivedAllModal";
        }
        else
        {
            _prefabPath = "Prefabs/Modal/Common/RewardReceivedOneModal";
        }
    }
}
