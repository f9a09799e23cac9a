/// <summary>
/// Holds a storage idx and a character idx.
/// </summary>
public class RequestChooseParamInput
{
	public long _storageIdx;
	public long _characterIdx;
}
