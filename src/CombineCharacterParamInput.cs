using System.Collections.Generic;

/// <summary>
/// Holds the input that WWWCombineCharacter returns from GetInputParam, one entry for each
/// character.
/// </summary>
public class CombineCharacterParamInput
{
	public List<CombineCharacterParamInputData> _listData = new List<CombineCharacterParamInputData>();
}
