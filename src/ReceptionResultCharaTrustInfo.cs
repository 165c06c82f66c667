/*
 * Turns the server's character trust result into CharaTrustAnimationInfo objects keyed by
 * character id. Each entry's value is read as AppData and parsed by the CharaTrustAnimationInfo
 * constructor, which casts the id, costume, exp and rank fields to int and derives isRankUp.
 */
using System.Collections.Generic;

public class ReceptionResultCharaTrustInfo
{
    public ReceptionResultCharaTrustInfo(AppData chara_trust_result)
    {
        charaTrustDict = new Dictionary<int, CharaTrustAnimationInfo>();

        foreach (KeyValuePair<object, object> value in chara_trust_result)
        {
            var charaTrust = new CharaTrustAnimationInfo(value.Value as AppData);
            // Dictionary.Add throws if two entries share a charaId.
            charaTrustDict.Add(charaTrust.charaId, charaTrust);
        }
    }

    public Dictionary<int, CharaTrustAnimationInfo> charaTrustDict { get; private set; }
}

public class CharaTrustAnimationInfo
{
    public CharaTrustAnimationInfo(AppData chara_trust_data)
    {
		charaId = (int)chara_trust_data["chara_id"];
        costumeId = (int)chara_trust_data["costume_id"];
		beforeTrustExp = (int)chara_trust_data["before_trust_exp"];
        beforeTrustRank = (int)chara_trust_data["before_trust_rank"];
		afterTrustExp = (int)chara_trust_data["after_trust_exp"];
		afterTrustRank = (int)chara_trust_data["after_trust_rank"];
		
        //      取得済みのあるキャラを最高ランクから取得ランクへ行くと
        //      演出が再生されないため、仮対処としてサーバー側でフラグを送るようにして対処した
		isRankUp = beforeTrustRank < afterTrustRank;
		// The server flag, when present, replaces the rank comparison: ranks 5 and 5 with
		// rankup_flg 1 still count as a rank-up, and any other flag value makes it false.
		if (chara_trust_data.ContainsKey("rankup_flg"))
		{
			isRankUp = (int)chara_trust_data["rankup_flg"] == 1;
		}
	}
    
    public int charaId { get; private set; } // キャラID
	public int costumeId { get; private set; }

	public int beforeTrustExp { get; private set; } // 接客前の親密度
	public int beforeTrustRank { get; private set; } // 接客前の親密度ランク
	public int afterTrustExp { get; private set; } // 接客後の親密度
	public int afterTrustRank { get; private set; } // 接客後の親密度ランク
	public bool isRankUp { get; private set; } // 親密度ランクが上がれば立つフラグ
}
