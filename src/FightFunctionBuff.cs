// Buff kinds and one active buff's record. 0 stays free: RemoveBuff reads it as 'every kind'.
public class FightFunctionBuff
{
	public enum eType
	{
		dodge = 1,
		dodge_m,
		protection,
		protection_count,
		OVERRAPED_1 = 1000,
	}

	public class Data
	{
		public eType _type;
		public bool _isRemainTime;
		public decimal _remainTime;
		public decimal _value1;
		public decimal _value2;
		public bool _isInterval;
		public decimal _interval;
		public decimal _refInterval;
		public BattleObject _owner;
		public int _fightFunctionId;
	}
}
