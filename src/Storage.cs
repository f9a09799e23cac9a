/// <summary>
/// One entry of the mail storage.
/// </summary>
public class Storage
{
	public long _idx;
}
