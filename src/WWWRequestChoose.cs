/// <summary>
/// Hands a storage entry from the mail to the chosen character.
/// </summary>
public class WWWRequestChoose : BaseWWW
{
	public RequestChooseParamInput _inputParam = new RequestChooseParamInput();

	public override object GetInputParam()
	{
		return _inputParam;
	}
}
