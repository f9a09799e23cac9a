/*
 * Lets the player pick up to eight characters from a scrolling list as combine materials and sends
 * them to the server as one combine request. The CharacterList's selected dictionary holds the
 * picks, and UpdateSelectCharacter copies them into eight material cards laid out in two rows of
 * four. The first material's job grade chooses a combine rule, and that rule's _needSlot sets how
 * many slots stay visible and how many picks the list accepts. Pressing Combine runs the checks in
 * order: the exact slot count, a warning when any material still has items in a slot, a refusal
 * when any material is busy, and a delete confirmation. Only after all of them does OnSellConfirm
 * send the request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupCharacterCombine : PopupBase
{
	/// <summary>
	/// Owns the selection state, and every material card is refreshed from it by selection index.
	/// </summary>
	private CharacterList _listScript;

    /// <summary>
    /// Added to this popup and shared with the list; its panel depth is raised together with the
    /// list's scroll view.
    /// </summary>
    private CharacterCardToolTip _characterToolTip;

    /// <summary>
    /// Total material slots across both rows; it must stay even because each row takes half.
    /// </summary>
    private const int _materialMaxCount = 8;

    /// <summary>
    /// Filled once in InitPopup, row one then row two, so indices 0 to 3 are the first row and 4 to
    /// 7 the cloned row.
    /// </summary>
    private List<CharacterCard> _listMaterialCard = new List<CharacterCard>();


    /// <summary>
    /// Builds the layout before the list so that the first selection callback finds all eight
    /// material cards in place.
    /// </summary>
    public void InitPopup()
	{
        _characterToolTip = gameObject.AddComponent<CharacterCardToolTip>();

        GameObject objectList = NGUITools.AddChild(transform.Find("PositionList").gameObject, ResManager.GetObject("Prefab/Object/", "Prefab_ObjectList"));
		objectList.name = "CharacterList";

        GameObject listMaterial = transform.Find("Material").Find("MaterialSet").Find("GridCol").gameObject;
        GameObject material_1 = listMaterial.transform.Find("GridRow").gameObject;
        GameObject material_2 = null;

        GameObject objectCard = ResManager.GetObject("Prefab/Object/", "Prefab_CharacterCard");

        // Half of the slots go in the first row; the cloned second row holds the other half.
        for (int i = 0; i < _materialMaxCount / 2; ++i)
        {
            NGUITools.AddChild(material_1, objectCard);
        }

        // The first row already holds its four cards, so cloning it copies them and yields the
        // second row of four.
        material_2 = NGUITools.AddChild(listMaterial, material_1);
        material_2.transform.localScale = material_1.transform.localScale;

        UIGrid grid_1 = material_1.GetComponent<UIGrid>();
        UIGrid grid_2 = material_2.GetComponent<UIGrid>();
        // Each row is repositioned before the outer grid so the outer grid stacks rows that are
        // already laid out.
        grid_1.Reposition();
        grid_2.Reposition();

        UIGrid gridAll = listMaterial.GetComponent<UIGrid>();
        gridAll.Reposition();

        // Routes taps on the material cards to Message, where a filled slot releases that
        // character from the list.
        SceneDirector.BuildButtonMessage(gridAll.gameObject, this, "Message");

        // The row order here fixes the slot indices that UpdateSelectCharacter and the _needSlot
        // visibility loop depend on.
        setMaterialCard(grid_1);
        setMaterialCard(grid_2);

        _listScript = objectList.AddComponent<CharacterList>();
        _listScript._toolTipScript = _characterToolTip;
        // Passes the slot total as the selection cap and SelectCharacter as the callback for each
        // pick.
        _listScript.init(BaseCard.CardType.Character_Combine_SelectItem, 5, _materialMaxCount, SelectCharacter, true, 0, 0, 0, 0);

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        // Adds the list's own panel depth on top of this popup's depth so the list draws above the
        // popup's panel.
        _listScript.getScrollView().panel.depth = panel.depth + _listScript.getScrollView().panel.depth;

        // Raises the tooltip by the same depth so it stays above the raised list.
        _characterToolTip._panelDepth += _listScript.getScrollView().panel.depth;

        // With no material set yet, the job grade is 0 and the percent label starts empty.
        UpdateMaterialInfo();
    }

    /// <summary>
    /// Appends each child card in transform order; a child without a CharacterCard adds a null
    /// entry.
    /// </summary>
    public void setMaterialCard(UIGrid grid)
    {
        foreach (Transform tf in grid.transform)
        {
            CharacterCard card = tf.GetComponent<CharacterCard>();
            _listMaterialCard.Add(card);
        }
    }

    /// <summary>
    /// Runs after each list pick and undoes the pick when it breaks a combine rule. materialCount
    /// is read from the cards before they are refreshed below, while selectedCount comes from the
    /// list.
    /// </summary>
    public void SelectCharacter(UIButton btn, BaseObject data)
    {
        Character character = data as Character;
        DesignCharacterJob designData = character.getDesignCharacterJob();

        bool isResulrMsg = false;

        int materialJobGrade = getMaterialJobGrade();
        // Refuses a character whose job grade differs from the grade fixed by the first material
        // already in a slot.
        if(isResulrMsg == false && 0 < materialJobGrade && materialJobGrade != designData._jobGrade)
        {
            InstanceMsg.Instance.AddMsg(53598, InstanceMsg.Position.Top, 1f);
            isResulrMsg = true;
        }

        int materialCount = getMaterialCount();
        int selectedCount = _listScript.GetSelectedDictionary().Count;

        DesignCharacterCombine material_ = getMaterial_DesignCharacterCombine();

        // Refuses when the slots already hold at least as many materials as the list has selected
        // and the rule is missing or already full. For example, with _needSlot 5 and five
        // materials, a sixth pick is released.
        if (isResulrMsg == false && 0 < materialJobGrade && materialCount <= selectedCount)
        {
            if(material_ == null || material_._needSlot <= materialCount)
            {
                isResulrMsg = true;
            }
        }

        if (isResulrMsg)
        {
            // Releasing the pick keeps the list and the slots in agreement, and skips the refresh
            // below.
            _listScript.releaseSeletedCard(character._idx);
            return;
        }



        // The first material fixes the job grade; only the needed number of slots stays visible,
        // e.g. _needSlot 5 shows cards 0 to 4 and hides 5 to 7. A job grade with no combine rule
        // keeps every slot, and the check above refuses a second pick.
        if (materialJobGrade == 0 && TableManager.Instance.GetCharacterCombine(designData._jobGrade) != null)
        {
            material_ = TableManager.Instance.GetCharacterCombine(designData._jobGrade);
            _listScript.SetSelectedCount(material_._needSlot);

            for (int i = 0; i < _materialMaxCount; ++i)
            {
                _listMaterialCard[i].gameObject.SetActive(material_._needSlot > i);
            }
        }

        // The last material has just been deselected, so all eight slots are shown again for a
        // pick of any grade.
        if (materialCount > selectedCount && selectedCount == 0)
        {
            for (int i = 0; i < _materialMaxCount; ++i)
            {
                _listMaterialCard[i].gameObject.SetActive(true);
            }
        }

        // The cards are refreshed first because UpdateMaterialInfo reads the job grade from them.
        UpdateSelectCharacter();
        UpdateMaterialInfo();
    }

    /// <summary>
    /// Clears every card and reloads card i from the list's i-th selection, so a slot past the last
    /// pick gets no character.
    /// </summary>
    private void UpdateSelectCharacter()
    {
        for (int i = 0; i < _materialMaxCount; ++i)
        {
            CharacterCard card = _listMaterialCard[i];
            card._data = null;

            Character data = _listScript.GetSelectedDataFromIndex(i) as Character;

            card.setCard(data, BaseCard.CardType.Character_Combine_Seleted);
        }
    }

    /// <summary>
    /// Shows which job grade the combine leads to. It goes from the first material's job grade to
    /// its combine rule, then to that rule's _grade looked up as a job-grade row, and formats that
    /// row's name into string 103353. Any missing step leaves the label empty.
    /// </summary>
    public void UpdateMaterialInfo()
    {
        UILabel textName = transform.Find("Material").Find("Percent").GetComponent<UILabel>();
        int materialJobGrade = getMaterialJobGrade();

        if (materialJobGrade < 1)
        {
            textName.text = string.Empty;
            return;
        }

        DesignCharacterCombine material = TableManager.Instance.GetCharacterCombine(materialJobGrade);

        if(material == null)
        {
            textName.text = string.Empty;
            return;
        }

        DesignCharacterJobGrade designJobGrade = TableManager.Instance.GetDesignCharacterJobGrade(material._grade, 1);

        if(designJobGrade == null)
        {
            textName.text = string.Empty;
            return;
        }

        textName.text = string.Format(TableManager.String(103353), TableManager.String(designJobGrade._name));
    }

    public CharacterList getCharacterList()
    {
        return _listScript;
    }

    /// <summary>
    /// Clears the list's selected dictionary directly and then rebuilds the cards and the label
    /// from the now-empty selection.
    /// </summary>
    public void ClearMaterialList()
    {
        foreach(CharacterCard card in _listMaterialCard)
        {
            card._data = null;
        }

        _listScript.GetSelectedDictionary().Clear();

        UpdateSelectCharacter();
        UpdateMaterialInfo();
    }


    /// <summary>
    /// Second confirmation, reached only when a material still has items in a slot; Yes leads to
    /// the same final prompt as the plain path.
    /// </summary>
    public void OnReallySell(GameObject popupObj, UIButton btn)
    {
        if (btn.gameObject.name.Equals("Yes"))
        {
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, TableManager.String(53510), OnCombine);
        }

        // Closes the item warning whether or not Yes was pressed.
        MsgBox.Instance.Close(popupObj);
    }

    /// <summary>
    /// Dispatches by component or button name. A material card releases its character, Close
    /// restores the character info popup, and Combine starts the checks.
    /// </summary>
    public override void Message(UIButton btn)
    {
        CharacterCard card = btn.GetComponent<CharacterCard>();
        if (null != card)
        {
            if (card._data != null)
            {
                long ObjectIdx = card._data._idx;
                // Passes the card's character idx to the list, then releases it if the list still
                // holds it as selected.
                _listScript.SelectListFromObjectIdx(ObjectIdx);
                if (card._data != null && _listScript.GetSelectedDictionary().ContainsKey(ObjectIdx))
                {
                    _listScript.releaseSeletedCard(ObjectIdx);
                }
            }
        }
        else if (btn.gameObject.name.Equals("Close"))
        {
            PopupCharacterInfo script = PopupManager.Instance.GetPopupScript<PopupCharacterInfo>(PopupManager.PopupType.CharacterInfo);

            if (script != null)
            {
                script.ShowSpine(true);
                script.UpdateCharacterList();
            }

            PopupManager.Instance.Close(gameObject);
        }
        else if (btn.gameObject.name.Equals("Combine"))
        {
            if (combineCheck() == false)
            {
                return;
            }

            bool isRealySell = false;

            // Looks for the first material with any item slot whose _designId is above zero; empty
            // slots are skipped and the scan stops at the first hit.
            foreach(CharacterCard materialCard in _listMaterialCard)
            {
                if(materialCard.getState() == false)
                {
                    continue;
                }

                Character data = materialCard._data as Character;

                if (data._itemSlot1 != null && 0 < data._itemSlot1._designId)
                {
                    isRealySell = true;
                }

                if (isRealySell == true)
                {
                    break;
                }

                if (data._itemSlot2 != null && 0 < data._itemSlot2._designId)
                {
                    isRealySell = true;
                }

                if (isRealySell == true)
                {
                    break;
                }

                if (data._itemSlot3 != null && 0 < data._itemSlot3._designId)
                {
                    isRealySell = true;
                }

                if (isRealySell == true)
                {
                    break;
                }

                if (data._itemSlot4 != null && 0 < data._itemSlot4._designId)
                {
                    isRealySell = true;
                }

                if (isRealySell == true)
                {
                    break;
                }

                if (data._itemSlot5 != null && 0 < data._itemSlot5._designId)
                {
                    isRealySell = true;
                }

                if (isRealySell == true)
                {
                    break;
                }
            }            

            // With no items in any slot, the final combine prompt opens directly; otherwise the
            // item warning (53540) comes first.
            if (isRealySell == false)
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, TableManager.String(53510), OnCombine);
            }
            else
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, 53540, OnReallySell);
            }
        }

        // Logs the name of every button that reaches this handler, including unmatched ones.
        Log.Normal(btn.name);
    }

	// 온라인 합성.
	public void OnCombine(GameObject popupObj, UIButton btn)
	{
		// Only Yes proceeds; both paths close the message box.
		if (btn.gameObject.name.Equals("Yes"))
		{
            List<BaseObject> list = new List<BaseObject>();

			foreach(CharacterCard card in _listMaterialCard)
			{
				// Slots without data, or whose idx is below 1, are left out of the request list.
				if(card._data == null || 1 > card._data._idx)
				{
					continue;
				}

                list.Add(card._data);

                // One material that is deployed, exploring, registered, on a watch-house
                // exploration or in the sanctum cancels the whole combine.
                if (Global.Instance.GetInventory().isCharacterDeploy(card._data._idx, 0, 0, 0, 0, true) || Global.Instance.GetInventory().isCharacterExplore(card._data._idx) || Global.Instance.GetInventory().isCharacterRegistration(card._data._idx) ||
                    Global.Instance.GetInventory().isCharacterWatchHouseExplore(card._data._idx) || Global.Instance.GetInventory().isCharacterSanctum(card._data._idx))
				{
					InstanceMsg.Instance.AddMsg(TableManager.String(53527), InstanceMsg.Position.Center);
					MsgBox.Instance.Close(popupObj);
					return;
				}
			}
            // The materials are removed from the player, so a delete confirmation runs first and
            // OnSellConfirm receives its result.
            CheckDeleteObject.Check(list, null, OnSellConfirm);
		}

		MsgBox.Instance.Close(popupObj);
	}

    /// <summary>
    /// Sends one combine request holding an entry for every slot whose card state is set; a false
    /// result sends nothing.
    /// </summary>
    public void OnSellConfirm(bool result)
    {
        if(result)
        {
            WWWCombineCharacter card = WebConnector.Instance.Add<WWWCombineCharacter>();

            foreach (CharacterCard c in _listMaterialCard)
            {
                if (c.getState())
                {
                    CombineCharacterParamInputData data = new CombineCharacterParamInputData();
                    data._idx = c._data._idx;
                    data._characterId = c._data._designId;
                    data._grade = (c._data as Character)._grade;
                    data._level = (c._data as Character)._level;
                    data._enchantLevel = (byte)(c._data as Character)._enchantLevel;
                    card._inputParam._listData.Add(data);
                }
            }

            card.Req();
        }
    }

    /// <summary>
    /// Passes only when a combine rule exists and the material count equals _needSlot exactly. For
    /// example, four materials against _needSlot 5 show string 53600 and return false.
    /// </summary>
    private bool combineCheck()
    {
        string strMessage = string.Empty;

        int materialCount = getMaterialCount();

        DesignCharacterCombine material_ = getMaterial_DesignCharacterCombine();

        if(material_ == null || material_._needSlot != materialCount)
        {
            strMessage = TableManager.String(53600);
        }

        if(strMessage.Length > 0)
        {
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_One, strMessage);
        }

        return strMessage.Length < 1;
    }

    /// <summary>
    /// Counts the cards whose getState() is true, which is used here as the count of filled slots.
    /// </summary>
    private int getMaterialCount()
    {
        int result = 0;

        foreach (CharacterCard card in _listMaterialCard)
        {
            if (card.getState())
            {
                ++result;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the job grade of the first card in slot order whose state is set, or 0 when no slot
    /// is filled.
    /// </summary>
    private int getMaterialJobGrade()
    {
        int result = 0;

        foreach (CharacterCard card in _listMaterialCard)
        {
            if(card.getState() == false)
            {
                continue;
            }

            DesignCharacterJob designData = (card._data as Character).getDesignCharacterJob();

            result = designData._jobGrade;
            break;
        }

        return result;
    }

    /// <summary>
    /// Looks up the combine rule for the current material job grade; with no materials the grade
    /// passed is 0.
    /// </summary>
    private DesignCharacterCombine getMaterial_DesignCharacterCombine()
    {
        int materialJobGrade = getMaterialJobGrade();

        DesignCharacterCombine material = TableManager.Instance.GetCharacterCombine(materialJobGrade);

        return material;
    }
}
