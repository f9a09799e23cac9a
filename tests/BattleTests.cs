/*
 * Checks the buff and debuff rules of Character and the two remove fight functions. Entries are
 * written straight into a character's lists with Buff and DeBuff, and the tests then call the
 * query, decrease and end-list methods and compare the values, owners and ids they return. Act
 * builds a skill aimed at both _a and _b with the given design values, requires init and action(1)
 * to succeed and the format to record the actor, and returns that format. xUnit creates a new
 * class instance for every test, so _a and _b start empty each time.
 */
using System.Collections.Generic;
using Xunit;
using static FightFunctionBuff.eType;
using static FightFunctionDeBuff.eType;
using BT = FightFunctionBuff.eType;
using DT = FightFunctionDeBuff.eType;
using W = DesignOtherWorld.WorldID;

// Battle rules on Character; time null = untimed, wait = interval countdown, value2 = value1 + 100.
public class BattleTests
{
	BattleObject _a = Obj(), _b = Obj();

	static BattleObject Obj() { return new BattleObject { _data = new Character() }; }

	/// <summary>
	/// Appends to the list for the kind, creating the list on first use, so insertion order is the
	/// order the Character methods see. _interval is always 5, which is what a fired interval entry
	/// restarts from in IntervalWaitsThenFiresOnce.
	/// </summary>
	static FightFunctionBuff.Data Buff(AliveObject on, BT t, decimal v, int id = 0, decimal? time = 9, decimal? wait = null, BattleObject by = null)
	{
		var d = new FightFunctionBuff.Data { _type = t, _value1 = v, _value2 = v + 100, _isRemainTime = time != null, _remainTime = time ?? 0, _isInterval = wait != null, _interval = 5, _refInterval = wait ?? 0, _owner = by, _fightFunctionId = id };
		if (!on._buffList.ContainsKey(t)) on._buffList[t] = new List<FightFunctionBuff.Data>();
		on._buffList[t].Add(d);
		return d;
	}

	static FightFunctionDeBuff.Data DeBuff(AliveObject on, DT t, decimal v, int id = 0, decimal? time = 9, BattleObject by = null)
	{
		var d = new FightFunctionDeBuff.Data { _value1 = v, _value2 = v + 100, _isRemainTime = time != null, _remainTime = time ?? 0, _owner = by, _fightFunctionId = id };
		if (!on._deBuffList.ContainsKey(t)) on._deBuffList[t] = new List<FightFunctionDeBuff.Data>();
		on._deBuffList[t].Add(d);
		return d;
	}

	/// <summary>
	/// Both _a and _b are targets, so the returned _objectList shows which of them the function
	/// actually changed; an empty values array means no kind is named.
	/// </summary>
	FightFunctionFormat Act(BaseFightFunction f, BattleObject actor, params decimal[] values)
	{
		var skill = new BaseBattleSkill();
		skill._targetList.AddRange(new[] { _a, _b });
		var design = new DesignFightFunction();
		design._valueList.AddRange(values);
		Assert.True(f.init(skill, actor, design));
		Assert.True(f.action(1));
		Assert.Same(actor._data, f._format._actionObject._data);
		return f._format;
	}

	[Fact]
	public void DecreaseJob()
	{
		var c = new Character();
		var b = new[] { Buff(c, protection, 30), Buff(c, protection, 50) };
		var d = new[] { DeBuff(c, bleed, 30), DeBuff(c, bleed, 50) };
		// The 40 is taken in insertion order: the first entry falls from 30 to 0, and the
		// remaining 10 comes off the second, leaving 40.
		c.decreaseBuffValue(protection, 40);
		c.decreaseDeBuffValue(bleed, 40);
		Assert.Equal(new[] { 0m, 40m }, new[] { b[0]._value1, b[1]._value1 });
		Assert.Equal(new[] { 0m, 40m }, new[] { d[0]._value1, d[1]._value1 });
	}

	[Fact]
	public void EndListJob()
	{
		var c = new Character();
		var b = Buff(c, dodge, 5, time: 0);
		var d = DeBuff(c, poison, 5, time: 0);
		Buff(c, dodge, 5);
		// Only entries with no time left come back, and they are also taken off their lists, which
		// is why poison's list ends up empty.
		Assert.Equal(new[] { b }, c.getBuffEndList());
		Assert.Equal(new[] { d }, c.getDeBuffEndList());
		Assert.Single(c._buffList[dodge]);
		Assert.Empty(c._deBuffList[poison]);
	}

	[Fact]
	public void HonorVestitureJob()
	{
		var c = new Character { _honorVestiture0 = 1, _honorVestiture1 = 2, _honorVestiture2 = 3, _honorVestiture3 = 4, _honorVestiture4 = 5, _honorVestiture5 = 6 };
		// World IDs map in order to the six honour fields, and any other ID, here 6, gives 0; the
		// sum 6 × 255 = 1530 shows it is not held in a byte.
		Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 0 }, System.Array.ConvertAll(new[] { W.Orcel, W.Akeatalos, W.Grana, W.Liveruna, W.EledenMora, W.Mion, (W)6 }, c.GetHonorVestitureLevel));
		Assert.Equal(21, c.GetSumHonorVestitureLevel());
		c = new Character { _honorVestiture0 = 255, _honorVestiture1 = 255, _honorVestiture2 = 255, _honorVestiture3 = 255, _honorVestiture4 = 255, _honorVestiture5 = 255 };
		Assert.Equal(1530, c.GetSumHonorVestitureLevel());
	}

	[Fact]
	public void RemoveJob()
	{
		var all = new[] { Buff(_a._data, protection, 1, time: null), Buff(_a._data, dodge, 1) };
		var dAll = new[] { DeBuff(_a._data, bleed, 1, time: null), DeBuff(_a._data, poison, 1) };
		var actor = Obj();
		// Value 0 removes every kind, and only _a holds entries, so only _a is reported; the
		// removed entries, untimed ones included, then appear in the end lists.
		Assert.Same(_a._data, Assert.Single(Act(new FightFunctionRemoveBuff(), actor, 0)._objectList)._data);
		Assert.Same(_a._data, Assert.Single(Act(new FightFunctionRemoveDeBuff(), actor, 0)._objectList)._data);
		Assert.Equal(all, _a._data.getBuffEndList());
		Assert.Equal(dAll, _a._data.getDeBuffEndList());
	}

	[Theory]
	[InlineData(true, Battle.BattleType.Battle_PVP_FriendShip)]
	[InlineData(false, Battle.BattleType.Battle_PVP_TEST)]
	public void PvpJob(bool friendShip, Battle.BattleType type)
	{
		Battle b = friendShip ? new BattlePvpFriendShip() : new BattlePvpTest();
		Assert.True(b.Initialize(1, "A", 10, 20, 30, 40, 2, "B", 50, 60, 70, 80, 9, 9, 9, 9));
		b.CalcBattleReward();
		Assert.Equal(type, b.getBattleType());
	}

	[Fact]
	public void BandsCountAndReportLastHit()
	{
		var c = new Character();
		BattleObject o1 = Obj(), o2 = Obj(), o3 = Obj();
		// Entries under 1003 and 8003 count with protection but the 9003 one does not. act is the
		// owner of the last counted entry, which is o3 here. ids gathers fight-function ids across
		// the calls that pass it, 1, 2, 3 and then 5, 6.
		Buff(c, protection, 10, 1, by: o1); Buff(c, (BT)1003, 20, 2, by: o2); Buff(c, (BT)8003, 30, 3, by: o3); Buff(c, (BT)9003, 40, 4, by: o3);
		Buff(c, protection_count, 10, by: o1); Buff(c, (BT)2004, 20, by: o2); Buff(c, (BT)7004, 30, time: 0, by: o3);
		DeBuff(c, darkness, 1, 5, by: o1); DeBuff(c, (DT)5004, 2, 6, by: o2); DeBuff(c, (DT)6004, 3, 7, time: 0, by: o3);
		var ids = new List<int>();
		Assert.Equal(new decimal[] { 10, 20, 30 }, c.getBuffList(protection, out BattleObject act, ids));
		Assert.Same(o3, act);
		Assert.Equal(new decimal[] { 10, 20 }, c.getBuffList(protection_count, out act));
		Assert.Same(o2, act);
		Assert.Equal(new decimal[] { 1, 2 }, c.getDeBuffList(darkness, out act, ids));
		Assert.Same(o2, act);
		Assert.Equal(new[] { 1, 2, 3, 5, 6 }, ids);
	}

	[Fact]
	public void OnlyStrongestLiveEffectCounts()
	{
		var c = new Character();
		// Ties keep the first entry: ids 2 and 3 both hold 25 and only id 2 is reported; the third
		// argument 2 asks for value2, 25 + 100 = 125.
		Buff(c, protection, 10, 1); Buff(c, protection, 25, 2); Buff(c, protection, 25, 3); Buff(c, protection, 90, 4, time: 0);
		var ids = new List<int>();
		Assert.Equal(new decimal[] { 25 }, c.getBuffList(protection, ids));
		Assert.Equal(new[] { 2 }, ids);
		Assert.Equal(new decimal[] { 125 }, c.getBuffList(protection, null, 2));
		Buff(c, protection_count, 4, time: null);
		Assert.Equal(new decimal[] { 4 }, c.getBuffList(protection_count));
		// For these four debuff kinds every live entry counts, while for kind 5 only the strongest
		// live one, 20, does; expired entries never count.
		foreach (DT t in new[] { bleed, poison, frame, darkness })
		{
			DeBuff(c, t, 10); DeBuff(c, t, 20); DeBuff(c, t, 30, time: 0);
			Assert.Equal(new decimal[] { 10, 20 }, c.getDeBuffList(t));
		}
		DeBuff(c, (DT)5, 10); DeBuff(c, (DT)5, 20, time: null); DeBuff(c, (DT)5, 30, time: 0);
		Assert.Equal(new decimal[] { 20 }, c.getDeBuffList((DT)5));
	}

	[Fact]
	public void IntervalWaitsThenFiresOnce()
	{
		var c = new Character();
		// The entry still counting down its wait is left out. The one at wait 0 fires once with
		// value2 40 + 100 = 140, its countdown restarts at 5, and the next query finds nothing.
		Buff(c, protection, 50, wait: 2); Buff(c, protection, 30);
		Assert.Equal(new decimal[] { 30 }, c.getBuffList(protection));
		var ready = Buff(c, dodge_m, 40, wait: 0);
		Assert.Equal(new decimal[] { 140 }, c.getBuffList(dodge_m, null, 2));
		Assert.Equal(5m, ready._refInterval);
		Assert.Empty(c.getBuffList(dodge_m, null, 2));
	}

	[Theory]
	[InlineData(dodge)]
	[InlineData(dodge_m)]
	public void DodgeHitsBelowRoll(BT type)
	{
		var b = new BattlePvpTest();
		b.Initialize(1, "A", 0, 0, 0, 0, 2);
		b._time = 3.5m;
		b._startFightRandomSeed = 77;
		var o = new BattleObject { _data = new Character(), _player = b._player2, _slot = 2 };
		// The roll uses the same time, slot and seed that the battle and object carry. A dodge
		// value equal to the roll does nothing; only roll + 1 hits and sets the flag for its kind.
		int roll = Battle.getBattleRand(false, 3.5m, 2, 77);
		var d = Buff(o._data, type, roll, by: o);
		Assert.Empty(o._data.getBuffList(type));
		Assert.False(o._isDodge || o._isDodge_m);
		d._value1 = roll + 1;
		Assert.Equal(new decimal[] { roll + 1 }, o._data.getBuffList(type));
		Assert.Equal(new[] { type == dodge, type == dodge_m }, new[] { o._isDodge, o._isDodge_m });
	}

	[Fact]
	public void DecreaseSkipsWaitingAndExpired()
	{
		var c = new Character();
		var b = new[] { Buff(c, protection, 30, wait: 1), Buff(c, protection, 20, time: 0), Buff(c, protection, 50) };
		// The waiting entry and the expired one are untouched; the live 50 drops by 40 to 10, and
		// its value2 drops by 110, 150 − 110 = 40.
		c.decreaseBuffValue(protection, 40, 110);
		Assert.Equal(new[] { 30m, 20m, 10m, 40m }, new[] { b[0]._value1, b[1]._value1, b[2]._value1, b[2]._value2 });
	}

	[Fact]
	public void ProtectionEndsAtZeroOnce()
	{
		var c = new Character();
		var p = Buff(c, protection, 0);
		var both = Buff(c, protection, 0, time: 0);
		Buff(c, protection, 5);
		var pc = Buff(c, protection_count, 0, time: null);
		Buff(c, dodge, 0);
		DeBuff(c, bleed, 0);
		// A protection at 0 ends even with time left, and a zero untimed protection_count ends
		// too, each only once; zero dodge and bleed entries stay.
		Assert.Equal(new[] { p, both, pc }, c.getBuffEndList());
		Assert.Empty(c.getBuffEndList());
		Assert.Empty(c.getDeBuffEndList());
		Assert.Single(c._buffList[dodge]);
	}

	[Fact]
	public void RemoveByKindOrNothing()
	{
		var p = Buff(_a._data, protection, 1, time: null); Buff(_a._data, dodge, 1); Buff(_b._data, dodge, 1);
		var d = DeBuff(_a._data, bleed, 1, time: null); DeBuff(_a._data, poison, 1); DeBuff(_b._data, poison, 1);
		var actor = Obj();
		// With no kind given nothing is removed. With a kind, only that kind goes and only from
		// targets holding it, so _a keeps dodge and poison and _b is untouched.
		Assert.Empty(Act(new FightFunctionRemoveBuff(), actor)._objectList);
		Assert.Empty(Act(new FightFunctionRemoveDeBuff(), actor)._objectList);
		Assert.Empty(_a._data.getBuffEndList());
		Assert.Empty(_a._data.getDeBuffEndList());
		Assert.Same(_a._data, Assert.Single(Act(new FightFunctionRemoveBuff(), actor, (int)protection)._objectList)._data);
		Assert.Same(_a._data, Assert.Single(Act(new FightFunctionRemoveDeBuff(), actor, (int)bleed)._objectList)._data);
		Assert.Equal(new[] { p }, _a._data.getBuffEndList());
		Assert.Equal(new[] { d }, _a._data.getDeBuffEndList());
		Assert.Empty(_b._data.getBuffEndList());
		Assert.Empty(_b._data.getDeBuffEndList());
	}
}
