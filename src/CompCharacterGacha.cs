/// <summary>
/// Shows one character gacha entry in the shop. InitData binds the design row to child labels and a
/// click handler. RefreshFreeTime turns the stored time of the last free draw into a countdown in
/// seconds, and UpdateState, run every frame, counts it down and switches the FreeTime and Cost
/// labels. A click opens the odds popup or, once GachaCheck passes, a purchase confirmation.
/// GachaCheck works the cooldown out again from inventory instead of using the per-frame countdown.
/// Until InitData has run, UpdateState returns early.
/// </summary>
public class CompCharacterGacha : UnityEngine.MonoBehaviour
{
	private DesignCharacterGacha _data;

	private GetGachaCharacterFreeTimeParamOutputData _freeTimeData;

	private UILabel _freeTime;

	private UILabel _costLabel;

	/// <summary>
	/// Seconds left until the free draw; zero means the free draw is ready, or the entry has no
	/// cooldown.
	/// </summary>
	private float _freeGachaCoolTime;

	private int _index;

	private void Update()
	{
		this.UpdateState();
	}

	/// <summary>
	/// Children are found by name, so the object needs FreeTime, Name, Description, Cost/Label and
	/// ProbabilityInfo children. The refresh and the first state update come after the labels are
	/// cached because both write to them.
	/// </summary>
	public void InitData(DesignCharacterGacha data)
	{
		this._data = data;
		this._freeTime = base.transform.Find("FreeTime").GetComponent<UILabel>();
		UILabel nameLabel = base.transform.Find("Name").GetComponent<UILabel>();
		UILabel descriptionLabel = base.transform.Find("Description").GetComponent<UILabel>();
		this._costLabel = base.transform.Find("Cost").Find("Label").GetComponent<UILabel>();
		nameLabel.text = TableManager.String(data._name);
		this._costLabel.text = string.Format("{0:N0}", data._price);
		SceneDirector.BuildButtonMessage(base.gameObject, this, "Message");
		this.RefreshFreeTime();
		this.UpdateState();
		UnityEngine.GameObject probabilityInfo = base.transform.Find("ProbabilityInfo").gameObject;
		probabilityInfo.SetActive(TableManager.Instance.isExistGacha(this._data));
	}

	public void RefreshFreeTime()
	{
		this._freeGachaCoolTime = 0f;
		// A zero cooldown means this entry has no free draw, so the timer label is hidden and the
		// countdown stays zero.
		if (this._data._freeSaleCoolTime == 0)
		{
			this._freeTime.gameObject.SetActive(false);
			return;
		}
		this._freeTimeData = Global.Instance.GetInventory().GetCharacterGachaFreeTime(this._data._index);
		// With no stored record the countdown stays zero, which UpdateState shows as a ready free
		// draw.
		if (this._freeTimeData == null)
		{
			return;
		}
		// The buy time is read as milliseconds since 1970-01-01 and compared with UTC moved
		// forward nine hours. The cooldown in seconds may be adjusted by the union bonus before
		// the comparison.
		System.DateTime now = System.DateTime.UtcNow.AddHours(9.0);
		System.DateTime buyTime = new System.DateTime(1970, 1, 1).AddMilliseconds(this._freeTimeData._buyTime);
		System.TimeSpan timeSpan = now - buyTime;
		int coolTime = this._data._freeSaleCoolTime;
		coolTime = UnionManager.CalcUnionValue(coolTime, DesignUnionLevel.FunctionType.Free_Gacha_Time, 0);
		if (timeSpan.TotalSeconds >= coolTime)
		{
			return;
		}
		// With a cooldown of 3600 and 1000.7 seconds elapsed, the elapsed time truncates to 1000
		// and 2600 seconds remain.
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
		if (this._freeTime == null || this._costLabel == null)
		{
			return;
		}
		// Above one hour the label formats whole hours with string 62007, so 7200 gives 2.
		// Otherwise it formats whole minutes with 62008, so 2600 gives 43, and the last minute
		// shows 0.
		if (this._freeGachaCoolTime > 0f)
		{
			this._freeTime.gameObject.SetActive(true);
			this._freeTime.text = this._freeGachaCoolTime.ToString();
			if (this._freeGachaCoolTime > 3600f)
			{
				this._freeTime.text = string.Format(TableManager.String(62007), (int)this._freeGachaCoolTime / 3600);
			}
			else
			{
				this._freeTime.text = string.Format(TableManager.String(62008), (int)this._freeGachaCoolTime / 60);
			}
			this._costLabel.text = string.Format("{0:N0}", this._data._price);
			// The countdown drops by the frame time and is clamped at zero. From the next frame
			// the else branch runs: the timer hides and the cost label shows string 60018 instead
			// of the price.
			this._freeGachaCoolTime -= UnityEngine.Time.deltaTime;
			if (this._freeGachaCoolTime < 0f)
			{
				this._freeGachaCoolTime = 0f;
			}
		}
		else
		{
			this._freeTime.gameObject.SetActive(false);
			this._costLabel.text = TableManager.String(60018);
		}
	}

	/// <summary>
	/// Registered in InitData. The ProbabilityInfo child opens the odds popup; any other button
	/// tries a purchase.
	/// </summary>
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
	/// A full character roster blocks even a free draw. A ready free draw (no record, or the
	/// cooldown has passed) returns true before any funds are read. Otherwise sale type 1 is paid
	/// from gold and every other type from cash plus event cash.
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
		// A non-empty message means the check failed. A gold shortfall gets a one-button box; a
		// cash shortfall gets a two-button box whose callback can move to the cash tab.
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
	/// Only Yes switches an already open shop popup to the cash tab. The message box closes on
	/// either button.
	/// </summary>
	private void callbackCashShop(UnityEngine.GameObject obj, UIButton btn)
	{
		if (btn.gameObject.name.Equals("Yes"))
		{
			PopupShop popupScript = PopupManager.Instance.GetPopupScript<PopupShop>(PopupManager.PopupType.Shop);
			if (null != popupScript)
			{
				popupScript.ChangeTab(PopupShop.Tab.TabCash);
			}
		}
		MsgBox.Instance.Close(obj);
	}
}
