/// <summary>
/// Shows a character card's name as the design row's _name string id in the current language; _data
/// that is not a Character makes it throw.
/// </summary>
public class CharacterCard : BaseCard
{
	protected override string getName()
	{
		return TableManager.String((_data as Character).getDesignData()._name);
	}
}
