using UnityEngine;

public static class ResManager
{
	public static GameObject GetObject(string folder, string name)
	{
		return Resources.Load<GameObject>(folder + name);
	}

	/// <summary>
	/// A texture downloaded earlier in this run, or null.
	/// </summary>
	public static Texture2D GetDownloadTexture(string url)
	{
		return DataContainer.Instance.GetData(url) as Texture2D;
	}
}
