using UnityEngine;

/// <summary>
/// One instance per type, made on first use on an object that survives scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<T>();
			}
			return _instance;
		}
	}
}
