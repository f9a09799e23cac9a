/*
 * Builds one card per inventory character under the ScrollView's Grid and keeps the selected ones
 * keyed by object idx. initEnchantItemList must run first: it sets the limit and callback, fills
 * the grid and passes the grid, this list and the name SelectCard to
 * SceneDirector.BuildButtonMessage. SelectCard toggles a card: a selected one is released, a new
 * one replaces the selection when the limit is 1, is added while below the limit, and is ignored
 * once full. The callback runs only when the selection changed. Other callers read the selection,
 * or drive it by idx or from the first card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cards for the inventory's characters. A click selects up to the set count (a count of 1
/// replaces the selection) or releases a selected card, then calls back.
/// </summary>
public class CharacterList : MonoBehaviour
{
	public CharacterCardToolTip _toolTipScript;

	private int _selectCount;

	private Action<UIButton, BaseObject> _selectCallback;

	private List<CharacterCard> _cardList = new List<CharacterCard>();

	private Dictionary<long, BaseObject> _selectedList = new Dictionary<long, BaseObject>();

	public void init(BaseCard.CardType cardType, int lineCount, int selectCount, Action<UIButton, BaseObject> selectCallback, bool flag, int param1, int param2, int param3, int param4)
	{
		initEnchantItemList(cardType, lineCount, selectCount, selectCallback);
	}

	public void initEnchantItemList(BaseCard.CardType cardType, int lineCount, int selectCount, Action<UIButton, BaseObject> selectCallback)
	{
		_selectCount = selectCount;
		_selectCallback = selectCallback;
		// Needs a child named ScrollView with a child named Grid; if either is missing, Find gives
		// null and this line throws.
		UIGrid grid = getScrollView().transform.Find("Grid").GetComponent<UIGrid>();
		GameObject prefab = ResManager.GetObject("Prefab/Object/", "Prefab_CharacterCard");
		// Cards follow the inventory list's order, so _cardList[0], which FirstCardSelect uses, is
		// the first character in the inventory.
		foreach (Character character in Global.Instance.GetInventory()._characterList)
		{
			CharacterCard card = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<CharacterCard>();
			card.setCard(character, cardType);
			_cardList.Add(card);
		}
		// Runs once, after every card is added, so the grid lays out the full set.
		grid.Reposition();
		SceneDirector.BuildButtonMessage(grid.gameObject, this, "SelectCard");
	}

	private void SelectCard(UIButton btn)
	{
		BaseObject data = btn.GetComponent<CharacterCard>()._data;
		// Selection is keyed by _idx, so two objects with the same idx count as one selection.
		if (_selectedList.ContainsKey(data._idx))
		{
			_selectedList.Remove(data._idx);
		}
		else if (_selectCount == 1)
		{
			// Clearing first means that with a limit of 1, a click on another card moves the
			// selection instead of being refused.
			_selectedList.Clear();
			_selectedList.Add(data._idx, data);
		}
		else if (_selectedList.Count < _selectCount)
		{
			_selectedList.Add(data._idx, data);
		}
		else
		{
			// When the selection is full, a click on an unselected card changes nothing and gives
			// no callback.
			return;
		}
		// The callback gets the clicked data both when it was added and when it was removed; a
		// caller tells which by looking in GetSelectedDictionary.
		_selectCallback(btn, data);
	}

	public UIScrollView getScrollView()
	{
		return transform.Find("ScrollView").GetComponent<UIScrollView>();
	}

	public int GetViewListCount()
	{
		return _cardList.Count;
	}

	public Dictionary<long, BaseObject> GetSelectedDictionary()
	{
		// Returns the live dictionary, so a change made by the caller changes this list's
		// selection.
		return _selectedList;
	}

	public void releaseSeletedCard(long idx)
	{
		// Removes the entry without calling the callback; an idx that is not selected is ignored.
		_selectedList.Remove(idx);
	}

	public void SetSelectedCount(int count)
	{
		// Lowering the limit below the current count keeps the selections already made; only later
		// adds are refused.
		_selectCount = count;
	}

	public BaseObject GetSelectedDataFromIndex(int index)
	{
		// The index follows the dictionary's enumeration order, which .NET does not promise to be
		// the order of selection; a negative index passes the check and throws.
		List<BaseObject> selected = new List<BaseObject>(_selectedList.Values);
		return (index < selected.Count) ? selected[index] : null;
	}

	public void SelectListFromObjectIdx(long idx)
	{
		foreach (CharacterCard card in _cardList)
		{
			if (card._data._idx == idx)
			{
				// Goes through SelectCard, so the same toggle, limit and callback apply; an idx
				// with no card does nothing.
				SelectCard(card.GetComponent<UIButton>());
				return;
			}
		}
	}

	public void FirstCardSelect()
	{
		// With no cards, nothing is selected and no callback runs.
		if (_cardList.Count > 0)
		{
			SelectCard(_cardList[0].GetComponent<UIButton>());
		}
	}
}
