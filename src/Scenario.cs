using UnityEngine;

public class Scenario : MonoBehaviour
{
	private static Scenario _instance;

	private void Awake()
	{
		_instance = this;
	}

	public static void RemoveScenario()
	{
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
		}
	}
}
