public class GetGachaCharacterFreeTimeParamOutputData
{
	/// <summary>
	/// Milliseconds since 1970 on the server's UTC+9 clock.
	/// </summary>
	public long _buyTime;
}
