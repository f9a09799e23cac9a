using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the queued requests one at a time, on later frames, as JSON POSTs to SERVER_URL + the
/// request's name.
/// </summary>
public class WebConnector : MonoSingleton<WebConnector>
{
	private List<BaseWWW> _reqList = new List<BaseWWW>();

	private WWW _www;

	public T Add<T>() where T : BaseWWW, new()
	{
		return new T();
	}

	public void AddReq(BaseWWW req)
	{
		_reqList.Add(req);
	}

	private void Update()
	{
		if (_www != null)
		{
			if (!_www.isDone)
			{
				return;
			}
			if (_www.error != null)
			{
				Log.Normal("WebConnector error: " + _www.error);
			}
			_www = null;
		}
		if (_reqList.Count == 0)
		{
			return;
		}
		BaseWWW req = _reqList[0];
		_reqList.RemoveAt(0);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		string url = Global.Instance.GetEnvironmentConfig("SERVER_URL") + req.GetType().Name;
		_www = new WWW(url, Encoding.UTF8.GetBytes(JsonUtility.ToJson(req.GetInputParam())), headers);
	}
}
