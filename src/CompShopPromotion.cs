/// <summary>
/// Shows a promotion image downloaded from a language-specific URL in the environment config. On
/// mobile platforms, a tap opens the configured link in a web view popup. Awake clears the texture,
/// schedules the download after 0.1 seconds and registers the click handler, and Update marks
/// Finish once the texture arrives.
/// </summary>
public class CompShopPromotion : UnityEngine.MonoBehaviour
{
	private UITexture _tex;

	private UIButton _btn;

	private CompShopPromotion.State _state;

	private string _linkID = string.Empty;

	private void Awake()
	{
		this._tex = base.gameObject.GetComponent<UITexture>();
		this._tex.mainTexture = null;
		this._btn = base.gameObject.GetComponent<UIButton>();
		base.Invoke("StartPromotionDownload", 0.1f);
		SceneDirector.BuildButtonMessage(base.gameObject, this, "Message");
	}

	private void Update()
	{
		if (this._state == CompShopPromotion.State.None)
		{
			return;
		}
		if (this._state == CompShopPromotion.State.Start && this._tex.mainTexture != null)
		{
			this._state = CompShopPromotion.State.Finish;
		}
	}

	private void StartPromotionDownload()
	{
		string url = string.Empty;
		Option.Language language = Option.GetLanguage();
		// English and Chinese have their own config keys; every other language uses the default
		// key.
		if (language == Option.Language.English)
		{
			url = Global.Instance.GetEnvironmentConfig("PROMOTION_URL_ENGLISH");
		}
		else if (language == Option.Language.Chinese)
		{
			url = Global.Instance.GetEnvironmentConfig("PROMOTION_URL_CHINESE");
		}
		else
		{
			url = Global.Instance.GetEnvironmentConfig("PROMOTION_URL");
		}
		this._linkID = Global.Instance.GetEnvironmentConfig("PROMOTION_LINK");
		// The button is enabled only when a link ID is configured; an empty one disables it.
		this._btn.isEnabled = (this._linkID.Length > 0);
		DownLoadTexture.Instance.Add(url, this._tex, false);
		this._state = CompShopPromotion.State.Start;
	}

	/// <summary>
	/// Taps are ignored off mobile platforms and until the image has loaded.
	/// </summary>
	public void Message(UIButton btn)
	{
		if (!UnityEngine.Application.isMobilePlatform)
		{
			return;
		}
		if (this._state != CompShopPromotion.State.Finish)
		{
			return;
		}
		PopupUniWebView popupUniWebView = PopupManager.Instance.Show<PopupUniWebView>(PopupManager.PopupType.WebView, Define.PopupAnimation.None, true);
		popupUniWebView.InitPopup(this._linkID, null);
	}

	public enum State
	{
		None,
		Start,
		Finish
	}
}
