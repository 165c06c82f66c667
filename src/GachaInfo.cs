/*
 * Groups gacha shop entries under one gacha id and answers questions about them. GachaInfo
 * collects GachaShopInfo entries and reports whether any entry can still be drawn or costs gold.
 * Each GachaShopInfo looks up its master row by id on every access. From that row it derives
 * availability, the consume category and the number of draws to run. Gold entries keep a settable
 * draw count held between 0 and 10.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaInfo
{
    public int gachaId { get; private set; }
    public MstGachaData  mstGachaData { get { return Cache.mst.gacha[gachaId]; } }
    public List<GachaShopInfo> gachaShopList { get; private set; }

    public GachaInfo(int gachaId)
    {
        this.gachaId = gachaId;

        gachaShopList = new List<GachaShopInfo>();
    }

    public void AddGachaShopInfo(GachaShopInfo gachaShopInfo)
    {
        gachaShopList.Add(gachaShopInfo);
    }

    /// <summary>
    /// ガチャ内のカードの ガチャ回数が0ではない
    /// </summary>
    public bool IsAvailable()
    {
        // True if at least one entry is available; an empty list gives false.
        bool result = false;

        for(int i = 0; i < gachaShopList.Count; ++i)
        {
            result |= gachaShopList[i].isAvailable;
        }

        return result;
    }

    public bool IsConsumeGold()
    {
        bool result = false;

        for (int i = 0; i < gachaShopList.Count; ++i)
        {
            result |= gachaShopList[i].mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD);
        }

        return result;
    }
}

public class GachaShopInfo
{
    public GachaShopInfo(int gachaShopId, int drawCount)
    {
        this.gachaShopId = gachaShopId;
        this.drawCount = drawCount;
    }

    public GachaShopInfo(GachaShopInfo original)
    {
        this.gachaShopId = original.gachaShopId;
        this.drawCount = original.drawCount;
        // Copies through the execCount property, so a non-gold source passes its dropCount into a
        // setter that discards it.
        this.execCount = original.execCount;
    }

    public int gachaShopId { get; private set; }
    public MstGachaShopData mstGachaShopData { get { return Cache.mst.gachaShop[gachaShopId]; } }
    public bool isLimitedCountGacha { get { return mstGachaShopData.drawLimitCount > 0; } }

    /// <summary>
    /// 限定ガチャを除いたガチャの場合、0になることはないです。
    /// </summary>
    public int drawCount { get; private set; }

    /// <summary>
    /// 限定ガチャを除いたガチャの場合、true固定になります。
    /// </summary>
    public bool isAvailable
    {
        get
        {
            if (!isLimitedCountGacha)
                return true;

            return isLimitedCountGacha && drawCount > 0;
        }
    }

    /// <summary>
    /// Starts at -1, which the getter clamps to 0 until a value is set.
    /// </summary>
    int _execCount = -1;
    public int execCount
    {
        get
        {
            //ゴールドガチャは10回まで
            if (!mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD))
                return mstGachaShopData.dropCount;

            return Mathf.Clamp(_execCount, 0, 10);
        }
        set
        {
            if (!mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD))
                return;

            _execCount = Mathf.Clamp(value, 0, 10);
        }
    }

    public bool IsPaidCrystalGachaShopInfo()
    {
        if (mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL))
            return true;


        return false;
    }

    public bool IsSingleCrystalGachaShopInfo()
    {
        bool isCrystal = mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.CRYSTAL);
        bool isSingleDrop = mstGachaShopData.dropCount.Equals(1);

        if (isCrystal && isSingleDrop)
            return true;

        return false;
    }

    public bool IsSuccessionGachaShopInfo()
    {
        bool isCrystal = mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.CRYSTAL);
        bool isMultipleDrop = mstGachaShopData.dropCount > 1;

        if (isCrystal && isMultipleDrop)
            return true;

        return false;
    }

    public int GetExecCountGold(int execCount = 0)
    {
        // Returns 0 unless the entry costs gold or is a tutorial draw; a nonzero master dropCount
        // then wins over the argument.
        if (!mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.GOLD) && !mstGachaShopData.consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.TUTORIAL))
        {
            return 0;
        }

        if (!mstGachaShopData.dropCount.Equals(0))
            return mstGachaShopData.dropCount;

        if (execCount > 0)
            return execCount;

        // This branch runs only when dropCount is 0, so it returns 0 when the cost is zero.
        if(mstGachaShopData.consumeCount.Equals(0))
            return mstGachaShopData.dropCount;

        int money = Cache.user.param.money;

        // Otherwise the count is how many draws the current money covers, by integer division,
        // e.g. 2500 money at 300 each gives 8; unlike execCount, this value is not capped at 10.
        int count = ((money / mstGachaShopData.consumeCount));

        return count;
    }
}
