/// <summary>
/// Loads the given link in this object's UniWebView component and shows it; without the component,
/// the Load call throws.
/// </summary>
public class PopupUniWebView : PopupBase
{
	public void InitPopup(string link, object param)
	{
		UniWebView webView = gameObject.GetComponent<UniWebView>();
		webView.Load(link);
		webView.Show();
	}
}
