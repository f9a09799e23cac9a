// A union level's bonus for one function (Table/UnionLevel), in percent.
public class DesignUnionLevel
{
	public enum FunctionType
	{
		Free_Gacha_Time = 1,
	}

	public int _level;
	public FunctionType _functionType;
	public int _percent;
}
