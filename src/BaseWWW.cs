/// <summary>
/// A request to the game server; Req() queues it and WebConnector posts it as JSON.
/// </summary>
public abstract class BaseWWW
{
	public UIButton _reqButton;

	public void Req()
	{
		WebConnector.Instance.AddReq(this);
	}

	public abstract object GetInputParam();
}
