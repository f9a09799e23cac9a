/// <summary>
/// Holds shared enums; PopupAnimation has None, Open and Close.
/// </summary>
public class Define
{
	public enum PopupAnimation
	{
		None,
		Open,
		Close,
	}
}
