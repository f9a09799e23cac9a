using UnityEngine;

/// <summary>
/// A card showing one object's name; its Name label is empty when it has no data.
/// </summary>
public class BaseCard : MonoBehaviour
{
	public enum CardType
	{
		Character_Normal,
		Monster_Normal,
		Item_Normal,
		Character_Combine_SelectItem,
		Character_Combine_Seleted,
		Character_Inventory_SelectItem,
		Character_Enchant_Selected,
	}

	public BaseObject _data;

	public CardType _cardType;

	public void setCard(BaseObject data, CardType type)
	{
		_data = data;
		_cardType = type;
		transform.Find("Name").GetComponent<UILabel>().text = (data == null) ? string.Empty : getName();
	}

	public bool getState()
	{
		return _data != null;
	}

	protected virtual string getName()
	{
		return string.Empty;
	}
}
