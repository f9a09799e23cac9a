/// <summary>
/// Shows a monster card's name as the design row's _name string id in the current language.
/// </summary>
public class MonsterCard : BaseCard
{
	protected override string getName()
	{
		return TableManager.String((_data as Monster).getDesignData()._name);
	}
}
