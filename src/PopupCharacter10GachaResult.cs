/// <summary>
/// Result of ten draws; each shown result opens the next scroll.
/// </summary>
public class PopupCharacter10GachaResult : PopupBase
{
	public int _openCount;

	public void LoopOpenGachaScroll()
	{
		++_openCount;
	}
}
