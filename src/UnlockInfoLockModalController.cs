/*
 * Shows the conditions that must be met to unlock a feature. The display option carries either an
 * unlock id, looked up in Cache.mst.unlock, or an IMstUnlockInfo, and can ask for the modal to
 * draw above others. ViewActionInstantiate joins the condition texts with line breaks into
 * txtCondition, and only the IMstUnlockInfo path also sets the title.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UnlockInfoLockModalDisplayOption : ModalDisplayOption
{
    public int unlockID { get; private set; }
    public IMstUnlockInfo mstUnlockInfo { get; private set; }
    /// <summary>
    /// Only the third constructor can make this true; the others leave it false.
    /// </summary>
    public bool isForeground { get; private set; }
    
    public UnlockInfoLockModalDisplayOption(string prefabPath, int unlockID)
        : base(prefabPath)
    {
        this.unlockID = unlockID;
        this.isForeground = false;
    }
    public UnlockInfoLockModalDisplayOption(string prefabPath, IMstUnlockInfo mstUnlockInfo)
        : base(prefabPath)
    {
        this.mstUnlockInfo = mstUnlockInfo;
        this.isForeground = false;
    }
    public UnlockInfoLockModalDisplayOption(string prefabPath, IMstUnlockInfo mstUnlockInfo, bool isForeground)
        : base(prefabPath)
    {
        this.mstUnlockInfo = mstUnlockInfo;
        this.isForeground = isForeground;
    }
}

public class UnlockInfoLockModalController : ModalController 
{
    [SerializeField] private Text txtCondition;
    
    protected override void ViewActionInstantiate()
    {
        // 前面
        if (GetOption<UnlockInfoLockModalDisplayOption>().isForeground)
        {
            // A Canvas with overrideSorting at order 100 on the Modal layer draws this modal above
            // lower orders, and the GraphicRaycaster lets its own canvas take clicks.
            var canvas = gameObject.AddComponent<Canvas>();
            gameObject.AddComponent<GraphicRaycaster>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = DEFINE_APP.SORTING_LAYERS.Modal.ToString();
            canvas.sortingOrder = (100);
        }

        if (GetOption<UnlockInfoLockModalDisplayOption>().mstUnlockInfo != null)
        {
            // Core用
            var info = GetOption<UnlockInfoLockModalDisplayOption>().mstUnlockInfo;
            string ret = string.Empty;
            string separator = "\n";

            var conds = DEFINE_APP.UNLOCK.GetRelaseConditions(info.releaseCondition);
            // Null conditions return before any label is set and before base.ViewActionInstantiate
            // runs.
            if (conds == null) return;

            for (int i = 0; i < conds.Length; ++i)
            {
                ret += conds[i];
                // The separator goes between items only, so conditions A, B and C give A, newline,
                // B, newline, C with no break at the end.
                if (i != conds.Length - 1) ret += separator;
            }

            UtilComponent.SetLabel(this.txtCondition, ret);
            UtilComponent.SetLabel(this.txtTitle, DEFINE_APP.UNLOCK.RELEASE_CONDITION_TITLE[info.unlockType]);
            base.ViewActionInstantiate();
        }
        else
        {
            // 既存用
            int unlockID = GetOption<UnlockInfoLockModalDisplayOption>().unlockID;
            // Each condition id is looked up in Cache.mst.unlockCondition and its description
            // joined the same way; this path leaves the title as the prefab has it.
            MstUnlockData mstUnlockData = Cache.mst.unlock[unlockID];

            string ret = string.Empty;
            string separator = "\n";

            for (int i = 0; i < mstUnlockData.unlockConditionIds.Count; i++)
            {
                MstUnlockConditionData condition = Cache.mst.unlockCondition[mstUnlockData.unlockConditionIds[i]];
                ret += condition.description;
                if(i < mstUnlockData.unlockConditionIds.Count - 1)
                    ret += separator;
            }

            UtilComponent.SetLabel(this.txtCondition, ret);
            base.ViewActionInstantiate();
        }
    }
}
