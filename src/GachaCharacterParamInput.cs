/// <summary>
/// Holds the input that WWWGachaCharacter returns from GetInputParam: a gacha id and a free flag.
/// </summary>
public class GachaCharacterParamInput
{
	public int _gachaId;
	public bool _isFree;
}
