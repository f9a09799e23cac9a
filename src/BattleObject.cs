// A unit in battle: its data, side, player and slot.
public class BattleObject
{
	public AliveObject _data;
	public bool _isPlayer1;
	public BattlePlayer _player;
	public int _slot;
	public bool _isDodge;
	public bool _isDodge_m;

	// A member-wise snapshot (null for null).
	public static BattleObject Copy(BattleObject source, int option)
	{
		return (BattleObject)source?.MemberwiseClone();
	}
}
