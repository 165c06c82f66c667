/*
 * Wraps one customer for reception. The constructor stores the type and looks up either the
 * special or the normal parameter row by customer_param_id. It then looks up the customer row by
 * the resulting customerId and reads the optional time limit, battle count and HP fields. Most
 * getters return the special row's value when that row is set and the normal row's otherwise.
 * Since the constructor fills exactly one of the two rows, the other stays null.
 */
using System;

/// <summary>
/// 接客する顧客の情報。battle/list/index の customer_list の一件、ユーザーの特別客（special）、
/// 中断データの selected_customer_param から作られる（キーは GameCommonContext.CreateSaveData と同じ）。
/// 通常客は m_battle_customer_param、特別客は m_battle_customer_param_special を customer_param_id で引く。
/// </summary>
public class ReceptionCustomerData
{
	public DEFINE_APP.RECEPTION.CUSTOMER customerType { get; private set; }

	public MstBattleCustomerData mstCustomer { get; private set; }

	public MstBattleCustomerParamData mstCustomerParam { get; private set; }

	public MstBattleCustomerParamSpecialData mstCustomerParamSpecial { get; private set; }

	// 退店日時（time_limit）
	public DateTime leaveTime { get; private set; }

	// 接客回数（battle_count）
	public int receptionCount { get; private set; }

	public int customerCurrentHp { get; private set; }

	public int customerMaxHp { get; private set; }

	public int minigameId { get; private set; }

	public int customerId
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.customerId : mstCustomerParam.customerId; }
	}

	public DEFINE_APP.COMMON.ATTRIBUTE attributeId
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.attributeId : mstCustomerParam.attributeId; }
	}

	// 特別客の表には難易度が無いので、レベルを EASY〜HARD（難易度タイトルの数）に収めて使う。
	public DEFINE_APP.RECEPTION.DIFFICULTY difficultyId
	{
		get
		{
			if (mstCustomerParamSpecial == null) return mstCustomerParam.difficultyId;
			// A special customer's level is clamped into the enum's EASY..HARD range: a level
			// above HARD's value becomes HARD, one below EASY's becomes EASY, and a level in
			// between is cast to the enum as it is.
			return (DEFINE_APP.RECEPTION.DIFFICULTY)Math.Max((int)DEFINE_APP.RECEPTION.DIFFICULTY.EASY, Math.Min((int)DEFINE_APP.RECEPTION.DIFFICULTY.HARD, customerLevel));
		}
	}

	// ミニゲームのマスター行を選ぶレベル。通常客は難易度IDと同じ。
	public int customerLevel
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.customerLevel : (int)mstCustomerParam.difficultyId; }
	}

	public int needStamina
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.needStamina : mstCustomerParam.needStamina; }
	}

	public int recommendValue
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.recommendValue : mstCustomerParam.recommendValue; }
	}

	// 初回の接客はスタミナ不足でも始められる。
	public bool isFirstPlay
	{
		get { return receptionCount == 0; }
	}

	public string commentTop
	{
		get { return mstCustomerParamSpecial != null ? mstCustomerParamSpecial.commentTop : string.Empty; }
	}

	// 評価の閾値は通常客の表だけが持つ（特別客は 0）。
	public int scoreGradeSS { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeSS : 0; } }
	public int scoreGradeS { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeS : 0; } }
	public int scoreGradeA { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeA : 0; } }
	public int scoreGradeB { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeB : 0; } }
	public int scoreGradeC { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeC : 0; } }
	public int scoreGradeD { get { return mstCustomerParam != null ? mstCustomerParam.scoreGradeD : 0; } }

	public ReceptionCustomerData(AppData data, DEFINE_APP.RECEPTION.CUSTOMER customerType)
	{
		this.customerType = customerType;
		int customerParamId = (int)data["customer_param_id"];
		// Only SPECIAL reads the special table; every other customer type falls through to the
		// normal table.
		if (customerType == DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL)
		{
			mstCustomerParamSpecial = Cache.mst.battleCustomerParamSpecial[customerParamId];
			minigameId = mstCustomerParamSpecial.minigameId;
		}
		else
		{
			mstCustomerParam = Cache.mst.battleCustomerParam[customerParamId];
			minigameId = mstCustomerParam.minigameId;
		}
		// Must come after the branch above, because customerId reads from whichever parameter row
		// was just set.
		mstCustomer = Cache.mst.battleCustomer[customerId];
		// Without time_limit the leave time is DateTime.MaxValue, which never lies in the past, so
		// a leave-time check never fires for such a customer.
		leaveTime = data.ContainsKey("time_limit") ? (DateTime)data["time_limit"] : DateTime.MaxValue;
		receptionCount = data.ContainsKey("battle_count") ? (int)data["battle_count"] : 0;
		// A missing max_hp falls back to the special row's customerHp, and to 0 for a normal
		// customer. The list view draws a max of 0 as an empty gauge.
		customerMaxHp = data.ContainsKey("max_hp") ? (int)data["max_hp"] : (mstCustomerParamSpecial != null ? mstCustomerParamSpecial.customerHp : 0);
		// current_hp has no master fallback and defaults to 0 when absent.
		customerCurrentHp = data.ContainsKey("current_hp") ? (int)data["current_hp"] : 0;
	}

	public void SetMiniGameId(int minigameId)
	{
		// Replaces only the minigame taken from the parameter row; no other value is recomputed.
		this.minigameId = minigameId;
	}
}
