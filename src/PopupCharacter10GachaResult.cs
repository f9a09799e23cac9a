/// <summary>
/// Result of ten draws; counts the results that have been shown and closed.
/// </summary>
public class PopupCharacter10GachaResult : PopupBase
{
	public int _openCount;

	public void LoopOpenGachaScroll()
	{
		++_openCount;
	}
}
