/// <summary>
/// Holds the player's currencies and counters, and checks new characters against a character cap.
/// </summary>
public class GameData
{
	public long _gold;
	public long _cash;
	public long _eventCash;
	public bool _isGotoGatcha;
	public int _unionLevel;
	public int _maxCharacterCount = 50;

	public bool isCharacterFull(int addCount)
	{
		// Reaching the cap counts as full: with the default of 50, 48 owned plus 2 gives 50 >= 50,
		// which is true.
		return Global.Instance.GetInventory()._characterList.Count + addCount >= _maxCharacterCount;
	}
}
