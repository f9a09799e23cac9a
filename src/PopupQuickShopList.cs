/// <summary>
/// Quick shop of one product type, e.g. 2 for gems.
/// </summary>
public class PopupQuickShopList : PopupBase
{
	public int _type;

	public static void QuickShop(int type)
	{
		PopupQuickShopList popup = PopupManager.Instance.Show<PopupQuickShopList>(PopupManager.PopupType.QuickShopList, Define.PopupAnimation.Open, true);
		popup._type = type;
	}
}
