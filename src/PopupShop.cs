/// <summary>
/// The shop; each tab is a child object of the tab's name.
/// </summary>
public class PopupShop : PopupBase
{
	public enum Tab
	{
		TabCash,
	}

	public void InitPopup(Tab tab)
	{
		ChangeTab(tab);
	}

	public void ChangeTab(Tab tab)
	{
		foreach (Tab each in System.Enum.GetValues(typeof(Tab)))
		{
			transform.Find(each.ToString()).gameObject.SetActive(each == tab);
		}
	}
}
