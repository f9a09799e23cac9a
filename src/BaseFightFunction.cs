using System.Collections.Generic;

// One effect of a skill, run on the skill's targets.
public class BaseFightFunction
{
	public FightFunctionFormat _format;
	protected List<BattleObject> _targetList;
	protected DesignFightFunction _designFightFunction;
	protected BattleObject _battleObj;

	public virtual bool init(BaseBattleSkill baseSkill, BattleObject battleObj, DesignFightFunction designFightFunction)
	{
		_battleObj = battleObj;
		_designFightFunction = designFightFunction;
		_targetList = baseSkill._targetList;
		return true;
	}

	// Starts a fresh record of what this action does.
	public virtual bool action(decimal time)
	{
		_format = new FightFunctionFormat();
		return true;
	}
}
