using System.Collections.Generic;

// A skill in battle: the objects it targets.
public class BaseBattleSkill
{
	public List<BattleObject> _targetList = new List<BattleObject>();
}
