/// <summary>
/// Shared enums; CreateFieldLayer values 0 to 3 index the field layer lists, and NONE marks deck
/// cards.
/// </summary>
public class GMSolitaireConstant  {
	public enum CardList
	{
		DECK,
		FIALD,
	}

	public enum GameDifficulty{
		NOVICE,
		MEDIUM,
		UPPER_GRADE,
	}

	public enum CreateFieldLayer{
		LAYER_1,
		LAYER_2,
		LAYER_3,
		LAYER_4,
		MAX,
		NONE,
	}

	public enum Game{
		MAIN,
		BONUS
	}

	public enum CreateLayerInGroup{
		GROP_1,
		GROP_2,
		GROP_3,
		MAX
	}

}
