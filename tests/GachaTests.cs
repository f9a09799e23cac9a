/*
 * Drives the character gacha screens through the engine test harness. Static helpers set up
 * inventory cooldowns, purchase counts and money on the live game data, then build shop offers,
 * list buttons, promotion images and result popups. Each test taps or clicks these and checks
 * labels, open popups and on-screen messages. Tests that need a server call StartServer first, so
 * posted requests collect in _server.Posts and image files can be served from its folder.
 * Cooldowns are stored relative to the current clock, so tests that advance time with Run depend
 * on the displays being recomputed as frames pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using P = PopupManager.PopupType;

public class GachaTests : EngineTest
{
	static DesignCharacterGacha G(int i) { return TableManager.Instance.GetDesignGatcha(i); }
	static string S(int id) { return TableManager.String(id); }
	static string S(int id, object arg) { return string.Format(S(id), arg); }
	static GameData Data { get { return Global.Instance._GameData; } }
	static Inventory Inv { get { return Global.Instance.GetInventory(); } }
	static UIPanel Box { get { return Open<UIPanel>(P.MsgBox); } }
	static bool On(Component c, string path) { return c.transform.Find(path).gameObject.activeSelf; }
	static void Tap(Component c) { c.gameObject.SendMessage("OnClick"); }
	/// <summary>
	/// Returns null when the InstanceMsg child for that position is inactive, so an assert against
	/// null means no message was shown there.
	/// </summary>
	static string Msg(InstanceMsg.Position p) { return On(InstanceMsg.Instance, p.ToString()) ? Label(InstanceMsg.Instance, p.ToString()) : null; }
	static Texture Tex(Component c) { return c.GetComponent<UITexture>().mainTexture; }
	/// <summary>
	/// Builds the exact request body the buy paths are expected to post; Body(2, false) gives
	/// {"_gachaId":2,"_isFree":false}.
	/// </summary>
	static string Body(int gacha, bool free) { return "{\"_gachaId\":" + gacha + ",\"_isFree\":" + (free ? "true" : "false") + "}"; }
	/// <summary>
	/// Zero remaining purchases uses its own string 60944; any other count is formatted into 60943.
	/// </summary>
	static string Limit(int left) { return left == 0 ? S(60944) : S(60943, left); }

	// The free draw used this many seconds ago on the server's UTC+9 clock (negative: never).
	static void Used(int gacha, double ago)
	{
		// A negative value leaves the list untouched, so no free-draw record exists for that
		// gacha. Otherwise the stamp is milliseconds since 1970 on a UTC+9 clock, moved back by
		// ago seconds; ago 86400 stamps exactly one day earlier.
		if (ago >= 0)
			Inv._gachaFreeTimeList[gacha] = new GetGachaCharacterFreeTimeParamOutputData { _buyTime = (long)((DateTime.UtcNow.AddHours(9) - new DateTime(1970, 1, 1)).TotalMilliseconds - ago * 1000) };
	}

	static void Bought(int gacha, int count)
	{
		// A negative count records no purchase entry at all, which the limit tests treat
		// differently from a count of zero.
		if (count >= 0)
			Inv._gatchaBuyCountList[gacha] = new GetGatchaBuyCountData { _buyCount = count };
	}

	static void Money(long gold, long gems)
	{
		Data._gold = gold;
		// Gems are split across two balances: 299 gives _cash 149 and _eventCash 150, so the tests
		// exercise the sum rather than one field.
		Data._cash = gems / 2;
		Data._eventCash = gems - gems / 2;
	}

	static Transform Offer(int gacha)
	{
		PopupShopGatcha shop = Show<PopupShopGatcha>(P.ShopGatcha);
		shop.SelectButton(G(gacha));
		// Selecting the gacha on the shop popup fills its Offer panel, which the tests then read
		// and tap.
		return shop.transform.Find("Offer");
	}

	static Component Button(int gacha)
	{
		// Each call parents a fresh button under a new Root object, so earlier buttons stay in the
		// scene but are never reused.
		CompCharacterGatchaButton b = NGUITools.AddChild(new GameObject("Root"), ResManager.GetObject("Prefab/Object/", "Prefab_CharacterGatchaButton")).GetComponent<CompCharacterGatchaButton>();
		b.InitData(G(gacha));
		return b;
	}

	/// <summary>
	/// The clickable promotion component sits on the Img child of the list item prefab, not on the
	/// prefab root.
	/// </summary>
	static CompShopGatchaPromotion Promo() { return NGUITools.AddChild(new GameObject("Root"), ResManager.GetObject("Prefab/Object/", "Prefab_ShopGatchaListItem")).transform.Find("Img").GetComponent<CompShopGatchaPromotion>(); }

	[Fact]
	public void OfferShowsAndOpensConfirmAndProbability()
	{
		Transform offer = Offer(1);
		// Gacha 1 with no free draw recorded shows the free-cost string 60018 and a probability
		// link.
		Assert.Equal(S(910001), Label(offer, "Name"));
		Assert.Equal(S(60018), Label(offer, "Cost/Label"));
		Assert.True(On(offer, "ProbabilityInfo"));
		Tap(offer);
		Assert.NotNull(Open<PopupShopGatchaConfirm>(P.ShopGatchaConfirm));
		Click(offer, "ProbabilityInfo");
		Assert.NotNull(Open<PopupShopGatchaProbability>(P.ShopGatchaProbability));
	}

	[Theory]
	[InlineData(1, 0, -1, "Free", null)]
	[InlineData(1, 1, 0, "1,000", "h21")]
	[InlineData(1, 0, 86400, "Free", null)]
	[InlineData(4, 0, -1, "2,000", null)]
	public void OfferShowsPriceFreeTextAndCooldown(int gacha, int union, int usedAgo, string cost, string wait)
	{
		// Union level is set before the offer is built because the cooldown text read below
		// depends on it. With union 1, a draw used 0 seconds ago shows 21 in the hour string. For
		// union 0, a draw used 86400 seconds ago is already free again.
		Data._unionLevel = union;
		Used(gacha, usedAgo);
		Transform offer = Offer(gacha);
		Assert.Equal(cost == "Free" ? S(60018) : cost, Label(offer, "Cost/Label"));
		Assert.Equal(wait != null, On(offer, "FreeTime"));
		if (wait != null)
			Assert.Equal(S(wait[0] == 'h' ? 62007 : 62008, int.Parse(wait.Substring(1))), Label(offer, "FreeTime"));
		// Only gacha 1 exposes the probability link on the offer panel.
		Assert.Equal(gacha == 1, On(offer, "ProbabilityInfo"));
	}

	[Fact]
	public void OfferCountsDownEachFrame()
	{
		// Leaves 3605 seconds of a one-day cooldown. The first label shows 1 in the hour string,
		// and six seconds later 3599 seconds remain, shown as 59 in the other string.
		Used(1, 86400 - 3605);
		Transform offer = Offer(1);
		Assert.Equal(S(62007, 1), Label(offer, "FreeTime"));
		Run(6);
		Assert.Equal(S(62008, 59), Label(offer, "FreeTime"));
		// Two seconds left: after three simulated seconds the countdown must hide itself and
		// restore the free cost text.
		Used(1, 86400 - 2);
		offer = Offer(1);
		Run(3);
		Assert.False(On(offer, "FreeTime"));
		Assert.Equal(S(60018), Label(offer, "Cost/Label"));
	}

	[Theory]
	[InlineData(false, 1, true, -1, 9999, 9999, 52740)]
	[InlineData(false, 1, false, -1, 0, 0, 0)]
	[InlineData(false, 1, false, 0, 999, 9999, 53503)]
	[InlineData(false, 1, false, 0, 1000, 0, 0)]
	[InlineData(false, 2, false, -1, 9999, 299, 60010)]
	[InlineData(false, 2, false, -1, 0, 300, 0)]
	[InlineData(true, 1, true, -1, 9999, 9999, 52740)]
	[InlineData(true, 1, false, -1, 0, 0, 0)]
	[InlineData(true, 1, false, 0, 999, 9999, 53503)]
	[InlineData(true, 1, false, 0, 1000, 0, 0)]
	[InlineData(true, 3, false, -1, 9999, 499, 60010)]
	[InlineData(true, 3, false, -1, 0, 500, 0)]
	public void DrawClickChecksSlotsFreeDrawAndMoney(bool button, int gacha, bool full, int usedAgo, long gold, long gems, int msg)
	{
		// A zero character cap makes the slot check fail before any price or free-draw check.
		if (full)
			Data._maxCharacterCount = 0;
		Used(gacha, usedAgo);
		Money(gold, gems);
		Tap(button ? Button(gacha) : Offer(gacha));
		// msg 0 means every check passed and the confirm popup opened. Any nonzero id means it
		// must not open.
		Assert.Equal(msg == 0, Open<PopupShopGatchaConfirm>(P.ShopGatchaConfirm) != null);
		// 52740 is the only id shown as a centered instant message. Higher ids appear in the
		// message box instead.
		Assert.Equal(msg == 52740 ? S(msg) : null, Msg(InstanceMsg.Position.Center));
		Assert.Equal(msg > 52740 ? S(msg) : null, Box == null ? null : Label(Box, "Label"));
		if (Box != null)
			Assert.Equal(msg == 60010, On(Box, "No"));
	}

	[Fact]
	public void GemShortfallYesGoesToCashTab()
	{
		PopupShop shop = Show<PopupShop>(P.Shop);
		// With the starting money, gacha 2 is unaffordable, so a box appears. Yes switches the
		// already open shop to its cash tab and closes the box.
		Tap(Offer(2));
		Click(Box, "Yes");
		Assert.True(On(shop, "TabCash"));
		Assert.Null(Box);
		PopupManager.Instance.Close(shop.gameObject);
		// The list button path must reach the same cash tab, here by opening the shop itself since
		// it was just closed.
		Tap(Button(2));
		Click(Box, "Yes");
		Assert.True(On(Open<PopupShop>(P.Shop), "TabCash"));
		Assert.Null(Box);
	}

	[Fact]
	public void ButtonShowsOfferAndOpensConfirmAndProbability()
	{
		// Three of gacha 2's purchases are recorded. The theory below shows 5 bought leaves 0 and
		// no record leaves 5, so Limit(2) is expected here.
		Bought(2, 3);
		Data._cash = 300;
		Component b = Button(2);
		Assert.Equal(S(910002), Label(b, "Label"));
		Assert.Equal("300", Label(b, "Cost/Label"));
		Assert.Equal(Limit(2), Label(b, "LimitLabel"));
		Assert.Equal("resourceicon-gem", b.transform.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
		Tap(b);
		Assert.NotNull(Open<PopupShopGatchaConfirm>(P.ShopGatchaConfirm));
		Click(b, "ProbabilityInfo");
		Assert.NotNull(Open<PopupShopGatchaProbability>(P.ShopGatchaProbability));
	}

	[Fact]
	public void ButtonTurnsToFreeTextWhenTheCooldownEnds()
	{
		Used(1, 86400 - 2);
		Component b = Button(1);
		// The 1,000 price shows while two seconds of cooldown remain; three simulated seconds
		// later the label switches to the free text.
		Assert.Equal("1,000", Label(b, "Cost/Label"));
		Run(3);
		Assert.Equal(S(60018), Label(b, "Cost/Label"));
	}

	[Theory]
	[InlineData(1, -1, -1, "Free", "gold", null)]
	[InlineData(1, -1, 0, "1,000", "gold", null)]
	[InlineData(2, -1, -1, "300", "gem", 5)]
	[InlineData(2, 5, -1, "300", "gem", 0)]
	[InlineData(3, -1, -1, "500", "gem", null)]
	public void ButtonShowsLimitIconAndFreeText(int gacha, int bought, int usedAgo, string cost, string icon, int? left)
	{
		Bought(gacha, bought);
		Used(gacha, usedAgo);
		Component b = Button(gacha);
		Assert.Equal(cost == "Free" ? S(60018) : cost, Label(b, "Cost/Label"));
		Assert.Equal("resourceicon-" + icon, b.transform.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(left != null, On(b, "LimitLabel"));
		if (left != null)
			Assert.Equal(Limit(left.Value), Label(b, "LimitLabel"));
	}

	[Fact]
	public void ConfirmShowsOfferAndBuySendsRequest()
	{
		// The button image is served from the server folder. The test waits for the texture before
		// buying so loading does not interfere with the request.
		File.WriteAllBytes(Path.Combine(StartServer(), "gacha1_button.png"), Png(2, 2));
		PopupShopGatchaConfirm p = Show<PopupShopGatchaConfirm>(P.ShopGatchaConfirm);
		p.InitPopup(G(1));
		Assert.Equal(S(910001), Label(p, "Name"));
		Assert.Equal(S(910101), Label(p, "LongDesc"));
		Assert.Equal(S(60018), Label(p, "Cost"));
		Assert.Equal("resourceicon-gold", p.transform.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
		Assert.False(On(p, "LimitLabel"));
		Component img = p.transform.Find("ItemIcon").GetComponentsInChildren<CompShopGatchaPromotion>(true)[0];
		RunUntil(delegate { return Tex(img) != null; });
		Click(p, "Buy");
		RunUntil(delegate { return _server.Posts.Count == 1; });
		Assert.Equal("WWWGachaCharacter", _server.Posts[0]._path);
		// With no free draw recorded, gacha 1 posts with _isFree true.
		Assert.Equal(Body(1, true), _server.Posts[0]._body);
		Click(p, "Name/ProbabilityInfo");
		Assert.NotNull(Open<PopupShopGatchaProbability>(P.ShopGatchaProbability));
		Click(p, "Close");
		Assert.Null(Open<PopupShopGatchaConfirm>(P.ShopGatchaConfirm));
	}

	[Theory]
	[InlineData(2, 3, -1, 0, "300", "gem", 2, false, false)]
	[InlineData(2, 5, -1, 0, "300", "gem", 0, false, null)]
	[InlineData(1, -1, 0, 0, "1,000", "gold", null, true, false)]
	[InlineData(1, -1, 86398, 3, "Free", "gold", null, false, true)]
	public void ConfirmShowsLimitAndCountdownAndBuysWithFreeFlag(int gacha, int bought, int usedAgo, float run, string cost, string icon, int? left, bool wait, bool? free)
	{
		StartServer();
		Bought(gacha, bought);
		Used(gacha, usedAgo);
		PopupShopGatchaConfirm p = Show<PopupShopGatchaConfirm>(P.ShopGatchaConfirm);
		p.InitPopup(G(gacha));
		Run(run);
		Assert.Equal(cost == "Free" ? S(60018) : cost, Label(p, "Cost"));
		Assert.Equal("resourceicon-" + icon, p.transform.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(left != null, On(p, "LimitLabel"));
		if (left != null)
			Assert.Equal(Limit(left.Value), Label(p, "LimitLabel"));
		Assert.Equal(wait, On(p, "FreeTime"));
		if (wait)
			Assert.Equal(S(62007, 24), Label(p, "FreeTime"));
		Click(p, "Buy");
		// A null free flag marks the sold-out row: bought 5 leaves limit 0, Buy shows top message
		// 60945 and nothing is posted.
		if (free == null)
		{
			Assert.Equal(S(60945), Msg(InstanceMsg.Position.Top));
			Wait();
			Assert.Empty(_server.Posts);
		}
		else
		{
			RunUntil(delegate { return _server.Posts.Count == 1; });
			Assert.Equal(Body(gacha, free.Value), _server.Posts[0]._body);
		}
	}

	[Fact]
	public void ProbabilityShowsGradeAndCharacterShares()
	{
		PopupShopGatchaProbability p = Show<PopupShopGatchaProbability>(P.ShopGatchaProbability);
		p.InitPopup(G(1));
		Assert.Equal(S(60903, S(910001)), Label(p, "ProductName"));
		string[] grades = { "Novice", "Expert", "Elite", "Master" };
		// Grade shares per slot add to 100 for the normal slot (95 + 5) and to 99.999 for the last
		// slot (97.666 + 2.333), as shown with three decimals.
		string[] normal = { "95", "5", "-", "-" }, last = { "-", "97.666", "2.333", "-" };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(normal[i] == "-" ? "-" : S(60938, normal[i]), Label(p, "RankProbability/NormalSlot/" + grades[i] + "Normal"));
			Assert.Equal(last[i] == "-" ? "-" : S(60938, last[i]), Label(p, "RankProbability/LastSlot/" + grades[i] + "Last"));
		}
		// Id, job grade name, normal and last share.
		string[][] rows = { new[] { "1001", "930011", "50", "-" }, new[] { "1002", "930021", "5", "64.333" }, new[] { "1003", "930031", "-", "2.333" }, new[] { "1005", "930011", "30", "-" }, new[] { "1006", "930021", "-", "33.333" }, new[] { "1007", "930011", "15", "-" } };
		List<Transform> shown = new List<Transform>();
		// Inactive grid children are skipped, so the expected rows must match the active entries
		// in order. The normal-slot column sums per grade: Novice 50 + 30 + 15 = 95, Expert 5.
		foreach (Transform t in p.transform.Find("CharacterProbability/ScrollView/Grid"))
			if (t.gameObject.activeSelf)
				shown.Add(t);
		Assert.Equal(rows.Length, shown.Count);
		for (int i = 0; i < rows.Length; i++)
		{
			string[] r = rows[i];
			Assert.Equal(r[0], shown[i].name);
			Assert.Equal(S(60909, S(TableManager.Instance.GetDesignCharacter(int.Parse(r[0]))._name)), Label(shown[i], "NameLabel"));
			Assert.Equal(S(60910, S(int.Parse(r[1]))), Label(shown[i], "RankLabel"));
			Assert.Equal(r[2] == "-" ? "-" : S(60911, r[2]), Label(shown[i], "NormalSlotLabel"));
			Assert.Equal(r[3] == "-" ? "-" : S(60912, r[3]), Label(shown[i], "LastSlotLabel"));
		}
	}

	static PopupCharacterGachaResult Result(int character, int gacha)
	{
		SceneManager.LoadScene("Gatcha");
		// The short run lets the Gatcha scene finish loading before the popup is shown on top of
		// it.
		Run(0.1f);
		PopupCharacterGachaResult p = Show<PopupCharacterGachaResult>(P.CharacterGachaResult);
		p.InitPopup(new Character { _designId = character, _grade = 3 }, gacha);
		return p;
	}

	[Fact]
	public void ResultShowsCharacterAndOneMoreSendsOnce()
	{
		StartServer();
		Money(0, 300);
		PopupCharacterGachaResult p = Result(1003, 2);
		// A grade 3 character's name is wrapped in NGUI color markup, and the animation name ends
		// in _3.
		Assert.Equal("[53a8ff]" + S(921003) + "[-]", Label(p, "Label"));
		Assert.Equal("300", Label(p, "Onemore/Cost"));
		Assert.Equal("resourceicon-gem", p.transform.Find("Onemore/ButtonImg/Icon").GetComponent<UISprite>().spriteName);
		Assert.Contains("Animation.Play Ani_CharacterGachaResult_3", EngineLoop.Log);
		Run(0.1f);
		Assert.NotEqual(0f, Camera.main.transform.localPosition.x);
		Click(p, "Onemore");
		// The second click must not send a second request: exactly one post with _isFree false
		// reaches the server.
		Click(p, "Onemore");
		RunUntil(delegate { return _server.Posts.Count == 1; });
		Wait();
		Assert.Single(_server.Posts);
		Assert.Equal(Body(2, false), _server.Posts[0]._body);
		Click(p, "Close");
		// Closing flags a return to the gacha and switches to the Shop scene.
		Assert.True(Data._isGotoGatcha);
		Assert.Equal("Shop", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(1002, 2, 5, false, 9999, "_2_1", 60945)]
	[InlineData(1004, 2, 4, true, 9999, "_4", 52740)]
	[InlineData(1001, 1, -1, false, 999, "_1", 53503)]
	[InlineData(1005, 3, -1, false, 499, "_1", 60010)]
	public void ResultRefusesOneMoreAndClose1btnGoesToShop(int character, int gacha, int bought, bool full, long money, string sequence, int msg)
	{
		StartServer();
		Bought(gacha, bought);
		// The same value feeds gold and gems, so 999 fails the 1,000 gold price of gacha 1, and
		// 499 (split 249/250) fails gacha 3's 500 gem price.
		Money(money, money);
		if (full)
			Data._maxCharacterCount = 0;
		PopupCharacterGachaResult p = Result(character, gacha);
		Assert.Contains("Animation.Play Ani_CharacterGachaResult" + sequence, EngineLoop.Log);
		Assert.Equal(gacha == 1 ? "1,000" : G(gacha)._price.ToString(), Label(p, "Onemore/Cost"));
		Assert.Equal(gacha == 1 ? "resourceicon-gold" : "resourceicon-gem", p.transform.Find("Onemore/ButtonImg/Icon").GetComponent<UISprite>().spriteName);
		Run(0.1f);
		// Of these rows only character 1004 moves the camera off x = 0.
		Assert.Equal(character == 1004, Camera.main.transform.localPosition.x != 0f);
		Click(p, "Onemore");
		Assert.Equal(msg == 60945 ? S(msg) : null, Msg(InstanceMsg.Position.Top));
		Assert.Equal(msg == 52740 ? S(msg) : null, Msg(InstanceMsg.Position.Center));
		// Ids strictly between 52740 and 60945 are shown in the message box. The other two go to
		// the top or center instant message.
		Assert.Equal(msg < 60945 && msg > 52740 ? S(msg) : null, Box == null ? null : Label(Box, "Label"));
		if (msg == 60010)
		{
			Click(Box, "Yes");
			// Yes on the 60010 box opens the quick shop list with type 2 rather than the main
			// shop.
			Assert.Equal(2, Open<PopupQuickShopList>(P.QuickShopList)._type);
		}
		Wait();
		Assert.Empty(_server.Posts);
		Click(p, "Close1btn");
		Assert.True(Data._isGotoGatcha);
		Assert.Equal("Shop", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GatchaPromotionDownloadsKeepsAndSelectsOffer()
	{
		File.WriteAllBytes(Path.Combine(StartServer(), "gacha2_banner.png"), Png(5, 6));
		PopupShopGatcha shop = Show<PopupShopGatcha>(P.ShopGatcha);
		CompShopGatchaPromotion img = Promo();
		img.InitBanner(G(2));
		Tap(img);
		// Tapping before the banner has loaded selects nothing, so the offer name stays empty.
		Assert.Equal("", Label(shop, "Offer/Name"));
		RunUntil(delegate { return Tex(img) != null; });
		Run(0.1f);
		Assert.Equal(5, Tex(img).width);
		// After loading, the texture is cached in DataContainer under the banner URL and written
		// to persistentDataPath, which the next test reads back.
		Assert.Same(Tex(img), DataContainer.Instance.GetData(G(2)._bannerUrl));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gacha2_banner.png")));
		Tap(img);
		Assert.Equal(S(910002), Label(shop, "Offer/Name"));
	}

	[Fact]
	public void GatchaPromotionTakesMemoryThenFileAndSkipsEmptyUrl()
	{
		PopupShopGatcha shop = Show<PopupShopGatcha>(P.ShopGatcha);
		Texture2D kept = new Texture2D(7, 7, TextureFormat.RGBA32, false);
		DataContainer.Instance.AddData(G(2)._buttonUrl, kept);
		CompShopGatchaPromotion a = Promo();
		a.InitButton(G(2));
		// A texture already in DataContainer is used at once, with no frame needed.
		Assert.Same(kept, Tex(a));
		Tap(a);
		Assert.Equal(S(910002), Label(shop, "Offer/Name"));
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "gacha1_banner.png"), Png(3, 4));
		CompShopGatchaPromotion b = Promo();
		b.InitBanner(G(1));
		// A file in persistentDataPath is loaded during InitBanner itself and then cached under
		// the banner URL.
		Assert.Equal(3, Tex(b).width);
		Assert.Same(Tex(b), DataContainer.Instance.GetData(G(1)._bannerUrl));
		Tap(b);
		Assert.Equal(S(910001), Label(shop, "Offer/Name"));
		CompShopGatchaPromotion c = Promo();
		c.InitBanner(G(3));
		c.InitButton(G(3));
		Run(1);
		// Gacha 3 gets no texture even after a second, and tapping it keeps gacha 1 selected.
		Assert.Null(Tex(c));
		Tap(c);
		Assert.Equal(S(910001), Label(shop, "Offer/Name"));
	}

	[Theory]
	[InlineData(Option.Language.English, "promotion_en.png", true, true)]
	[InlineData(Option.Language.Chinese, "promotion_cn.png", true, true)]
	[InlineData(Option.Language.Korean, "promotion.png", false, true)]
	[InlineData(Option.Language.Korean, "promotion.png", true, false)]
	public void ShopPromotionByLanguageOpensLinkOnDevice(Option.Language language, string file, bool device, bool link)
	{
		string folder = StartServer();
		foreach (string f in new[] { "promotion_en.png", "promotion_cn.png", "promotion.png" })
			File.WriteAllBytes(Path.Combine(folder, f), Png(f == file ? 9 : 1, 1));
		if (!link)
			((Dictionary<string, string>)typeof(Global).GetField("_environmentConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.Instance)).Remove("PROMOTION_LINK");
		Option.SetLanguage(language);
		Application.isMobilePlatform = device;
		Transform promo = Show<PopupShop>(P.Shop).transform.Find("Promotion");
		Tap(promo);
		// A tap before the image loads must not open the web view.
		Assert.Null(Open<PopupUniWebView>(P.WebView));
		RunUntil(delegate { return Tex(promo) != null; });
		Run(0.1f);
		Assert.Equal(9, Tex(promo).width);
		Assert.Equal(link, promo.GetComponent<UIButton>().isEnabled);
		Tap(promo);
		UniWebView web = Open<UniWebView>(P.WebView);
		// The web view opens only on a mobile platform with a link configured. Off device the
		// button is still enabled but does nothing.
		Assert.Equal(device && link, web != null);
		if (web != null)
		{
			Assert.Equal(Global.Instance.GetEnvironmentConfig("PROMOTION_LINK"), web.url);
			Assert.True(web.isShown);
		}
	}
}
