using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how many episode keys (DEFINE_APP.EPISODE.KEY_ITEM_CONSUME_ID) the user holds; keys open
/// the episodes of an event that has closed.
/// </summary>
public class EpisodeKeyDataView : MonoBehaviour
{
    [SerializeField] Text lblKeyCount;

    public int keyCount { get; private set; }

    public void Init()
    {
        ItemInfo item;
        keyCount = Cache.user.userItemDic.TryGetValue(DEFINE_APP.EPISODE.KEY_ITEM_CONSUME_ID, out item) && item != null ? item.itemQty : 0;
        UtilComponent.SetLabel(lblKeyCount, keyCount);
    }
}
