/// <summary>
/// Shows one character gacha as a button. InitData fills the name, cost, cost icon and remaining
/// purchase count from the design row and inventory. RefreshFreeTime and the per-frame UpdateState
/// then run a free-draw countdown that changes only the cost label. A click opens the odds popup
/// or, after GachaCheck passes, a confirmation popup. Clear drops the row and the label references,
/// so UpdateState and RefreshFreeTime return early until InitData runs again.
/// </summary>
public class CompCharacterGatchaButton : UnityEngine.MonoBehaviour
{
	private DesignCharacterGacha _data;

	private GetGachaCharacterFreeTimeParamOutputData _freeTimeData;

	private UILabel _costLabel;

	private UILabel _limitLabel;

	private float _freeGachaCoolTime;

	private void Update()
	{
		this.UpdateState();
	}

	/// <summary>
	/// Only the cached references and the countdown are reset; label text already set stays on
	/// screen.
	/// </summary>
	public void Clear()
	{
		this._data = null;
		this._costLabel = null;
		this._limitLabel = null;
		this._freeGachaCoolTime = 0f;
		this._freeTimeData = null;
	}

	public void InitData(DesignCharacterGacha data)
	{
		this._data = data;
		UILabel nameLabel = base.transform.Find("Label").GetComponent<UILabel>();
		this._costLabel = base.transform.Find("Cost").Find("Label").GetComponent<UILabel>();
		this._limitLabel = base.transform.Find("LimitLabel").GetComponent<UILabel>();
		UISprite costIcon = base.transform.Find("Cost").Find("Icon").GetComponent<UISprite>();
		nameLabel.text = TableManager.String(data._name);
		this._costLabel.text = string.Format("{0:N0}", data._price);
		// The limit label is shown only for a positive limit. The remaining count is the limit
		// minus the inventory buy count: a limit of 5 with 3 bought leaves 2, and with no buy
		// record the full limit remains.
		this._limitLabel.gameObject.SetActive(data._limitCount > 0);
		if (data._limitCount > 0)
		{
			GetGatchaBuyCountData gatchaBuyCount = Global.Instance.GetInventory().GetGatchaBuyCount(data._index);
			int remainCount = data._limitCount;
			if (gatchaBuyCount != null)
			{
				remainCount = data._limitCount - gatchaBuyCount._buyCount;
			}
			// Exactly zero uses string 60944; any other count, even a negative one, is formatted
			// into 60943.
			if (remainCount == 0)
			{
				this._limitLabel.text = TableManager.String(60944);
			}
			else
			{
				this._limitLabel.text = string.Format(TableManager.String(60943), remainCount);
			}
		}
		// Sale type 1 shows the gold icon and types 2 and 3 the gem icon. Any other type keeps the
		// sprite already set on the icon.
		if (data._saleType == 1)
		{
			costIcon.spriteName = "resourceicon-gold";
		}
		else if (data._saleType == 2 || data._saleType == 3)
		{
			costIcon.spriteName = "resourceicon-gem";
		}
		SceneDirector.BuildButtonMessage(base.gameObject, this, "Message");
		this.RefreshFreeTime();
		this.UpdateState();
		UnityEngine.GameObject probabilityInfo = base.transform.Find("ProbabilityInfo").gameObject;
		probabilityInfo.SetActive(TableManager.Instance.isExistGacha(this._data));
	}

	public DesignCharacterGacha GetData()
	{
		return this._data;
	}

	public void RefreshFreeTime()
	{
		if (this._data == null)
		{
			return;
		}
		this._freeGachaCoolTime = 0f;
		if (this._data._freeSaleCoolTime == 0)
		{
			return;
		}
		this._freeTimeData = Global.Instance.GetInventory().GetCharacterGachaFreeTime(this._data._index);
		if (this._freeTimeData == null)
		{
			return;
		}
		// The buy time is taken as milliseconds since 1970-01-01 and compared with UTC plus nine
		// hours, and the cooldown seconds may be changed by the union bonus. A 600-second cooldown
		// with 450.9 seconds elapsed leaves 150.
		System.DateTime now = System.DateTime.UtcNow.AddHours(9.0);
		System.DateTime buyTime = new System.DateTime(1970, 1, 1).AddMilliseconds(this._freeTimeData._buyTime);
		System.TimeSpan timeSpan = now - buyTime;
		int coolTime = this._data._freeSaleCoolTime;
		coolTime = UnionManager.CalcUnionValue(coolTime, DesignUnionLevel.FunctionType.Free_Gacha_Time, 0);
		if (timeSpan.TotalSeconds >= coolTime)
		{
			return;
		}
		this._freeGachaCoolTime = coolTime - (int)timeSpan.TotalSeconds;
	}

	private void UpdateState()
	{
		if (this._data == null)
		{
			return;
		}
		if (this._data._freeSaleCoolTime == 0)
		{
			return;
		}
		if (this._costLabel == null)
		{
			return;
		}
		// While counting down, the cost label keeps the price. Once the countdown reaches zero, or
		// starts at zero, the label shows string 60018.
		if (this._freeGachaCoolTime > 0f)
		{
			this._costLabel.text = string.Format("{0:N0}", this._data._price);
			this._freeGachaCoolTime -= UnityEngine.Time.deltaTime;
			if (this._freeGachaCoolTime < 0f)
			{
				this._freeGachaCoolTime = 0f;
			}
		}
		else
		{
			this._costLabel.text = TableManager.String(60018);
		}
	}

	private void Message(UIButton btn)
	{
		if (btn.gameObject.name.Equals("ProbabilityInfo"))
		{
			PopupShopGatchaProbability popupShopGatchaProbability = PopupManager.Instance.Show<PopupShopGatchaProbability>(PopupManager.PopupType.ShopGatchaProbability, Define.PopupAnimation.Open, true);
			if (null != popupShopGatchaProbability)
			{
				popupShopGatchaProbability.InitPopup(this._data);
			}
			return;
		}
		if (!this.GachaCheck())
		{
			return;
		}
		PopupShopGatchaConfirm popupShopGatchaConfirm = PopupManager.Instance.Show<PopupShopGatchaConfirm>(PopupManager.PopupType.ShopGatchaConfirm, Define.PopupAnimation.Open, true);
		popupShopGatchaConfirm.InitPopup(this._data);
	}

	/// <summary>
	/// A full roster fails first. A ready free draw (no record, or the cooldown has passed) then
	/// succeeds without checking funds. Otherwise funds must cover the price: gold for sale type 1,
	/// cash plus event cash for other types. For example, 300 cash and 200 event cash cover a price
	/// of 500.
	/// </summary>
	private bool GachaCheck()
	{
		if (Global.Instance._GameData.isCharacterFull(0))
		{
			InstanceMsg.Instance.AddMsg(TableManager.String(52740), InstanceMsg.Position.Center, 1f);
			return false;
		}
		if (this._data._freeSaleCoolTime > 0)
		{
			this._freeTimeData = Global.Instance.GetInventory().GetCharacterGachaFreeTime(this._data._index);
			if (this._freeTimeData != null)
			{
				System.DateTime now = System.DateTime.UtcNow.AddHours(9.0);
				System.DateTime buyTime = new System.DateTime(1970, 1, 1).AddMilliseconds(this._freeTimeData._buyTime);
				System.TimeSpan timeSpan = now - buyTime;
				int coolTime = this._data._freeSaleCoolTime;
				coolTime = UnionManager.CalcUnionValue(coolTime, DesignUnionLevel.FunctionType.Free_Gacha_Time, 0);
				if (timeSpan.TotalSeconds >= coolTime)
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		string message = string.Empty;
		int price = this._data._price;
		long money = 0L;
		if (this._data._saleType == 1)
		{
			money = Global.Instance._GameData._gold;
		}
		else
		{
			money = Global.Instance._GameData._cash + Global.Instance._GameData._eventCash;
		}
		if (money < price)
		{
			if (this._data._saleType == 1)
			{
				message = TableManager.String(53503);
			}
			else
			{
				message = TableManager.String(60010);
			}
		}
		// A gold shortfall gets a one-button notice. A cash shortfall gets a two-button question
		// whose callback can lead to the cash shop.
		if (message.Length > 0)
		{
			if (this._data._saleType == 1)
			{
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_One, message, null, Define.PopupAnimation.Open);
			}
			else
			{
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_Two, message, new MsgBox.PopupMessage(this.callbackCashShop));
			}
		}
		return message.Length < 1;
	}

	/// <summary>
	/// Yes shows the shop popup and starts it on the cash tab. The message box closes on either
	/// button.
	/// </summary>
	private void callbackCashShop(UnityEngine.GameObject obj, UIButton btn)
	{
		if (btn.gameObject.name.Equals("Yes"))
		{
			PopupShop popupShop = PopupManager.Instance.Show<PopupShop>(PopupManager.PopupType.Shop, Define.PopupAnimation.Open, true);
			popupShop.InitPopup(PopupShop.Tab.TabCash);
		}
		MsgBox.Instance.Close(obj);
	}
}
