/*
 * Shows the character just won from a gacha, with its spine model, its grade-coloured name and a
 * reveal animation picked by job grade. It also offers one more draw. Message either returns to
 * the shop with the gacha flag set, or runs gachaCheck and sends one paid draw request. The check
 * covers the buy limit and the currency, and when cash runs short it offers the quick shop.
 */
using System;
using UnityEngine;

public class PopupCharacterGachaResult : PopupBase
{
	/// <summary>
	/// Set once a one-more request is sent and never cleared here, so each popup sends at most one
	/// such request.
	/// </summary>
	private bool _isOneMore = false;
    private int _lastGatchaId;
    private DesignCharacterGacha _designGatcha;

    // 정보 초기화
	public void InitPopup(Character data, int lastGatchaId)
	{
        _lastGatchaId = lastGatchaId;

        DesignCharacter design = data.getDesignData();
		
		UILabel gemText = transform.Find("Onemore").Find("Cost").GetComponent<UILabel>();
		UISprite costIconSprite = transform.Find("Onemore").Find("ButtonImg").Find("Icon").GetComponent<UISprite>();

        UILabel classText = transform.Find("Label").GetComponent<UILabel>();

        GameObject CharacterSpineObject = NGUITools.AddChild(transform.Find("PositionResult").gameObject, ResManager.GetObject("SpineData/", "Prefab_ObjectSpine"));
        CharacterSpineObject.name = "CharacterSpine";
        ObjectSpine spine = CharacterSpineObject.GetComponent<ObjectSpine>();

        _designGatcha = TableManager.Instance.GetDesignGatcha(_lastGatchaId);

        // Sale types 2 and 3 show the gem icon; every other sale type shows the gold icon.
        if(_designGatcha._saleType == 2 || _designGatcha._saleType == 3)
        {
            costIconSprite.spriteName = "resourceicon-gem";
        }
        else
        {
            costIconSprite.spriteName = "resourceicon-gold";
        }

        // The label's own text is the format template, so the price is filled in once at setup.
        gemText.text = string.Format(gemText.text, _designGatcha._price);

        DesignCharacterGrade designGrade = TableManager.Instance.GetDesignCharacterGrade(data._grade);

        if (null != designGrade)
        {
            // The grade's colour label comes first and NGUI's [-] closes the colour after the
            // name.
            classText.text = string.Format("{1}{0}[-]", TableManager.String(design._name), designGrade._nameLabel);
        }

        spine.Init(design._spineFolder, design._spineData, ObjectSpine.Animation.idle, classText);
        spine.SetRenderQValue(3);

        DesignCharacterJob designJobData = TableManager.Instance.GetDesignCharacterJob(design._job);

        // Job grades of 3 and above also get a shaking effect on the spine.
        if (designJobData._jobGrade >= 3)
        {
            spine.gameObject.AddComponent<CompCharacterGachaShaking>();
        }

        AnimationSequence sequence = gameObject.AddComponent<AnimationSequence>();
        
		// 뽑기 갯수 제한이 있을 경우 1회 시퀸스 애니매이션과 갯수 제한이 없을 경우 일반 시퀸스 애니매이션 재생.
		GetGatchaBuyCountData getGatchaBuyCountData = Global.Instance.GetInventory().GetGatchaBuyCount(_designGatcha._index);
		// When the draw's buy limit is reached, the "_1" sequence plays; for example, job grade 4
		// plays "Ani_CharacterGachaResult_4_1".
		if(getGatchaBuyCountData != null && _designGatcha._limitCount > 0 && getGatchaBuyCountData._buyCount >= _designGatcha._limitCount)
		{
			sequence.PlaySequence("Ani_CharacterGachaResult_" + designJobData._jobGrade + "_1", AnimationEnd);
		}
		else
		{
        	sequence.PlaySequence("Ani_CharacterGachaResult_" + designJobData._jobGrade, AnimationEnd);
		}
	}

	private void AnimationEnd(GameObject obj)
	{
    }

    // 메시지 출력
    public override void Message(UIButton btn)
    {
        // Both close buttons set _isGotoGatcha before switching to the Shop scene.
        if (btn.gameObject.name.Equals("Close"))
        {
            Global.Instance._GameData._isGotoGatcha = true;
            SceneDirector.ChangeScene("Shop", SceneDirector.LoadingType.FadeEffect);
        }
        else if (btn.gameObject.name.Equals("Close1btn"))
        {
            Global.Instance._GameData._isGotoGatcha = true;
            SceneDirector.ChangeScene("Shop", SceneDirector.LoadingType.FadeEffect);
        }
        else if(btn.gameObject.name.Equals("Onemore"))
        {
			if(_isOneMore == true)
			{
				return;
			}

            // A full character inventory blocks another draw before any cost check.
            if (Global.Instance._GameData.isCharacterFull(0))
            {
                InstanceMsg.Instance.AddMsg(TableManager.String(52740), InstanceMsg.Position.Center);
                return;
            }



            if (gachaCheck(_designGatcha) == false)
            {
                return;
            }

			// Set only after every check passes, so a rejected attempt can be tried again.
			_isOneMore = true;

            WWWGachaCharacter buyWeb = WebConnector.Instance.Add<WWWGachaCharacter>();
            
            buyWeb._inputParam._gachaId = _designGatcha._index;
            buyWeb._inputParam._isFree = false;
            
            buyWeb.Req();
        }
    }

    /// <summary>
    /// Checks the buy limit first and then the currency. Sale type 1 is paid in gold; any other
    /// type is paid in cash plus event cash, so a price of 300 with 200 cash and 150 event cash
    /// passes.
    /// </summary>
    private bool gachaCheck(DesignCharacterGacha data)
    {
		GetGatchaBuyCountData getGatchaBuyCountData = Global.Instance.GetInventory().GetGatchaBuyCount(_designGatcha._index);
		if(getGatchaBuyCountData != null && _designGatcha._limitCount > 0 && getGatchaBuyCountData._buyCount >= _designGatcha._limitCount)
		{
			InstanceMsg.Instance.AddMsg(60945, InstanceMsg.Position.Top, 1f);
			return false;
		}
		
		string strMessage = string.Empty;

        int useCost = _designGatcha._price;
        long havePresent = 0;

        if (_designGatcha._saleType == 1)
        {
            havePresent = Global.Instance._GameData._gold;
        }
        else
        {
            havePresent = Global.Instance._GameData._cash + Global.Instance._GameData._eventCash;
        }

        if (havePresent < useCost)
        {
            if (_designGatcha._saleType == 1)
            {
                strMessage = TableManager.String(53503);
            }
            else
            {
                strMessage = TableManager.String(60010);
            }
                      
        }

        // Missing gold shows a one-button notice; missing cash shows a two-button box whose Yes
        // opens the quick shop.
        if (strMessage.Length > 0)
        {
            if (_designGatcha._saleType == 1)
            {
                 MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_One, strMessage);
            }
            else
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, strMessage, callbackCashShop);
            }
        }

        return strMessage.Length < 1;
    }
    
    /// <summary>
    /// On Yes, opens quick shop page 2; the message box closes in every case.
    /// </summary>
    private void callbackCashShop(GameObject obj, UIButton btn)
    {
        if(btn.gameObject.name.Equals("Yes"))
        {
            PopupQuickShopList.QuickShop(2);
        }


        MsgBox.Instance.Close(obj);
    }
}
