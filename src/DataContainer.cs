using System.Collections.Generic;

/// <summary>
/// Memory cache by key for the whole run.
/// </summary>
public class DataContainer : MonoSingleton<DataContainer>
{
	private Dictionary<string, object> _dataList = new Dictionary<string, object>();

	public void AddData(string key, object data)
	{
		_dataList[key] = data;
	}

	public object GetData(string key)
	{
		object data;
		_dataList.TryGetValue(key, out data);
		return data;
	}
}
