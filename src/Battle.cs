// A battle between two players; each mode sets its type and its rewards.
public abstract class Battle
{
	public enum BattleType
	{
		Battle_PVP_FriendShip,
		Battle_PVP_TEST,
	}

	protected BattleType _battleType;
	public decimal _time;
	public int _startFightRandomSeed;
	public BattlePlayer _player1;
	public BattlePlayer _player2;

	public BattleType getBattleType()
	{
		return _battleType;
	}

	// A roll 0-99 that depends only on its inputs, so both sides roll the same.
	public static int getBattleRand(bool isPlayer1, decimal time, int slot, int seed)
	{
		int hash = unchecked(((seed * 31 + (isPlayer1 ? 1 : 2)) * 31 + slot) * 31 + time.GetHashCode());
		return new System.Random(hash).Next(100);
	}

	public virtual bool Initialize(int player1, string player1Name, int player1HonorPoint, int player1MaxHonorPoint, int player1IndustryPoint, int player1MaxIndustryPoint, int player2 = 0, string player2Name = "", int player2HonorPoint = 0, int player2MaxHonorPoint = 0, int player2IndustryPoint = 0, int player2MaxIndustryPoint = 0, long param1 = 0, long param2 = 0, long param3 = 0, long param4 = 0)
	{
		_player1 = new BattlePlayer { _battle = this };
		_player2 = new BattlePlayer { _battle = this };
		return true;
	}

	public abstract void CalcBattleReward();
}
