using UnityEngine;

public class Tutorial : MonoBehaviour
{
	private static Tutorial _instance;

	private void Awake()
	{
		_instance = this;
	}

	public static void RemoveTutorial()
	{
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
		}
	}
}
