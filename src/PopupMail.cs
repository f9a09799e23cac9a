public class PopupMail : PopupBase
{
	/// <summary>
	/// Sends the character chosen for a storage entry to the server.
	/// </summary>
	public void checkRequestChoose(Storage storage, long characterIdx, UIButton btn)
	{
		WWWRequestChoose request = WebConnector.Instance.Add<WWWRequestChoose>();
		request._inputParam._storageIdx = storage._idx;
		request._inputParam._characterIdx = characterIdx;
		request._reqButton = btn;
		request.Req();
	}
}
