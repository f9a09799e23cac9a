// The other worlds' table: their ids.
public class DesignOtherWorld
{
	public enum WorldID
	{
		Orcel,
		Akeatalos,
		Grana,
		Liveruna,
		EledenMora,
		Mion,
	}
}
