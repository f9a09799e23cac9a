/// <summary>
/// Puts a gacha promotion image, either banner or button art, on this object's UITexture. Once the
/// image is showing, a click asks the shop gacha popup to select that gacha. InitButton and
/// InitBanner first try a texture already held in memory, then a cached file under
/// persistentDataPath, and otherwise schedule StartPromotionDownload. Update moves _state from
/// Start to Finish when the downloaded texture arrives, and clicks before Finish are ignored.
/// </summary>
public class CompShopGatchaPromotion : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// None until a texture is found or a download is scheduled, Start while the download runs,
	/// Finish once a texture is shown. It is public, so other code can read it.
	/// </summary>
	public CompShopGatchaPromotion.State _state;

	private UITexture _tex;

	private DesignCharacterGacha _designCharacterGatch;

	private CompShopGatchaPromotion.ImageType _imageType;

	private void Awake()
	{
		this._tex = base.gameObject.GetComponent<UITexture>();
		// The texture is cleared here so Update can tell when a download assigns one.
		this._tex.mainTexture = null;
	}

	public void InitButton(DesignCharacterGacha designCharacterGatch, bool enabledLink = true)
	{
		if (designCharacterGatch == null)
		{
			return;
		}
		this._designCharacterGatch = designCharacterGatch;
		// With an empty URL the state stays None, the image stays empty and no click handler is
		// registered.
		if (this._designCharacterGatch._buttonUrl.Length == 0)
		{
			return;
		}
		this._imageType = CompShopGatchaPromotion.ImageType.Button;
		string filePath = string.Empty;
		UnityEngine.Texture2D downloadTexture = ResManager.GetDownloadTexture(this._designCharacterGatch._buttonUrl);
		if (null != downloadTexture)
		{
			this._tex.mainTexture = downloadTexture;
			this._state = CompShopGatchaPromotion.State.Finish;
		}
		else if (DownLoadTexture.Instance.GetFullFileUrl(UnityEngine.Application.persistentDataPath, this._designCharacterGatch._buttonUrl, out filePath))
		{
			// The cached file is decoded into a 1x1 texture that LoadImage resizes, then stored in
			// DataContainer under its URL.
			byte[] data = System.IO.File.ReadAllBytes(filePath);
			UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(1, 1, UnityEngine.TextureFormat.RGBA32, false);
			texture2D.LoadImage(data);
			this._tex.mainTexture = texture2D;
			DataContainer.Instance.AddData(this._designCharacterGatch._buttonUrl, texture2D);
			this._state = CompShopGatchaPromotion.State.Finish;
		}
		else
		{
			// The download starts after 0.1 seconds through Invoke and uses the _imageType set
			// above to pick its URL.
			base.Invoke("StartPromotionDownload", 0.1f);
		}
		// Passing false shows the image without making it clickable.
		if (enabledLink)
		{
			SceneDirector.BuildButtonMessage(base.gameObject, this, "Message");
		}
	}

	public void InitBanner(DesignCharacterGacha designCharacterGatch)
	{
		if (designCharacterGatch == null)
		{
			return;
		}
		this._designCharacterGatch = designCharacterGatch;
		if (this._designCharacterGatch._bannerUrl.Length == 0)
		{
			return;
		}
		this._imageType = CompShopGatchaPromotion.ImageType.Banner;
		string filePath = string.Empty;
		UnityEngine.Texture2D downloadTexture = ResManager.GetDownloadTexture(this._designCharacterGatch._bannerUrl);
		if (null != downloadTexture)
		{
			this._tex.mainTexture = downloadTexture;
			this._state = CompShopGatchaPromotion.State.Finish;
		}
		else if (DownLoadTexture.Instance.GetFullFileUrl(UnityEngine.Application.persistentDataPath, this._designCharacterGatch._bannerUrl, out filePath))
		{
			byte[] data = System.IO.File.ReadAllBytes(filePath);
			UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(1, 1, UnityEngine.TextureFormat.RGBA32, false);
			texture2D.LoadImage(data);
			this._tex.mainTexture = texture2D;
			DataContainer.Instance.AddData(this._designCharacterGatch._bannerUrl, texture2D);
			this._state = CompShopGatchaPromotion.State.Finish;
		}
		else
		{
			base.Invoke("StartPromotionDownload", 0.1f);
		}
		// A banner with a URL always registers the click handler.
		SceneDirector.BuildButtonMessage(base.gameObject, this, "Message");
	}

	public DesignCharacterGacha GetData()
	{
		return this._designCharacterGatch;
	}

	private void Update()
	{
		if (this._state == CompShopGatchaPromotion.State.None)
		{
			return;
		}
		if (this._state == CompShopGatchaPromotion.State.Start && this._tex.mainTexture != null)
		{
			this._state = CompShopGatchaPromotion.State.Finish;
		}
	}

	private void StartPromotionDownload()
	{
		string url = string.Empty;
		if (this._imageType == CompShopGatchaPromotion.ImageType.Banner)
		{
			url = this._designCharacterGatch._bannerUrl;
		}
		else if (this._imageType == CompShopGatchaPromotion.ImageType.Button)
		{
			url = this._designCharacterGatch._buttonUrl;
		}
		DownLoadTexture.Instance.Add(url, this._tex, true);
		// Setting Start lets Update watch for the texture the download assigns to _tex.
		this._state = CompShopGatchaPromotion.State.Start;
	}

	/// <summary>
	/// Public so the handler registered through BuildButtonMessage can call it. It does nothing
	/// while the image is still loading.
	/// </summary>
	public void Message(UIButton btn)
	{
		if (this._state != CompShopGatchaPromotion.State.Finish)
		{
			return;
		}
		PopupShopGatcha popupScript = PopupManager.Instance.GetPopupScript<PopupShopGatcha>(PopupManager.PopupType.ShopGatcha);
		if (null != popupScript)
		{
			popupScript.SelectButton(this._designCharacterGatch);
		}
	}

	public enum State
	{
		None,
		Start,
		Finish
	}

	public enum ImageType
	{
		None,
		Banner,
		Button
	}
}
