/// <summary>
/// Holds one character's idx, design id, grade, level and enchant level; the enchant level is a
/// byte, 0 to 255.
/// </summary>
public class CombineCharacterParamInputData
{
	public long _idx;
	public int _characterId;
	public int _grade;
	public int _level;
	public byte _enchantLevel;
}
