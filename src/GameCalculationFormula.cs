/// <summary>
/// Static score formulas grouped by mini-game: a shared card-parameter multiplier, timing-game time
/// and all-success bonuses, and order-memory combo, clear, time and tutorial scores. Methods
/// returning int truncate toward zero.
/// </summary>
public class GameCalculationFormula
{
	public static class Common
	{
		public static float GetScore(float cardParamValue, float baseScore)
		{
			return cardParamValue * baseScore;
		}
	}

	public static class TimingGame
	{
		public static float GetLeftTimeBonus(float leftTime, float mstBasePoint)
		{
			return leftTime * 500f * mstBasePoint;
		}

		public static int GetFinalScore(float score, float mstAllSuccessBonsu)
		{
			// The bonus is a percentage: 20 gives num 120, so a score of 1000 becomes 1200.
			float num = 100f + mstAllSuccessBonsu;
			return (int)(score * (num / 100f));
		}
	}

	public static class OrderMemory
	{
		public enum ORDERMEMORY_SCORE_CATEGORY
		{
			NORMAL = 1,
			BONUS
		}

		public static float GetComboBonusScore(float cardStatusScore, int comboCount, float cfComboAdd)
		{
			// The first combo adds nothing. For example, comboCount 3, score 100 and cfComboAdd
			// 0.1 give 20.
			return cardStatusScore * (float)(comboCount - 1) * cfComboAdd;
		}

		public static int GetBonusStageAllClearScore(float cardStatusScore, float cfBonusStageAddPoint)
		{
			return (int)(cardStatusScore * cfBonusStageAddPoint);
		}

		public static float GetLeftTimeBonus(float leftTime, float mstBasePoint)
		{
			return leftTime * mstBasePoint;
		}

		public static int GetTutorialScore(ORDERMEMORY_SCORE_CATEGORY category, int maxScore, int comboCount)
		{
			switch (category)
			{
			case ORDERMEMORY_SCORE_CATEGORY.NORMAL:
				// For example, maxScore 1000 and comboCount 2 give 40 + 40 = 80.
				return (int)((float)maxScore * 0.04f + (float)maxScore * 0.02f * (float)comboCount);
			case ORDERMEMORY_SCORE_CATEGORY.BONUS:
				return (int)((float)maxScore * 0.15f);
			default:
				// Any category other than NORMAL or BONUS scores 0.
				return 0;
			}
		}
	}
}
