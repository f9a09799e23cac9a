/// <summary>
/// Sends a normal-level message to Unity's Debug.Log.
/// </summary>
public static class Log
{
	public static void Normal(string message)
	{
		UnityEngine.Debug.Log(message);
	}
}
