/*
 * Holds the state of one reception tap game: score, turn counters, success flags per turn, card
 * data and balance values. The main constructor and RestoreGame both load the balance row for the
 * selected customer's difficulty from Cache.mst. GetPlayPatternList draws maxTurn patterns for the
 * game from that difficulty's pool.
 */
using System.Collections.Generic;
using static DEFINE_APP.RECEPTION;
using static DEFINE_APP.RECEPTION_GAME;
using UnityEngine;

public class ReceptionGameContext : GameCommonContext
{
	public int attributeBonus;

	public int score;

	public int beforeScore;

	public int missCount;

	public const int MAX_SCORE = 10000;

	public int countPerfect;

	public JUDGE judge;

	public int currentTurn;

	public int maxTurn = 6;

	public int staminaRate = 1;

	/// <summary>
	/// Sized to six, the same as the default maxTurn.
	/// </summary>
	public bool[] successArray = new bool[6];

	public float scaleRate;

	public float defaultspriteGoodRangeBoundsX;

	public List<UserCardData> cardDataList;

	public UserCardGameData targetCardGameData;

	public UserCardData targetCardData;

	public float targetRadiusScaleX;

	public float boundsXdiff;

	public bool isEnableSelectDouble;

	public bool isGiveUp;

	public float mstTurnTime
	{
		get;
		private set;
	}

	public float mstBasePoint
	{
		get;
		private set;
	}

	public int mstAllSuccessBonus
	{
		get;
		private set;
	}

	public float turnTime
	{
		get;
		private set;
	}

	public ReceptionGameContext(ReceptionContext rcontext, int difficultyId, ReceptionGameBasePanelController controller)
	{
		base.receptionContext = rcontext;
		// The difficulty id indexes the balance table directly. The pattern pool below uses the id
		// minus one.
		MstMiniGameBalanceTapGame mstMiniGameBalanceTapGame = Cache.mst.miniGameBalanceTapGame[(int)base.receptionContext.selectedCustomer.difficultyId];
		mstTurnTime = mstMiniGameBalanceTapGame.turnTime;
		mstBasePoint = mstMiniGameBalanceTapGame.basePoint;
		mstAllSuccessBonus = mstMiniGameBalanceTapGame.allSuccessBonus;
		// turnTime starts out equal to the balance value mstTurnTime.
		turnTime = mstMiniGameBalanceTapGame.turnTime;
		this.controller = controller;
	}

	public ReceptionGameContext(ReceptionGameBasePanelController controller)
	{
		this.controller = controller;
	}

	/// <summary>
	/// This constructor leaves receptionContext unset and all balance values at 0.
	/// </summary>
	public ReceptionGameContext()
	{
	}

	/// <summary>
	/// Only adds to score; beforeScore is left unchanged.
	/// </summary>
	public void UpdateScore(int value)
	{
		score += value;
	}

	public List<ReceptionGamePattern> GetPlayPatternList(ReceptionGamePattern[][] allPatternArrayList)
	{
		List<ReceptionGamePattern> list = new List<ReceptionGamePattern>();
		// Difficulty 1 selects pool row 0.
		ReceptionGamePattern[] pool = allPatternArrayList[(int)base.receptionContext.selectedCustomer.difficultyId - 1];
		List<int> drawn = new List<int>();
		for (int i = 0; i < maxTurn; i++)
		{
			int index = Random.Range(0, pool.Length);
			for (int j = 0; j < drawn.Count; j++)
			{
				if (index == drawn[j])
				{
					index = Random.Range(0, pool.Length);
					// On a collision with drawn[j], a new index is drawn. The j-- cancels the
					// loop's increment, so the same position is checked again against the new
					// index.
					j--;
				}
			}
			drawn.Add(index);
			list.Add(pool[index]);
		}
		return list;
	}

	/// <summary>
	/// Restores with the COMMON customer type and then reloads the balance values. It returns false
	/// only for an AppException; other exceptions propagate.
	/// </summary>
	public bool RestoreGame(AppData loadData)
	{
		try
		{
			RestoreReceptionContextData(loadData, DEFINE_APP.RECEPTION.CUSTOMER.COMMON);
			MstMiniGameBalanceTapGame mstMiniGameBalanceTapGame = Cache.mst.miniGameBalanceTapGame[(int)base.receptionContext.selectedCustomer.difficultyId];
			mstTurnTime = mstMiniGameBalanceTapGame.turnTime;
			mstBasePoint = mstMiniGameBalanceTapGame.basePoint;
			mstAllSuccessBonus = mstMiniGameBalanceTapGame.allSuccessBonus;
			turnTime = mstMiniGameBalanceTapGame.turnTime;
			return true;
		}
		catch (AppException ex)
		{
			AppDebug.LogError(ex, "Develop");
			return false;
		}
	}
}
