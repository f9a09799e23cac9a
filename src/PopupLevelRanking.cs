public class PopupLevelRanking : PopupBase
{
	// No ranking is kept in this part, so there is nothing to ask for again.
	public static void ResetUpdate()
	{
	}
}
