/// <summary>
/// Holds an object's _idx, by which lists and selections key objects, and its _designId, by which
/// design rows are looked up.
/// </summary>
public class BaseObject
{
	public long _idx;
	public int _designId;
}
