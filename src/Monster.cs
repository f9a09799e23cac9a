/// <summary>
/// Holds a monster whose design row is looked up in TableManager by _designId; the row is null when
/// the id has none.
/// </summary>
public class Monster : BaseObject
{
	public DesignMonster getDesignData()
	{
		return TableManager.Instance.GetDesignMonster(_designId);
	}
}
