/// <summary>
/// Names a card type for items; it adds no member to BaseCard.
/// </summary>
public class ItemCard : BaseCard
{
}
