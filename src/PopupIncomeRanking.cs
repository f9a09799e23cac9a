public class PopupIncomeRanking : PopupBase
{
	private static float _lastUpdateTime;

	/// <summary>
	/// Makes the next opening ask the server again.
	/// </summary>
	public static void ResetUpdate()
	{
		_lastUpdateTime = 0f;
	}
}
