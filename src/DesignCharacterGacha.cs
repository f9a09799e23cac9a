// A character gacha offer (Table/CharacterGacha): price, free cooldown, limit, images and pools.
public class DesignCharacterGacha
{
	public int _index;
	public int _name;
	public int _longDescription;
	public int _price;
	public int _saleType;
	public int _freeSaleCoolTime;
	public int _limitCount;
	public string _buttonUrl;
	public string _bannerUrl;
	public int _gachaGroupId;
	public int _lastGachaGroupId;
}
