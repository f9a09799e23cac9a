/*
 * Shows the purchase confirmation for one character gacha. InitPopup fills the icon, name,
 * description, price, currency icon, remaining purchase count and probability button, then
 * RefreshFreeTime works out the remaining free cooldown once from the inventory's last buy time.
 * Update calls UpdateState every frame: it counts that cooldown down by frame time and switches
 * the cost label between the price and a free text, setting _isFree to match. Message handles the
 * Close, Buy and ProbabilityInfo buttons, and Buy sends _isFree with the gacha id. Until InitPopup
 * has run, UpdateState and Buy return without doing anything.
 */
using UnityEngine;
using System;

/// <summary>
/// 캐릭터 가차 구매 확인 팝업
/// </summary>
public class PopupShopGatchaConfirm : PopupBase {
    /// <summary>
    /// Set by InitPopup; while it is null, UpdateState returns at once and the Buy button is
    /// ignored.
    /// </summary>
    private DesignCharacterGacha        _designCharacterGatcha = null;

    /// <summary>
    /// Null when the inventory has no free-time record for this gacha; the cooldown then stays 0
    /// and the gacha counts as free.
    /// </summary>
    private GetGachaCharacterFreeTimeParamOutputData    _freeTimeData = null;

    private UILabel                     _freeTime = null;
    private UILabel                     _costLabel = null;
    private UILabel                     _limitLabel = null;

    /// <summary>
    /// Remaining cooldown in seconds, kept as a float so UpdateState can subtract Time.deltaTime
    /// each frame; 0 means the free purchase is available.
    /// </summary>
    private float                       _freeGachaCoolTime = 0;

    private int                         _index = 0;

    /// <summary>
    /// Sent as the request's _isFree flag when Buy is pressed; only UpdateState changes it.
    /// </summary>
    private bool                        _isFree = false;

    void Update()
    {
        // Runs every frame so the countdown and the free/price switch stay current.
        UpdateState();
    }

    /// <summary>
    /// 팝업 초기화
    /// </summary>
    /// <param name="designCharacterGacha">구매할 가차 데이터</param>
    public void InitPopup(DesignCharacterGacha designCharacterGacha) {
        _designCharacterGatcha = designCharacterGacha;

        UISprite   sprite = null;
        UILabel     label = null;

        // 아이템
        GameObject slotSet = transform.Find("ItemIcon").gameObject;

        // 아이콘 그리기
        GameObject prefab = ResManager.GetObject("Prefab/Object/", "Prefab_ShopGatchaListItem");
        // The list item prefab is instanced under ItemIcon, and its Img button is set up with the
        // same gacha data.
        GameObject iconObject = NGUITools.AddChild(slotSet, prefab);

        CompShopGatchaPromotion button = iconObject.transform.Find("Img").GetComponent<CompShopGatchaPromotion>();
        button.InitButton(designCharacterGacha, false);

        // 이름
        label = transform.Find("Name").GetComponent<UILabel>();
        label.text = TableManager.String(_designCharacterGatcha._name);

        // 설명
        label        = transform.Find("LongDesc").GetComponent<UILabel>();
        label.text   = TableManager.String(_designCharacterGatcha._longDescription);

        _costLabel = transform.Find("Cost").GetComponent<UILabel>();
        // N0 adds group separators and no decimals, for example 12000 becomes "12,000" under an
        // English culture.
        _costLabel.text = string.Format("{0:N0}", _designCharacterGatcha._price);
        
        _limitLabel = transform.Find("LimitLabel").GetComponent<UILabel>();
        sprite = _costLabel.transform.Find("Icon").GetComponent<UISprite>();
        // Sale type 1 gets the gold icon and types 2 and 3 get the gem icon; any other value keeps
        // the sprite the prefab already has.
        if (_designCharacterGatcha._saleType == 1)
        {
            sprite.spriteName = "resourceicon-gold";
        }
        else if (_designCharacterGatcha._saleType == 2 || _designCharacterGatcha._saleType == 3)
        {
            sprite.spriteName = "resourceicon-gem";
        }

        _freeTime = transform.Find("FreeTime").GetComponent<UILabel>();

        // A limit above 0 marks a limited gacha. Remaining count is the limit minus the
        // inventory's buy count, for example limit 5 with 2 bought gives 3 in string 60943. With
        // no buy record the full limit is shown, and exactly 0 uses string 60944.
        if (_designCharacterGatcha._limitCount > 0)
        {
            //한정횟수가 있는 녀석임
            GetGatchaBuyCountData data = Global.Instance.GetInventory().GetGatchaBuyCount(_designCharacterGatcha._index);            
            int remainCount = _designCharacterGatcha._limitCount;
            if (data != null)
            {
                remainCount = _designCharacterGatcha._limitCount - data._buyCount;
            }

            //0 일경우
            if (remainCount == 0)
            {
                _limitLabel.text = TableManager.String(60944);
            }
            else
            {
                _limitLabel.text = string.Format(TableManager.String(60943), remainCount);
            }
        }
        else
        {
            _limitLabel.gameObject.SetActive(false);
        }

        // RefreshFreeTime must run before UpdateState so the first frame already shows the correct
        // cooldown or free text.
        RefreshFreeTime();
        UpdateState();

        GameObject obj = transform.Find("Name").Find("ProbabilityInfo").gameObject;
        // The probability button is shown only when TableManager reports gacha data for this
        // entry.
        obj.SetActive(TableManager.Instance.isExistGacha(_designCharacterGatcha));
    }
    #region Logic - Free Item

    /// <summary>
    /// 무료 시간 갱신
    /// </summary>
    private void RefreshFreeTime() {
        // Reset first, so every early return below leaves the cooldown at 0.
        _freeGachaCoolTime = 0;

        // A cooldown of 0 means the gacha has no free option. The label is hidden, and UpdateState
        // also returns early here, so the cost label keeps the price.
        if (_designCharacterGatcha._freeSaleCoolTime == 0) {
            _freeTime.gameObject.SetActive(false);

            return;
        }

        _freeTimeData = Global.Instance.GetInventory().GetCharacterGachaFreeTime(_designCharacterGatcha._index);
        if (_freeTimeData == null) {
            return;   
        }

        
        DateTime nowTime  = DateTime.UtcNow.AddHours(9);
        DateTime buyTime  = new DateTime(1970, 1, 1).AddMilliseconds(_freeTimeData._buyTime);
        // nowTime is UTC plus nine hours, and buyTime is the stored millisecond count added to
        // 1970-01-01. passTime is the difference between them.
        TimeSpan passTime = nowTime - buyTime; 

        int coolTime = _designCharacterGatcha._freeSaleCoolTime;
        
        // 연합 보너스
        coolTime = UnionManager.CalcUnionValue(coolTime, DesignUnionLevel.FunctionType.Free_Gacha_Time, 0);

        // Once the elapsed time reaches the cooldown, _freeGachaCoolTime stays 0 and the gacha
        // shows as free.
        if (passTime.TotalSeconds >= coolTime) {
            return;   
        }

        // For example, a cooldown of 3600 with 1000.7 seconds passed gives 3600 - 1000 = 2600
        // seconds left.
        _freeGachaCoolTime = coolTime - (int)(passTime.TotalSeconds);
    }

    /// <summary>
    /// 갱신
    /// </summary>
    private void UpdateState() {
        if(_designCharacterGatcha == null) {
            return;   
        }

        if (_designCharacterGatcha._freeSaleCoolTime == 0) {
            return;
        }

        // The labels are found in InitPopup, so this guard also covers frames before
        // initialisation.
        if (_freeTime == null || _costLabel == null) {
            return;   
        }
        
        if(_freeGachaCoolTime > 0) {
            _freeTime.gameObject.SetActive(true);
            _freeTime.text = _freeGachaCoolTime.ToString();
            
            // Above one hour the text shows whole hours, for example 7300 / 3600 = 2 with string
            // 62007. Otherwise it shows whole minutes with string 62008, so 3600 shows 60 and 59
            // shows 0.
            if( _freeGachaCoolTime > 3600 ) {
                _freeTime.text = string.Format(TableManager.String(62007), (int)_freeGachaCoolTime / 3600);
            } else {
                _freeTime.text = string.Format(TableManager.String(62008), (int)_freeGachaCoolTime / 60);
            }

            // While counting down, the cost label shows the price.
            _costLabel.text = string.Format("{0:N0}", _designCharacterGatcha._price);

            // The countdown is reduced after the text is drawn. It is clamped at 0 so that the
            // next frame takes the free branch.
            _freeGachaCoolTime -= Time.deltaTime;

            if(_freeGachaCoolTime < 0) {
                _freeGachaCoolTime = 0;
            }

            _isFree = false;

        } else {
            _freeTime.gameObject.SetActive(false);
            _costLabel.text      = TableManager.String(60018);
            _isFree = true;
        }
    }

    #endregion
    #region Click Event
    /// <summary>
    /// Buttons are told apart by their GameObject names.
    /// </summary>
    public override void Message(UIButton btn) {
        if(btn.gameObject.name.Equals("Close")) {
            PopupManager.Instance.Close(gameObject, Define.PopupAnimation.Close);
        } else if(btn.gameObject.name.Equals("Buy")) {
            if (_designCharacterGatcha == null)
                return;

            GetGatchaBuyCountData data = Global.Instance.GetInventory().GetGatchaBuyCount(_designCharacterGatcha._index);
            // When the limit is reached, message 60945 is shown and no request is sent. A gacha
            // without a limit or without a buy record always gets through.
            if( data != null && _designCharacterGatcha._limitCount > 0 && data._buyCount >= _designCharacterGatcha._limitCount) {
                InstanceMsg.Instance.AddMsg(60945, InstanceMsg.Position.Top, 1f);
                return;
            }

            // The web request carries the gacha id and the current _isFree value, and the pressed
            // button is attached to it.
            WWWGachaCharacter request = WebConnector.Instance.Add<WWWGachaCharacter>();
            request._inputParam._gachaId = _designCharacterGatcha._index;
            request._inputParam._isFree = _isFree;
            request.Req();
            request._reqButton = btn;
        } else if(btn.gameObject.name.Equals("ProbabilityInfo")) {
            // Opens the probability popup and fills it with the same gacha data.
            PopupShopGatchaProbability popup = PopupManager.Instance.Show<PopupShopGatchaProbability>(PopupManager.PopupType.ShopGatchaProbability, Define.PopupAnimation.Open, true);
            if (null != popup)
            {
                popup.InitPopup(_designCharacterGatcha);
            }
        }
    }
    #endregion
}
