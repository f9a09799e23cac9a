/// <summary>
/// A request whose _inputParam WebConnector sends as a JSON POST to SERVER_URL plus this class's
/// name.
/// </summary>
public class WWWCombineCharacter : BaseWWW
{
	public CombineCharacterParamInput _inputParam = new CombineCharacterParamInput();

	public override object GetInputParam()
	{
		return _inputParam;
	}
}
