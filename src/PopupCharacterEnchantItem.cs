/*
 * Shows the player's characters that can be enchanted, previews the stat gain from the next
 * enchant for the chosen one, and passes it on to the mail popup. SelectCharacter stores the pick
 * and calls UpdateCharacterInfo, which fills the card and the stat labels. The Enchant button asks
 * for confirmation, and GotoEnchant then calls PopupMail.checkRequestChoose with the storage and
 * button given to InitPopup, plus the chosen character's idx.
 */
using UnityEngine;
using System;

public class PopupCharacterEnchantItem : PopupBase 
{
    /// <summary>
    /// Kept from InitPopup only to be passed back to the mail popup together with _btn.
    /// </summary>
    private Storage _storage;
	private UIButton _btn;
	/// <summary>
	/// Stays null when the list is empty, which is what makes Enchant show message 53650.
	/// </summary>
	private Character _selectCharacter;
	private CharacterCard _baseCard;
	private CharacterList _listScript;

	private Transform _infoForm;
	private Transform _noCharacterForm;

    /// <summary>
    /// Must be called before any selection, since SelectCharacter and GotoEnchant use the fields
    /// set here.
    /// </summary>
    public void InitPopup(Storage storage, UIButton btn)
    {
        _storage = storage;
		_btn = btn;

		GameObject objectList = NGUITools.AddChild(transform.Find("PositionList").gameObject, ResManager.GetObject("Prefab/Object/", "Prefab_ObjectList"));
		objectList.name = "CharacterList";
		
		_listScript = objectList.AddComponent<CharacterList>();	
		_listScript.initEnchantItemList(BaseCard.CardType.Character_Inventory_SelectItem, 5, 1, SelectCharacter);
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
        // Stacks the list's panel depth on top of this popup's so the list draws above it.
        _listScript.getScrollView().panel.depth = panel.depth + _listScript.getScrollView().panel.depth;

		GameObject objectCard = ResManager.GetObject("Prefab/Object/", "Prefab_CharacterCard");
        _baseCard = NGUITools.AddChild(transform.Find("Info").Find("PositionCharacterCard").gameObject, objectCard).GetComponent<CharacterCard>();

		_infoForm = transform.Find("Info");
		_noCharacterForm = transform.Find("NoCharacter");
		
		if(_listScript.GetViewListCount() > 0)
		{
			// Asks the list to run FirstCardSelect after 0.21 seconds, so the info panel gets
			// filled through SelectCharacter without a tap.
			_listScript.Invoke("FirstCardSelect", 0.21f);

			_noCharacterForm.gameObject.SetActive(false);
		}
		else
		{
			// With nothing to show, the info panel is hidden and the empty-state panel is shown
			// instead.
			_infoForm.gameObject.SetActive(false);
			
			_noCharacterForm.gameObject.SetActive(true);
		}
    }

	public void SelectCharacter(UIButton btn, BaseObject data)
	{
		_selectCharacter = data as Character;
		UpdateCharacterInfo();
	}

	/// <summary>
	/// Compares the selected character with the copy returned by getNextEnchantCharacter, per job
	/// type. Type 1 covers hp, attack and defense; type 2 covers mobility, luck and search; type 3
	/// covers produce, excavate and transport. The headline is the sum of the three differences;
	/// for example, gains of 10, 5 and 3 show 18. Any other job type leaves the labels as they
	/// were.
	/// </summary>
	public void UpdateCharacterInfo()
	{
		_baseCard.setCard(_selectCharacter, BaseCard.CardType.Character_Enchant_Selected);

        // 봉인 수행시 변경되는 스탯.
        Character resultData = _selectCharacter.getNextEnchantCharacter();

        Transform middleInfo = _infoForm.Find("MiddleInfo");
        UILabel label = middleInfo.Find("StatLabel").GetComponent<UILabel>();
        UILabel labelNum = middleInfo.Find("StatLabel").Find("Stat").GetComponent<UILabel>();
        UILabel labelDetail = middleInfo.Find("StatDetail").Find("Label").GetComponent<UILabel>();

		DesignCharacterJob job = TableManager.Instance.GetDesignCharacterJob(_selectCharacter.getDesignData()._job);

        if (job._type == 1)
        {
            label.text = TableManager.String(52692);
            labelNum.text = string.Format(TableManager.String(52695), ((resultData.getHp() + resultData.getAttack() + resultData.getDefense()) - (_selectCharacter.getHp() + _selectCharacter.getAttack() + _selectCharacter.getDefense())));
            
			// The detail template differs by attack type: type 1 uses string 103013 and any other
			// value uses 103014.
			if(resultData.getAttackType() == 1)
			{
				labelDetail.text = string.Format(TableManager.String(103013), resultData.getHp() - _selectCharacter.getHp(),
					resultData.getAttack() - _selectCharacter.getAttack(), resultData.getDefense() - _selectCharacter.getDefense());
			}
			else
			{
				labelDetail.text = string.Format(TableManager.String(103014), resultData.getHp() - _selectCharacter.getHp(),
					resultData.getAttack() - _selectCharacter.getAttack(), resultData.getDefense() - _selectCharacter.getDefense());
			}
            
        }
        else if (job._type == 2)
        {
            label.text = TableManager.String(52693);
            labelNum.text = string.Format(TableManager.String(52695), ((resultData.getMobility() + resultData.getLucky() + resultData.getSearch()) - (_selectCharacter.getMobility() + _selectCharacter.getLucky() + _selectCharacter.getSearch())));
            labelDetail.text = string.Format(TableManager.String(103015), resultData.getMobility() - _selectCharacter.getMobility(), resultData.getLucky() - _selectCharacter.getLucky(), resultData.getSearch() - _selectCharacter.getSearch());
           
        }
        else if (job._type == 3)
        {
            label.text = TableManager.String(52694);
            labelNum.text = string.Format(TableManager.String(52695), ((resultData.getProduce() + resultData.getExcavate() + resultData.getTransport()) - (_selectCharacter.getProduce() + _selectCharacter.getExcavate() + _selectCharacter.getTransport())));
			labelDetail.text = string.Format(TableManager.String(103016), resultData.getProduce() - _selectCharacter.getProduce(), 
				resultData.getExcavate() - _selectCharacter.getExcavate(), resultData.getTransport() - _selectCharacter.getTransport());
        }
	}


	public override void Message(UIButton btn)
	{
		if(btn.gameObject.name.Equals("Close"))
		{
			PopupManager.Instance.Close(gameObject);
		}
		else if(btn.gameObject.name.Equals("Enchant"))
		{
			if(_selectCharacter == null)
			{ // 봉인 분양자가 없음.					
				InstanceMsg.Instance.AddMsg(53650, InstanceMsg.Position.Top, 1f);
				return;
			}

			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, 53707, GotoEnchant); // 인첸 봉인 페이지로 이동 하시겠습니까?. 				
		}
	}

	/// <summary>
	/// On Yes, hands the selection to the mail popup when it is open and closes this popup; the
	/// message box closes in every case.
	/// </summary>
	public void GotoEnchant(GameObject popupObj, UIButton btn)
	{
		if(btn.gameObject.name.Equals("Yes"))
		{
			PopupMail popup = PopupManager.Instance.GetPopupScript<PopupMail>(PopupManager.PopupType.Mail);

			if (popup != null)
			{
				popup.checkRequestChoose(_storage, _selectCharacter._idx, _btn);
			}

			PopupManager.Instance.Close(gameObject);
		}
		
		MsgBox.Instance.Close(popupObj);
	}
}
