/*
 * Holds one gacha shop entry: which gacha it draws, which currency it spends and how much, how
 * many items one draw drops, an optional draw limit and sales texts. consumeCount reads as 0 while
 * the tutorial is active. IsItemEnough compares that cost with the user's cached balance for the
 * matching currency.
 */
using System;

public class MstGachaShopData : MstBaseData
{
    public MstGachaShopData(AppData data)
    {
        SetData(data);
    }

    //ショップID
    public int gachaShopId { get; private set; }

    //ガチャID
    public int gachaId { get; private set; }

    //消費アイテムの種類
    public DEFINE_APP.GACHA.GACHA_CONSUME_TYPE consumeType { get; private set; }

    //消費アイテム個数
    private int _consumeCount = 0;
    /// <summary>
    /// The tutorial flag is checked on every read, so the same instance reports a cost of 0 during
    /// the tutorial and the real cost after it.
    /// </summary>
    public int consumeCount
    {
        get
        {
            if (AppMgrs.tutorial.isTutorial) return 0;
            return _consumeCount;
        }
    }

    //ドロップ数
    public int dropCount { get; private set; }

    //引ける回数制限
    public int drawLimitCount { get; private set; }

    //限定ガチャフラグ
    public bool isLimitedDrawGacha
    {
        get
        {
            // A null limited_count is stored as 0, so 0 or a negative value means unlimited draws.
            return drawLimitCount > 0;
        }
    }

    //セールス文句
    public string salesText { get; private set; }

    //吹き出しテキスト
    public string salesBalloonText { get; private set; }

    //同時開催フラグ
    public bool isExclusive { get; private set; }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="mst">Mst.</param>
    public override void SetData(AppData mst)
    {
        gachaShopId = (int)mst["gacha_shop_id"];
        gachaId = (int)mst["gacha_id"];
        consumeType = (DEFINE_APP.GACHA.GACHA_CONSUME_TYPE)(int)mst["consume_item_type"];
        _consumeCount = (int)mst["consume_item_num"];
        dropCount = (int)mst["exec_count"];
        drawLimitCount = mst["limited_count"].isNull ? 0 : (int)mst["limited_count"];
        salesText = (string)mst["sales_text"];
        salesBalloonText = (string)mst["sales_balloon_text"];
        // Only exactly 1 counts as exclusive.
        isExclusive = ((int)mst["is_exclusive"]).Equals(1);
    }

    /// <summary>
    /// For example, CRYSTAL at cost 300 with 250 crystal returns false. During the tutorial the
    /// cost is 0, so any non-negative balance passes. A consume type not listed returns false.
    /// </summary>
    public bool IsItemEnough()
    {
        switch (consumeType)
        {
            case DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL:
                return Cache.user.param.paidCrystal >= consumeCount;
            case DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.CRYSTAL:
                return Cache.user.param.crystal >= consumeCount;
            case DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD:
                return Cache.user.param.money >= consumeCount;
        }

        return false;
    }
}
