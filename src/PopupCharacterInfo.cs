/// <summary>
/// Character information with the character's spine and the list of characters.
/// </summary>
public class PopupCharacterInfo : PopupBase
{
	public void ShowSpine(bool show)
	{
		// Needs a child named CharacterSpine; without it Find gives null and this line throws.
		transform.Find("CharacterSpine").gameObject.SetActive(show);
	}

	public void UpdateCharacterList()
	{
		UnityEngine.Transform positionList = transform.Find("PositionList");
		foreach (UnityEngine.Transform child in positionList)
		{
			// Unity's Destroy waits until the end of the frame, so the old lists still exist while
			// the new one is added beside them.
			Destroy(child.gameObject);
		}
		UnityEngine.GameObject objectList = NGUITools.AddChild(positionList.gameObject, ResManager.GetObject("Prefab/Object/", "Prefab_ObjectList"));
		objectList.name = "CharacterList";
		// A selection limit of 1 makes each click replace the chosen character rather than add to
		// it.
		objectList.AddComponent<CharacterList>().initEnchantItemList(BaseCard.CardType.Character_Normal, 5, 1, SelectCharacter);
	}

	public void SelectCharacter(UIButton btn, BaseObject data)
	{
	}
}
