/*
 * Drives the character combine, sealing, gacha-result and card-preview popups. Each test fills the
 * global inventory with Ch, opens a popup through the base test helpers, sends OnClick messages to
 * list cards and material slots, and checks labels, message boxes and the requests the local
 * server receives. Slots flattens the eight material slots into one string, so the slot layout and
 * its contents are checked in a single comparison.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Type = PopupManager.PopupType;

public class CharacterPopupTests : EngineTest
{
	static Character Ch(long idx, int id, int grade = 1, int level = 1, int enchant = 0)
	{
		Character c = new Character { _idx = idx, _designId = id, _grade = grade, _level = level, _enchantLevel = enchant };
		// Characters go straight into the global inventory, which the popups read when they build
		// their lists.
		Global.Instance.GetInventory()._characterList.Add(c);
		return c;
	}

	static void Pick(Component popup, int i) { popup.transform.Find("PositionList/CharacterList/ScrollView/Grid").GetChild(i).SendMessage("OnClick"); }

	/// <summary>
	/// The grid holds rows of four, so slot i is row i / 4 and column i % 4; for example, slot 5 is
	/// row 1, column 1.
	/// </summary>
	static Transform Slot(Component popup, int i) { return popup.transform.Find("Material/MaterialSet/GridCol").GetChild(i / 4).GetChild(i % 4); }

	static string Slots(Component popup)
	{
		string s = "";
		for (int i = 0; i < 8; i++)
		{
			BaseObject data = Slot(popup, i).GetComponent<CharacterCard>()._data;
			// '-' marks a hidden slot, '0' a shown empty one, and otherwise the character's _idx
			// is used, so "34------" means two shown slots holding 3 and 4.
			s += !Slot(popup, i).gameObject.activeSelf ? "-" : data == null ? "0" : data._idx.ToString();
		}
		return s;
	}

	static string Box() { return Label(Open<UIPanel>(Type.MsgBox), "Label"); }

	static void Yes() { Click(Open<UIPanel>(Type.MsgBox), "Yes"); }

	static string Msg(string position) { return Label(InstanceMsg.Instance, position); }

	static string S(int id) { return TableManager.String(id); }

	PopupCharacterCombine Combine()
	{
		PopupCharacterCombine popup = Show<PopupCharacterCombine>(Type.CharacterCombine);
		popup.InitPopup();
		return popup;
	}

	[Fact]
	public void CombineSendsTheMaterialsAndCloseRefreshesTheInfo()
	{
		StartServer();
		Ch(3, 1001, 1, 5, 2);
		Ch(4, 1001, 2, 7, 0);
		PopupCharacterInfo info = Show<PopupCharacterInfo>(Type.CharacterInfo);
		PopupCharacterCombine popup = Combine();
		Pick(popup, 0);
		Pick(popup, 1);
		// The first pick leaves only two slots shown, and both hold the picked characters in pick
		// order.
		Assert.Equal("34------", Slots(popup));
		Assert.Equal(string.Format(S(103353), S(930021)), Label(popup, "Material/Percent"));
		Click(popup, "Combine");
		Assert.Equal(S(53510), Box());
		Yes();
		RunUntil(delegate { return _server.Posts.Count == 1; });
		Assert.Equal("WWWCombineCharacter", _server.Posts[0]._path);
		// The body lists the materials in pick order, with grade, level and enchant level taken
		// from the inventory characters.
		Assert.Equal("{\"_listData\":[{\"_idx\":3,\"_characterId\":1001,\"_grade\":1,\"_level\":5,\"_enchantLevel\":2},{\"_idx\":4,\"_characterId\":1001,\"_grade\":2,\"_level\":7,\"_enchantLevel\":0}]}", _server.Posts[0]._body);
		Click(popup, "Close");
		Run(0.1f);
		Assert.Null(Open<PopupCharacterCombine>(Type.CharacterCombine));
		// Closing the combine popup shows the info popup's CharacterSpine again.
		Assert.True(info.transform.Find("CharacterSpine").gameObject.activeSelf);
	}

	[Fact]
	public void CombineSlotsFollowTheFirstPick()
	{
		Ch(1, 1001);
		Ch(2, 1002);
		Ch(3, 1001);
		Ch(4, 1001);
		PopupCharacterCombine popup = Combine();
		// Before any pick, all eight slots are shown empty and the rate label is blank.
		Assert.Equal("00000000", Slots(popup));
		Assert.Equal("", Label(popup, "Material/Percent"));
		Pick(popup, 0);
		Assert.Equal("10------", Slots(popup));
		Pick(popup, 1);
		// A character of another design is refused with a top message and is not selected.
		Assert.Equal(S(53598), Msg("Top"));
		Assert.Single(popup.getCharacterList().GetSelectedDictionary());
		Pick(popup, 2);
		Pick(popup, 3);
		// Design 1001 allows only two slots, so the fourth pick, idx 4, is left out and the
		// selection stays at two.
		Assert.Equal("13------", Slots(popup));
		Assert.Equal(2, popup.getCharacterList().GetSelectedDictionary().Count);
		Slot(popup, 0).SendMessage("OnClick");
		// Clicking a filled slot takes its character out and the rest shift forward: removing 1
		// leaves 3 in the first slot.
		Assert.Equal("30------", Slots(popup));
		Slot(popup, 0).SendMessage("OnClick");
		Assert.Equal("00000000", Slots(popup));
		Assert.Equal("", Label(popup, "Material/Percent"));
		Pick(popup, 1);
		// Once the selection is empty, the next first pick sets the layout again: design 1002
		// shows three slots and its own rate text.
		Assert.Equal("200-----", Slots(popup));
		Assert.Equal(string.Format(S(103353), S(930031)), Label(popup, "Material/Percent"));
	}

	[Fact]
	public void CombineTakesOneMaterialOfAGradeWithoutRule()
	{
		Ch(1, 1004);
		Ch(2, 1004);
		PopupCharacterCombine popup = Combine();
		Pick(popup, 0);
		Pick(popup, 1);
		// For design 1004 the first pick fills one slot while all eight stay shown, the second
		// pick is not placed, and Combine is refused.
		Assert.Equal("10000000", Slots(popup));
		Assert.Equal("", Label(popup, "Material/Percent"));
		Click(popup, "Combine");
		Assert.Equal(S(53600), Box());
	}

	[Fact]
	public void CombineChecksCountAndEquipment()
	{
		StartServer();
		Ch(1, 1001);
		Ch(2, 1001)._itemSlot5 = new Item { _designId = 9 };
		PopupCharacterCombine popup = Combine();
		// Combine is refused with too few materials, both after zero picks and after one; the loop
		// picks one more each time.
		for (int i = 0; i < 2; i++)
		{
			Click(popup, "Combine");
			Assert.Equal(S(53600), Box());
			Yes();
			Run(0.1f);
			Pick(popup, i);
		}
		Click(popup, "Combine");
		// With two materials, the equipped item on idx 2 brings a warning first, and accepting it
		// leads to the usual confirmation and the request.
		Assert.Equal(S(53540), Box());
		Yes();
		Run(0.1f);
		Assert.Equal(S(53510), Box());
		Yes();
		RunUntil(delegate { return _server.Posts.Count == 1; });
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CombineRefusesBusyOrLockedMaterials(bool locked)
	{
		StartServer();
		Ch(1, 1001);
		Character c = Ch(2, 1001);
		if (locked)
		{
			c._isLock = true;
		}
		else
		{
			Global.Instance.GetInventory()._exploreList.Add(2);
		}
		PopupCharacterCombine popup = Combine();
		Pick(popup, 0);
		Pick(popup, 1);
		Click(popup, "Combine");
		Yes();
		// Neither case may send a request; only the exploring character produces a centre message,
		// while a locked one leaves that message empty.
		Wait();
		Assert.Empty(_server.Posts);
		Assert.Equal(locked ? "" : S(53527), Msg("Center"));
	}

	PopupCharacterEnchantItem Sealing(UIButton btn = null)
	{
		PopupCharacterEnchantItem popup = Show<PopupCharacterEnchantItem>(Type.CharacterEnchantItem);
		popup.InitPopup(new Storage { _idx = 77 }, btn);
		return popup;
	}

	[Fact]
	public void SealingHandsTheChoiceToTheMail()
	{
		StartServer();
		Ch(5, 1001, 1, 1, 1);
		Ch(6, 1005);
		Show<PopupMail>(Type.Mail);
		PopupCharacterEnchantItem popup = Sealing(new GameObject("Receive").AddComponent<UIButton>());
		Assert.False(popup.transform.Find("NoCharacter").gameObject.activeSelf);
		// The stat text appears between 0.2 and 0.3 seconds after opening, not at once.
		EngineLoop.Step(0.2f);
		Assert.Equal("", Label(popup, "Info/MiddleInfo/StatLabel"));
		EngineLoop.Step(0.1f);
		Assert.Equal(S(52692), Label(popup, "Info/MiddleInfo/StatLabel"));
		Click(popup, "Enchant");
		Assert.Equal(S(53707), Box());
		Yes();
		RunUntil(delegate { return _server.Posts.Count == 1; });
		Assert.Equal("WWWRequestChoose", _server.Posts[0]._path);
		// The request names the storage passed to InitPopup and the first character, idx 5;
		// afterwards both the popup and the box are closed.
		Assert.Equal("{\"_storageIdx\":77,\"_characterIdx\":5}", _server.Posts[0]._body);
		Assert.Null(Open<PopupCharacterEnchantItem>(Type.CharacterEnchantItem));
		Assert.Null(Open<UIPanel>(Type.MsgBox));
	}

	[Theory]
	[InlineData(1001, 52692, 103013, 10, 2, 1)]
	[InlineData(1002, 52692, 103014, 12, 3, 1)]
	[InlineData(1005, 52693, 103015, 3, 2, 4)]
	[InlineData(1007, 52694, 103016, 3, 5, 2)]
	public void SealingShowsTheGainOfTheJobType(int id, int title, int detail, int a, int b, int c)
	{
		Ch(1, id);
		PopupCharacterEnchantItem popup = Sealing();
		Run(0.3f);
		Assert.Equal(S(title), Label(popup, "Info/MiddleInfo/StatLabel"));
		// The Stat label shows the sum of the three detail values, for example 10 + 2 + 1 = 13 for
		// design 1001.
		Assert.Equal(string.Format(S(52695), a + b + c), Label(popup, "Info/MiddleInfo/StatLabel/Stat"));
		Assert.Equal(string.Format(S(detail), a, b, c), Label(popup, "Info/MiddleInfo/StatDetail/Label"));
	}

	[Fact]
	public void SealingWithoutCharactersShowsNoCharacter()
	{
		PopupCharacterEnchantItem popup = Sealing();
		Run(0.3f);
		Assert.True(popup.transform.Find("NoCharacter").gameObject.activeSelf);
		Assert.False(popup.transform.Find("Info").gameObject.activeSelf);
		Click(popup, "Enchant");
		// Without characters, Enchant gives a top message and opens no confirmation box.
		Assert.Equal(S(53650), Msg("Top"));
		Assert.Null(Open<UIPanel>(Type.MsgBox));
	}

	[Fact]
	public void NewResultsPlayTheEffectThenShowTheNextOnClose()
	{
		PopupCharacter10GachaResult ten = Show<PopupCharacter10GachaResult>(Type.Character10GachaResult);
		PopupCharacterGet popup = Show<PopupCharacterGet>(Type.CharacterGet);
		popup.InitPopup(new List<BaseObject> { new Character { _idx = 1, _designId = 1001, _grade = 2 }, new Monster { _idx = 2, _designId = 5002 } });
		Assert.Equal("[6cff6c]" + S(921001) + "[-]", Label(popup, "Label"));
		Assert.NotNull(Open<PopupCharacterGetFx>(Type.CharacterGetFx));
		// The effect popup opens with the first result and is gone within 0.5 seconds, and the
		// result animation is logged exactly once.
		Run(0.5f);
		Assert.Null(Open<PopupCharacterGetFx>(Type.CharacterGetFx));
		Assert.Single(EngineLoop.Log, "Animation.Play Ani_CharacterGachaResult_1");
		Click(popup, "Close");
		// Closing a result reopens the ten-draw popup, counted by _openCount, and brings up the
		// next result, here the monster.
		Assert.Equal(1, ten._openCount);
		PopupCharacterGet next = Open<PopupCharacterGet>(Type.CharacterGet);
		Assert.Equal("[ff5050]" + S(945002) + "[-]", Label(next, "Label"));
		Run(0.5f);
		Assert.Single(EngineLoop.Log, "Animation.Play Ani_MonsterGachaResult");
		Click(next, "Close");
		Run(0.1f);
		Assert.Equal(2, ten._openCount);
		Assert.Null(Open<PopupCharacterGet>(Type.CharacterGet));
	}

	[Fact]
	public void NewResultWithoutEffectStartsAtOnce()
	{
		PopupCharacterGet popup = Show<PopupCharacterGet>(Type.CharacterGet);
		// Passing false skips the effect popup, so the animation starts without it.
		popup.InitPopup(new List<BaseObject> { new Monster { _idx = 2, _designId = 5001 } }, false);
		Assert.Null(Open<PopupCharacterGetFx>(Type.CharacterGetFx));
		Run(0.4f);
		Assert.Single(EngineLoop.Log, "Animation.Play Ani_MonsterGachaResult");
		Click(popup, "Close");
		Assert.Null(Open<PopupCharacterGet>(Type.CharacterGet));
	}

	[Theory]
	[InlineData(AttachObject.ObjectType.Character, typeof(CharacterCard), BaseCard.CardType.Character_Normal)]
	[InlineData(AttachObject.ObjectType.Monster, typeof(MonsterCard), BaseCard.CardType.Monster_Normal)]
	[InlineData(AttachObject.ObjectType.Item, typeof(ItemCard), BaseCard.CardType.Item_Normal)]
	public void CardPreviewStaysAfterTheComponentGoes(AttachObject.ObjectType type, System.Type card, BaseCard.CardType cardType)
	{
		GameObject obj = new GameObject("Preview");
		// AddComponent awakes a component only on an active object, so the object is made inactive
		// first, which leaves _objectType already set when SetActive(true) wakes the component.
		obj.SetActive(false);
		obj.AddComponent<AttachObject>()._objectType = type;
		obj.SetActive(true);
		BaseCard made = obj.transform.GetChild(0).GetComponent<BaseCard>();
		Assert.IsType(card, made);
		Assert.Equal(cardType, made._cardType);
		Assert.Null(made._data);
		Assert.Equal("", Label(made, "Name"));
		// One step lets the end-of-frame removal run: the AttachObject is gone, while the card it
		// made stays as the only child.
		EngineLoop.Step(0.1f);
		Assert.Null(obj.GetComponent<AttachObject>());
		Assert.True(made);
		Assert.Equal(1, obj.transform.childCount);
	}
}
