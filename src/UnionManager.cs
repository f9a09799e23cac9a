// Union-level bonuses applied to game values.
public class UnionManager
{
	// The value raised or lowered by the percent of the player's union level for that function.
	public static int CalcUnionValue(int value, DesignUnionLevel.FunctionType type, int param)
	{
		DesignUnionLevel row = TableManager.Instance.GetDesignUnionLevel(Global.Instance._GameData._unionLevel, type);
		return row == null ? value : value + value * row._percent / 100;
	}
}
