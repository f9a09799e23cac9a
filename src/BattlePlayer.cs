// One side of a battle, as Battle.Initialize was given it.
public class BattlePlayer
{
	public Battle _battle;
	public int _userId;
	public string _name;
	public int _honorPoint;
	public int _maxHonorPoint;
	public int _industryPoint;
	public int _maxIndustryPoint;
	public bool _isPlayer1;
}
