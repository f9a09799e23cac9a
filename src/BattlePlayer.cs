// One side of a battle.
public class BattlePlayer
{
	public Battle _battle;
}
