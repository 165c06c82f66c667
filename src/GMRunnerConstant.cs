/// <summary>
/// Enumerations shared by the runner game. FIELD_OBJECT values are compared as ints with
/// GMIdentifier.ID to sort collisions. OBSTACLE and ITEM kinds come from the context's weighted
/// draws, with NONE as the unset value.
/// </summary>
public class GMRunnerConstant
{

    /// <summary>
    /// Field object.
    /// </summary>
    public enum FIELD_OBJECT : int
    {
        OBSTACLE,
        ITEM,
        CROSSING
    }

    public enum OBSTACLE
    {
        BARREL,
        HURDLE,
        NONE
    }

    public enum ITEM
    {
        COIN,
        SPEED_UP,
        INVINSIBLE,
        NONE
    }

    public enum DIFFICULTY
    {
        EASY,
        MEDIUM,
        HARD
    }

    public enum FIELD_FEVER
    {
        TREE,
        NONE
    }
}
