/// <summary>
/// Holds one gacha's buy count; Inventory stores these by gacha index.
/// </summary>
public class GetGatchaBuyCountData
{
	public int _buyCount;
}
