// One weighted character of a gacha pool (Table/CharacterGachaGroup).
public class DesignCharacterGachaGroup
{
	public int _groupId;
	public int _characterId;
	public int _characterSeed;
}
