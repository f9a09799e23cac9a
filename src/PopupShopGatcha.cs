/// <summary>
/// The character gacha shop; the selected offer shows in its Offer object.
/// </summary>
public class PopupShopGatcha : PopupBase
{
	public void SelectButton(DesignCharacterGacha data)
	{
		transform.Find("Offer").GetComponent<CompCharacterGacha>().InitData(data);
	}
}
