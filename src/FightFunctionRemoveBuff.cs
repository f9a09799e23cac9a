/*
 * Clears buffs from each target of a fight function: design values pick buff types, matching buff
 * entries are set to zero remaining time, and snapshots of the affected targets and the actor go
 * into the format record.
 */
using System.Collections.Generic;

public class FightFunctionRemoveBuff : BaseFightFunction
{
	public FightFunctionRemoveBuff()
	{
	}

	public override bool init(BaseBattleSkill baseSkill, BattleObject battleObj, DesignFightFunction designFightFunction)
	{
		return base.init (baseSkill, battleObj, designFightFunction);
	}

	public override bool action( decimal time )
	{
		base.action (time);

		// With no format record there is nowhere to report results, so the action fails before any
		// buff is touched.
		if( this._format == null )
			return false;

		for( int i = 0 ; i < this._targetList.Count; ++i )
		{
			BattleObject targetObject = this._targetList[i];
			List<FightFunctionBuff.Data> removeBuffList = new List<FightFunctionBuff.Data>();
			
			for( int j = 0 ; j < this._designFightFunction._valueList.Count; ++j )
			{
				FightFunctionBuff.eType type = (FightFunctionBuff.eType)(int)this._designFightFunction._valueList[j];
				
				foreach( KeyValuePair< FightFunctionBuff.eType, List<FightFunctionBuff.Data> > kv in targetObject._data._buffList )
				{
					// Type code 0 matches every type, so values {0} gather all buffs; a buff can
					// be gathered twice, such as with values {0, 3}, and is then simply zeroed
					// twice.
					if( (int)type == 0 || type == kv.Key )
						removeBuffList.AddRange( kv.Value );
				}
			}
			
			if( removeBuffList.Count > 0 )
			{
				foreach( FightFunctionBuff.Data data in removeBuffList )
				{
					// Buffs are expired in place rather than removed from the dictionary.
					data._isRemainTime = true;
					data._remainTime = 0.0m;
				}
				
				// Only targets that had a matching buff are recorded.
				this._format._objectList.Add( BattleObject.Copy(targetObject, 0) );
			}
		}
		
		// The actor snapshot is set even when no target changed.
		this._format._actionObject = BattleObject.Copy( this._battleObj, 0 );

		return true;
	}
}
