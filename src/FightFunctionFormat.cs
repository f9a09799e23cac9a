using System.Collections.Generic;

// What one fight function action did: the objects it changed and the acting object.
public class FightFunctionFormat
{
	public List<BattleObject> _objectList = new List<BattleObject>();
	public BattleObject _actionObject;
}
