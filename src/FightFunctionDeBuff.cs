// Debuff kinds and one active debuff's record. 0 stays free: RemoveDeBuff reads it as 'every kind'.
public class FightFunctionDeBuff
{
	public enum eType
	{
		bleed = 1,
		poison,
		frame,
		darkness,
		OVERRAPED_1 = 1000,
	}

	public class Data
	{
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
