/// <summary>
/// Holds an asset bundle's name together with its Unity Hash128.
/// </summary>
public class AssetBundleData
{
	public string	_assetbundleName;
	public UnityEngine.Hash128	_hash;

	public AssetBundleData()
	{
	}
}
