/// <summary>
/// キャラクターデータ
/// </summary>
public class UserCharaData
{
	/// <summary>
	/// Cached highest rank key in the trust-rank master for charaId. A value of 0 means it has not
	/// been found yet, so the trustMaxRank getter scans the master again on each read until it
	/// finds a nonzero key.
	/// </summary>
	int _trustMaxRank;

    public UserCharaData() { }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="appData">キャラクターパラメータ</param>
	public UserCharaData(AppData appData)
	{
        SetData(appData);
	}

    /// <summary>
    /// ユーザーキャラID
    /// </summary>
    public int charaUniqueId { get; private set; }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public string userId { get; private set; }

    /// <summary>
    /// キャラ固有ID
    /// </summary>
    public int charaId { get; private set; }

    /// <summary>
    /// コスチュームID
    /// </summary>
    public int costumeId { get; private set; }

    /// <summary>
    /// 親密状態exp
    /// </summary>
    public int trustExp { get; private set; }

    /// <summary>
    /// 親密状態ランク
    /// </summary>
    public int trustRank { get; private set; }

    /// <summary>
    /// 親密状態最大ランク
    /// </summary>
    public int trustMaxRank
    {
        get
        {
            // A nonzero cached value means the scan already ran, so it is returned without
            // touching the master.
            if(_trustMaxRank != 0)
			{
                return _trustMaxRank;
			}

            // When there is no trust-rank master for this character, the still-zero cache is
            // returned, so isTrustMaxRank is then true only when trustRank is also 0.
            if(!Cache.mst.charaTrustRank.ContainsKey(charaId))
			{
                return _trustMaxRank;
			}

            // Keeps the largest rank key. For example, keys 1, 2, 3 and 10 leave 10 cached.
            foreach(var data in Cache.mst.charaTrustRank[charaId])
            {
                if(data.Key > _trustMaxRank)
				{
                    _trustMaxRank = data.Key;
				}
            }

            return _trustMaxRank;
        }
    }

    /// <summary>
    /// 親密ランクが最大かどうか
    /// </summary>
    /// <returns>The trust max rank.</returns>
    public bool isTrustMaxRank()
	{
        return trustRank == trustMaxRank;
	}

    /// <summary>
    /// キャラマスターデータ
    /// </summary>
    public MstCharaData mstCharaData
    {
        get
        {
            if (!Cache.mst.chara.ContainsKey(charaId))
            {
                AppDebug.LogError("<color=red>[UserCharaData.mst] 存在しないキャラID: " + charaId + "</color>");
                return null;
            }
            return Cache.mst.chara[charaId];
        }
    }

    /// <summary>
    /// 現在の親密ランクマスター
    /// </summary>
    public MstCharaTrustRankData mstTrustRank
    {
        get { return GetMstTrustRank(trustRank); }
    }

    /// <summary>
    /// 次の親密ランクマスター
    /// </summary>
    public MstCharaTrustRankData mstTrustRankNext
    {
        get { return GetMstTrustRank(trustRank + 1); }
    }

    /// <summary>
    /// 次の親密ランクまでの残りexp
    /// </summary>
    public int remainingExp
    {
        get
        {
            int currentExp = trustExp;
            int nextExp = 0;

            // When there is no master row for trustRank + 1, nothing is left to earn and 0 is
            // returned. This covers being past the top rank and having no master for the
            // character, and GetMstTrustRank logs an error in both cases.
            if (mstTrustRankNext == null)
            {
                return 0;
            }

            // Reached only when a next-rank row exists. At the top rank both values stay 0.
            // Otherwise the result is the next rank's trustExp threshold minus the current exp: a
            // threshold of 500 and trustExp 320 give 180.
            if (trustRank == trustMaxRank)
            {
                currentExp = 0;
            }
            else
            {
                nextExp = mstTrustRankNext.trustExp;
            }
            return nextExp - currentExp;
        }
    }

    /// <summary>
    /// 親密ランクのゲージ情報取得
    /// </summary>
    /// <returns>The trust rank gauge info.</returns>
    /// <param name="upExp">Up exp.</param>
    public TrustRankGaugeInfo GetTrustRankGaugeInfo(int upExp)
    {
        // 最大ランクならば早くもどる
        if(trustRank.Equals(trustMaxRank))
        {
            // At the top rank the gauge is full (rate 1), nothing remains, and no gained exp is
            // reported.
            return new TrustRankGaugeInfo(trustRank, 0, 1f, 0);
        }

        // 次のゲージがどの程度になるか調べて、何ランク先に到達するか計算
        int upNum = 0;
        // Counts in upNum how many ranks trustExp + upExp passes. It stops at the top rank or at
        // the first rank whose threshold is not reached.
        while (true)
        {
            // ランクアップの確認
            if((trustRank + upNum).Equals(trustMaxRank))
            {
                break;
            }

            // ランク1のときは1から調べるので上昇量としては変更なし
            if((trustRank + upNum).Equals(1))
            {
                // 上昇したEXPがレベル2になるのに必要なEXP未満だったらランクアップしない
                if (trustExp + upExp < GetMstTrustRank(trustRank + 1).trustExp)
                {
                    break;
                }
                else
                {
                    // When the current rank is 1, the rank-2 threshold has been met, so the count
                    // moves one rank up without the general check below.
                    upNum++;
                    continue;
                }
            }

            // ランク1以外は0から調べたいので上昇量をプラス
            var mst = GetMstTrustRank((trustRank + upNum + 1));
            // GetMstTrustRank returns null for a missing rank, so every rank up to trustMaxRank
            // needs a master row for this comparison.
            if (trustExp + upExp < mst.trustExp)
            {
                break;
            }
            upNum++;
        }

        // このランクに到着し、余り経験値分を加味して返す
        int rank = trustRank + upNum;
        // Rank 1 counts exp from 0. Any other rank starts at its own threshold, which is read
        // straight from the cache without GetMstTrustRank's checks.
        int beforeRankExp = rank.Equals(1) ? 0 : Cache.mst.charaTrustRank[charaId][rank].trustExp;
        int restExp = trustExp + upExp - beforeRankExp;

        // このランクが最大ランクであれば、早めに返す
        if((trustRank + upNum).Equals(trustMaxRank))
        {
            // At the top rank the gauge is full, and exp beyond that rank's threshold is not
            // shown.
            return new TrustRankGaugeInfo(trustMaxRank, 0, 1f, upExp);
        }

        // Worked case: thresholds are rank 3 = 250 and rank 4 = 450, and the max rank is 4. With
        // trustRank 2, trustExp 120 and upExp 200 the total is 320, so the loop stops at rank 3.
        // Then restExp = 70 and nextMaxTrustExp = 200.
        int nextMaxTrustExp = Cache.mst.charaTrustRank[charaId][rank + 1].trustExp - beforeRankExp;
        float rate = restExp / (float)nextMaxTrustExp;
        // For the case above this returns rank 3, 130 exp left, rate 0.35 and the 200 gained.
        return new TrustRankGaugeInfo(rank, nextMaxTrustExp - restExp, rate, upExp);
    }

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="appData">API取得データ</param>
    public void SetData(AppData appData)
    {
        // Each value is cast to the property's type, so the data must already hold that type. Note
        // that user_id is read as a string.
        charaUniqueId = (int)appData["chara_unique_id"];
        userId = (string)appData["user_id"];
        charaId = (int)appData["chara_id"];
        costumeId = (int)appData["costume_id"];
        trustExp = (int)appData["trust_exp"];
        trustRank = (int)appData["trust_rank"];
    }

    /// <summary>
    /// 親密度ランクのマスター
    /// </summary>
    /// <returns>The mst user rank level.</returns>
    /// <param name="rank">親密度ランク</param>
    public MstCharaTrustRankData GetMstTrustRank(int rank)
    {
        // Both checks log an error and return null rather than throwing. mstTrustRankNext and
        // remainingExp depend on that null to detect the end of the rank table.
        if (!Cache.mst.charaTrustRank.ContainsKey(charaId))
        {
            AppDebug.LogError("<color=red>[UserCharaData.mstTrustRank] 存在しないキャラID: " + charaId + "</color>");
            return null;
        }
        if (!Cache.mst.charaTrustRank[charaId].ContainsKey(rank))
        {
            AppDebug.LogError("<color=red>[UserCharaData.mstTrustRank] 存在しない親密度ランク: " + rank + "</color>");
            return null;
        }
        return Cache.mst.charaTrustRank[charaId][rank];
    }
}
