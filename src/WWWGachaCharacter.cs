/// <summary>
/// A request whose _inputParam WebConnector sends as a JSON POST to SERVER_URL plus this class's
/// name.
/// </summary>
public class WWWGachaCharacter : BaseWWW
{
	public GachaCharacterParamInput _inputParam = new GachaCharacterParamInput();

	public override object GetInputParam()
	{
		return _inputParam;
	}
}
