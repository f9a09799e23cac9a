/*
 * A singleton holding the player's GameData, the Inventory, and key-value settings read from the
 * EnvironmentConfig text resource. Init must run before GetEnvironmentConfig returns anything,
 * since the dictionary starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's data as the server sends it, and the environment settings.
/// </summary>
public class Global : MonoSingleton<Global>
{
	public GameData _GameData = new GameData();

	private Inventory _inventory = new Inventory();

	private Dictionary<string, string> _environmentConfig = new Dictionary<string, string>();

	public Inventory GetInventory()
	{
		return _inventory;
	}

	public void Init()
	{
		_environmentConfig.Clear();
		TextAsset config = Resources.Load<TextAsset>("EnvironmentConfig");
		foreach (string line in config.text.Split('\n'))
		{
			// index > 0 skips lines with no '=' and lines starting with '='; only the first '='
			// splits, so "key = a=b" gives key "key" and value "a=b". Trim also removes a trailing
			// '\r', and a repeated key keeps its last value.
			int index = line.IndexOf('=');
			if (index > 0)
			{
				_environmentConfig[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
			}
		}
	}

	public string GetEnvironmentConfig(string key)
	{
		string value;
		if (_environmentConfig.TryGetValue(key, out value))
		{
			return value;
		}
		// An unknown key, or any key before Init, gives an empty string, not null.
		return string.Empty;
	}
}
