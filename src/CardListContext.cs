/// <summary>
/// Holds a selected user card, plus a public flag marking a card change.
/// </summary>
public class CardListContext 
{
    public UserCardData userCardData { get; private set; }
    public bool isCardChange = false;

    public void SetUserCardData( UserCardData userCardData )
    {
        this.userCardData = userCardData;
    }
}
