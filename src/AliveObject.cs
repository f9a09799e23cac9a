/*
 * Holds the per-unit state shared by battle participants: enchant and honor levels, data lists
 * kept for saving, and the live buff and debuff tables keyed by effect type, with the stat getters
 * left to subclasses. Battle code reads effects through getBuffList and getDeBuffList, which fold
 * the base type together with its offset "overlapped" types and return the values that apply at
 * this moment. Those reads change state: they restart interval timers and may set the owner's
 * dodge flags. decreaseBuffValue and decreaseDeBuffValue drain values in place, and getBuffEndList
 * and getDeBuffEndList then remove and return finished entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AliveObject : BaseObject
{
    public byte _skill1EnchantLevel;
    public byte _skill2EnchantLevel;
    public byte _skill3EnchantLevel;
    public byte _skill4EnchantLevel;
    public byte _skill5EnchantLevel;
    public byte _skill6EnchantLevel;
    public byte _skill7EnchantLevel;
    public byte _skill8EnchantLevel;
    public byte _skill9EnchantLevel;
    public byte _skill10EnchantLevel;

    /// <summary>
    /// Honor levels, one per world; GetHonorVestitureLevel maps six worlds to these six fields in
    /// order.
    /// </summary>
    public byte _honorVestiture0;
    public byte _honorVestiture1;
    public byte _honorVestiture2;
    public byte _honorVestiture3;
    public byte _honorVestiture4;
    public byte _honorVestiture5;

    /// <summary>
    /// Starts at 1.0 rather than 0.
    /// </summary>
    public decimal _sizeRatio = 1.0M;

    /// <summary>
    /// Only the init copy of each list is serialized: _industryDataList and _unionDataList are
    /// marked NonSerialized while _initIndustryDataList and _initUnionDataList are not.
    /// </summary>
    [NonSerialized]
    public List<GetIndustryPramOutPutData>  _industryDataList = new List<GetIndustryPramOutPutData>();
    public bool _isLock;
    public List<GetIndustryPramOutPutData> _initIndustryDataList = new List<GetIndustryPramOutPutData>();
    [NonSerialized]
    public List<UnionDataParam> _unionDataList = new List<UnionDataParam>();
    public List<UnionDataParam> _initUnionDataList = new List<UnionDataParam>();

    protected AliveObject()
    {
    }

    /// <summary>
    /// Active effects grouped by type. Each list may hold several entries of the same type, and the
    /// read methods below choose among them. None of these tables is serialized.
    /// </summary>
    [NonSerialized]
    public Dictionary<FightFunctionBuff.eType, List<FightFunctionBuff.Data>> _buffList = new Dictionary<FightFunctionBuff.eType, List<FightFunctionBuff.Data>>();
    [NonSerialized]
    public Dictionary<FightFunctionDeBuff.eType, List<FightFunctionDeBuff.Data>> _deBuffList = new Dictionary<FightFunctionDeBuff.eType, List<FightFunctionDeBuff.Data>>();
    [NonSerialized]
    public Dictionary<FightFunctionBuff.eType, List<FightFunctionBuff.Data>> _reserveBuffList = new Dictionary<FightFunctionBuff.eType, List<FightFunctionBuff.Data>>();
    [NonSerialized]
    public Dictionary<FightFunctionDeBuff.eType, List<FightFunctionDeBuff.Data>> _reserveDeBuffList = new Dictionary<FightFunctionDeBuff.eType, List<FightFunctionDeBuff.Data>>();
    [NonSerialized]
    public List<int> _additionSkillList = new List<int>();
    public int _friendsUserId;
    public abstract int getLevel();
    public abstract int getHp();
    public abstract int getBattleHp();
    public abstract int getBattleAttack();
    public abstract int getBattleDefense();
    public abstract int getAttack();
    public abstract int getDefense();
    public abstract float getMoveSpeed();
    public abstract float getAttackSpeed();
    public abstract int getAttackDistance();
    public abstract int getCriticalChance();
    public abstract int getCriticalDamage();
    public abstract byte getFightType();
    public abstract int getAttackType();
    public abstract int getAvgStatA();
    public abstract int getAvgStatB();
    public abstract int getSumStatA();
    public abstract int getSumStatB();
    public abstract DesignSkill getDesignSkill(int slot, bool checkGrade = true);
    public abstract decimal getItemEnchantTotalValue();
    public abstract int getSize();
    public abstract int getCamp();
    public abstract int getMonsterType();
    public abstract int getAttributeType();
    public abstract decimal getIncreaseDamageForMonsterType(int monsterType);
    public abstract DesignHonorVestiture GetHonorVestiture(DesignOtherWorld.WorldID world);
    /// <summary>
    /// Any world outside the six handled here returns 0, which cannot be told apart from a real
    /// level of 0.
    /// </summary>
    public byte GetHonorVestitureLevel(DesignOtherWorld.WorldID world)
    {
        if (world == DesignOtherWorld.WorldID.Orcel)
        {
            return _honorVestiture0;
        }
        else if (world == DesignOtherWorld.WorldID.Akeatalos)
        {
            return _honorVestiture1;
        }
        else if (world == DesignOtherWorld.WorldID.Grana)
        {
            return _honorVestiture2;
        }
        else if (world == DesignOtherWorld.WorldID.Liveruna)
        {
            return _honorVestiture3;
        }
        else if (world == DesignOtherWorld.WorldID.EledenMora)
        {
            return _honorVestiture4;
        }
        else if (world == DesignOtherWorld.WorldID.Mion)
        {
            return _honorVestiture5;
        }
        return 0;
    }

    /// <summary>
    /// Six bytes sum to at most 1530, so the cast to short cannot overflow.
    /// </summary>
    public short GetSumHonorVestitureLevel()
    {
        return (short)(_honorVestiture0 + _honorVestiture1 + _honorVestiture2 + _honorVestiture3 + _honorVestiture4 + _honorVestiture5);
    }
    #region Buff
    /// <summary>
    /// Queries the base type, then each overlapped variant: the loop adds OVERRAPED_1, then further
    /// steps of 1000 up to 8000, to type's integer value and reads that key. Every query runs, so
    /// each one may restart interval timers and roll dodge.
    /// </summary>
    public List<decimal> getBuffList(FightFunctionBuff.eType type, out BattleObject actionObject, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        // A separate out target keeps an overlapped query that finds nothing from erasing the
        // owner already found; actionObject ends as the owner from the last query that produced
        // one.
        BattleObject actionObject2 = null;
        List<decimal> ret = new List<decimal>();
        ret.AddRange(BuffList(type, out actionObject, activeFightFunctionList, slot));
        for (FightFunctionBuff.eType t = FightFunctionBuff.eType.OVERRAPED_1; (int)t <= 8000; t += 1000)
        {
            ret.AddRange(BuffList((FightFunctionBuff.eType)((int)type + (int)t), out actionObject2, activeFightFunctionList, slot));
            if (actionObject2 != null)
                actionObject = actionObject2;
        }
        return ret;
    }
    /// <summary>
    /// Overload for callers that do not need the acting owner.
    /// </summary>
    public List<decimal> getBuffList(FightFunctionBuff.eType type, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        BattleObject actionObject = null;
        return getBuffList(type, out actionObject, activeFightFunctionList, slot);
    }
    /// <summary>
    /// Returns the values of one buff type that take effect now. The max check is always on for
    /// buffs, so the result holds at most one value: the strongest ready entry.
    /// </summary>
    public List<decimal> BuffList(FightFunctionBuff.eType type, out BattleObject actionObject, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        List<decimal> buffList = new List<decimal>();
        actionObject = null;

        List<FightFunctionBuff.Data> tempBuffList = new List<FightFunctionBuff.Data>();
        List<FightFunctionBuff.Data> curBuffList = new List<FightFunctionBuff.Data>();
        // A missing key leaves curBuffList as the empty list, so an unknown type gives an empty
        // result.
        if (this._buffList.ContainsKey(type))
        {
            this._buffList.TryGetValue(type, out curBuffList);
        }
        bool isCheckMaxValue = true;
        

        // Tracks the strongest unexpired entry, including interval entries still waiting on their
        // timer; the max check below compares against it.
        FightFunctionBuff.Data maxValueBuff1 = null;
        for (int i = 0; i < curBuffList.Count; i++)
        {
            FightFunctionBuff.Data buff = curBuffList[i];

            // Timed entries whose remaining time has reached 0 are ignored even before
            // getBuffEndList removes them.
            if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
            {
                continue;
            }

            if (maxValueBuff1 == null)
                maxValueBuff1 = buff;
            if (slot == 1)
            {
                if (buff._value1 > maxValueBuff1._value1)
                    maxValueBuff1 = buff;
            }
            else if (slot == 2)
            {
                if (buff._value2 > maxValueBuff1._value2)
                    maxValueBuff1 = buff;
            }

            // An interval entry still counting down is skipped. A ready one has its timer
            // restarted here as a side effect of the read, whether or not it turns out to be the
            // entry returned.
            if (buff._isInterval == true)
            {
                if (buff._refInterval > 0.0M)
                {
                    continue;
                }

                buff._refInterval = buff._interval;
            }

            // Only slots 1 and 2 add anything; with any other slot tempBuffList stays empty and so
            // does the result.
            if (slot == 1)
            {
                tempBuffList.Add(buff);
            }
            else if (slot == 2)
            {
                tempBuffList.Add(buff);
            }
        }


        // Keeps only the strongest ready entry, with ties going to the earliest. An interval entry
        // is kept only if it is also the strongest unexpired entry overall. Example: entries of 10
        // (plain), 25 (interval, ready) and 30 (interval, refInterval 0.5). maxValueBuff1 is 30
        // and maxValueBuff2 is 25; they differ, so nothing is returned this call, though the 25
        // entry's timer was already restarted.
        if (isCheckMaxValue == true)
        {
            FightFunctionBuff.Data maxValueBuff2 = null;
            for (int i = 0; i < tempBuffList.Count; i++)
            {
                FightFunctionBuff.Data buff = tempBuffList[i];

                if (maxValueBuff2 == null)
                    maxValueBuff2 = buff;

                if (slot == 1)
                {
                    if (buff._value1 > maxValueBuff2._value1)
                    {
                        maxValueBuff2 = buff;
                    }
                }
                else if (slot == 2)
                {
                    if (buff._value2 > maxValueBuff2._value2)
                    {
                        maxValueBuff2 = buff;
                    }
                }
            }

            bool isExistMaxValueBuff = false;
            if (maxValueBuff2 != null)
            {
                if (maxValueBuff2._isInterval == true)
                    isExistMaxValueBuff = (maxValueBuff1 == maxValueBuff2);
                else
                    isExistMaxValueBuff = true;
            }
            // Cleared whether or not a winner exists, so an interval maximum that fails the check
            // leaves the list empty.
            tempBuffList.Clear();
            if (isExistMaxValueBuff == true)
            {
                tempBuffList.Add(maxValueBuff2);
            }
        }

        for (int i = 0; i < tempBuffList.Count; i++)
        {
            FightFunctionBuff.Data buff = tempBuffList[i];

            if (slot == 1)
            {
                bool isHit = false;
                // A dodge entry applies only when the battle random roll falls below value1. The
                // roll is seeded from the owner's side, battle time, slot and start seed. A hit
                // sets the owner's dodge flag, which this method never clears.
                if (type == FightFunctionBuff.eType.dodge || type == FightFunctionBuff.eType.dodge_m)
                {
                    if (Battle.getBattleRand(buff._owner._isPlayer1, buff._owner._player._battle._time, buff._owner._slot, buff._owner._player._battle._startFightRandomSeed) < buff._value1)
                    {
                        isHit = true;
                        if (type == FightFunctionBuff.eType.dodge)
                        {
                            buff._owner._isDodge = true;
                        }
                        else
                        {
                            buff._owner._isDodge_m = true;
                        }
                    }
                }
                else
                {
                    isHit = true;
                }

                if (isHit == true)
                {
                    // Each added entry overwrites actionObject, but under the max check at most
                    // one entry gets here.
                    actionObject = buff._owner;
                    buffList.Add(buff._value1);
                    if (activeFightFunctionList != null)
                        activeFightFunctionList.Add(buff._fightFunctionId);
                }
            }
            else if (slot == 2)
            {
                // Slot 2 always applies, with no dodge roll.
                actionObject = buff._owner;
                buffList.Add(buff._value2);
                if (activeFightFunctionList != null)
                    activeFightFunctionList.Add(buff._fightFunctionId);
            }
        }


        return buffList;
    }
    #endregion

    #region DeBuff
    /// <summary>
    /// Debuff counterpart of getBuffList, with the same overlapped-type loop and the same owner
    /// rule.
    /// </summary>
    public List<decimal> getDeBuffList(FightFunctionDeBuff.eType type, out BattleObject actionObject, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        BattleObject actionObject2 = null;
        List<decimal> ret = new List<decimal>();
        ret.AddRange(DeBuffList(type, out actionObject, activeFightFunctionList, slot));
        for (FightFunctionDeBuff.eType t = FightFunctionDeBuff.eType.OVERRAPED_1; (int)t <= 8000; t += 1000)
        {
            ret.AddRange(DeBuffList((FightFunctionDeBuff.eType)((int)type + (int)t), out actionObject2, activeFightFunctionList, slot));
            if (actionObject2 != null)
                actionObject = actionObject2;
        }
        return ret;
    }
    public List<decimal> getDeBuffList(FightFunctionDeBuff.eType type, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        BattleObject actionObject = null;
        return getDeBuffList(type, out actionObject, activeFightFunctionList, slot);
    }
    /// <summary>
    /// Same selection as BuffList with two differences. Bleed, poison, frame and darkness skip the
    /// max check, so every ready entry of those types is returned. No random roll ever applies.
    /// </summary>
    public List<decimal> DeBuffList(FightFunctionDeBuff.eType type, out BattleObject actionObject, List<int> activeFightFunctionList = null, byte slot = 1)
    {
        List<decimal> buffList = new List<decimal>();
        actionObject = null;

        List<FightFunctionDeBuff.Data> tempBuffList = new List<FightFunctionDeBuff.Data>();
        List<FightFunctionDeBuff.Data> curBuffList = new List<FightFunctionDeBuff.Data>();
        if (this._deBuffList.ContainsKey(type))
        {
            this._deBuffList.TryGetValue(type, out curBuffList);
        }
        bool isCheckMaxValue = true;
        // Stacking types: two ready poison entries of 5 and 8 return [5, 8] rather than [8].
        if (type == FightFunctionDeBuff.eType.bleed || type == FightFunctionDeBuff.eType.poison || type == FightFunctionDeBuff.eType.frame || type == FightFunctionDeBuff.eType.darkness)
        {
            isCheckMaxValue = false;
        }

        FightFunctionDeBuff.Data maxValueBuff1 = null;
        for (int i = 0; i < curBuffList.Count; i++)
        {
            FightFunctionDeBuff.Data buff = curBuffList[i];

            if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
            {
                continue;
            }

            if (maxValueBuff1 == null)
                maxValueBuff1 = buff;
            if (slot == 1)
            {
                if (buff._value1 > maxValueBuff1._value1)
                    maxValueBuff1 = buff;
            }
            else if (slot == 2)
            {
                if (buff._value2 > maxValueBuff1._value2)
                    maxValueBuff1 = buff;
            }

            if (buff._isInterval == true)
            {
                if (buff._refInterval > 0.0M)
                {
                    continue;
                }

                buff._refInterval = buff._interval;
            }

            if (slot == 1)
            {
                tempBuffList.Add(buff);
            }
            else if (slot == 2)
            {
                tempBuffList.Add(buff);
            }
        }

        if (isCheckMaxValue == true)
        {
            FightFunctionDeBuff.Data maxValueBuff2 = null;
            for (int i = 0; i < tempBuffList.Count; i++)
            {
                FightFunctionDeBuff.Data buff = tempBuffList[i];

                if (maxValueBuff2 == null)
                    maxValueBuff2 = buff;

                if (slot == 1)
                {
                    if (buff._value1 > maxValueBuff2._value1)
                    {
                        maxValueBuff2 = buff;
                    }
                }
                else if (slot == 2)
                {
                    if (buff._value2 > maxValueBuff2._value2)
                    {
                        maxValueBuff2 = buff;
                    }
                }
            }

            bool isExistMaxValueBuff = false;
            if (maxValueBuff2 != null)
            {
                if (maxValueBuff2._isInterval == true)
                    isExistMaxValueBuff = (maxValueBuff1 == maxValueBuff2);
                else
                    isExistMaxValueBuff = true;
            }
            tempBuffList.Clear();
            if (isExistMaxValueBuff == true)
            {
                tempBuffList.Add(maxValueBuff2);
            }
        }


        // actionObject ends as the owner of the last entry added.
        for (int i = 0; i < tempBuffList.Count; i++)
        {
            FightFunctionDeBuff.Data buff = tempBuffList[i];

            if (slot == 1)
            {
                buffList.Add(buff._value1);
                actionObject = buff._owner;
                if (activeFightFunctionList != null)
                    activeFightFunctionList.Add(buff._fightFunctionId);
            }
            else if (slot == 2)
            {
                buffList.Add(buff._value2);
                actionObject = buff._owner;
                if (activeFightFunctionList != null)
                    activeFightFunctionList.Add(buff._fightFunctionId);
            }
        }


        return buffList;
    }
    #endregion



    /// <summary>
    /// Drains value1 and value2 across the active entries of one type in list order, like a shared
    /// pool. Expired entries and interval entries still counting down are skipped. Example: entries
    /// with value1 of 30 and 50 and a value1 of 40: the first drops to 0 with 10 left over, and the
    /// second drops to 40. Drained entries stay in the list; getBuffEndList removes protection
    /// types once value1 reaches 0.
    /// </summary>
    public void decreaseBuffValue(FightFunctionBuff.eType type, decimal value1, decimal value2 = 0.0M)
    {
        List<FightFunctionBuff.Data> curBuffList = new List<FightFunctionBuff.Data>();
        if (this._buffList.ContainsKey(type))
        {
            this._buffList.TryGetValue(type, out curBuffList);
        }

        for (int i = 0; i < curBuffList.Count; i++)
        {
            FightFunctionBuff.Data buff = curBuffList[i];

            if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
            {
                continue;
            }

            if (buff._isInterval == true)
            {
                if (buff._refInterval > 0.0M)
                {
                    continue;
                }
            }

            // The two values drain independently; an entry already at 0 is passed over for that
            // value.
            if (buff._value1 > 0.0M && value1 > 0.0M)
            {
                if (buff._value1 >= value1)
                {
                    buff._value1 -= value1;
                    value1 = 0;
                }
                else
                {
                    value1 -= buff._value1;
                    buff._value1 = 0;
                }
            }
            if (buff._value2 > 0.0M && value2 > 0.0M)
            {
                if (buff._value2 >= value2)
                {
                    buff._value2 -= value2;
                    value2 = 0;
                }
                else
                {
                    value2 -= buff._value2;
                    buff._value2 = 0;
                }
            }
        }
    }
    /// <summary>
    /// Debuff counterpart of decreaseBuffValue. A drained debuff is not removed by
    /// getDeBuffEndList, which checks only time.
    /// </summary>
    public void decreaseDeBuffValue(FightFunctionDeBuff.eType type, decimal value1, decimal value2 = 0.0M)
    {
        List<FightFunctionDeBuff.Data> curBuffList = new List<FightFunctionDeBuff.Data>();
        if (this._deBuffList.ContainsKey(type))
        {
            this._deBuffList.TryGetValue(type, out curBuffList);
        }

        for (int i = 0; i < curBuffList.Count; i++)
        {
            FightFunctionDeBuff.Data buff = curBuffList[i];

            if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
            {
                continue;
            }

            if (buff._isInterval == true)
            {
                if (buff._refInterval > 0.0M)
                {
                    continue;
                }
            }

            if (buff._value1 > 0.0M && value1 > 0.0M)
            {
                if (buff._value1 >= value1)
                {
                    buff._value1 -= value1;
                    value1 = 0;
                }
                else
                {
                    value1 -= buff._value1;
                    buff._value1 = 0;
                }
            }
            if (buff._value2 > 0.0M && value2 > 0.0M)
            {
                if (buff._value2 >= value2)
                {
                    buff._value2 -= value2;
                    value2 = 0;
                }
                else
                {
                    value2 -= buff._value2;
                    buff._value2 = 0;
                }
            }
        }
    }
    /// <summary>
    /// Removes and returns finished buffs: expired timed entries, plus protection or
    /// protection_count entries whose value1 is 0 or below. Iterating a copy lets entries leave the
    /// live list without breaking the loop. Emptied lists stay in the dictionary under their key.
    /// </summary>
    public List<FightFunctionBuff.Data> getBuffEndList()
    {
        List<FightFunctionBuff.Data> endBuff = new List<FightFunctionBuff.Data>();
        foreach (List<FightFunctionBuff.Data> buffs in _buffList.Values)
        {
            if (buffs.Count < 1)
            {
                continue;
            }

            List<FightFunctionBuff.Data> tempBuff = new List<FightFunctionBuff.Data>(buffs);
            for (int i = 0; i < tempBuff.Count; i++)
            {
                FightFunctionBuff.Data buff = tempBuff[i];

                if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
                {
                    endBuff.Add(buff);
                    buffs.Remove(buff);
                }

                else if (buff._type == FightFunctionBuff.eType.protection || buff._type == FightFunctionBuff.eType.protection_count)
                {
                    if (buff._value1 <= 0.0M)
                    {
                        endBuff.Add(buff);
                        buffs.Remove(buff);
                    }

                }
            }
        }
        return endBuff;
    }
    /// <summary>
    /// Debuff counterpart of getBuffEndList; only expiry ends a debuff here.
    /// </summary>
    public List<FightFunctionDeBuff.Data> getDeBuffEndList()
    {
        List<FightFunctionDeBuff.Data> endBuff = new List<FightFunctionDeBuff.Data>();
        foreach (List<FightFunctionDeBuff.Data> buffs in _deBuffList.Values)
        {
            if (buffs.Count < 1)
            {
                continue;
            }

            List<FightFunctionDeBuff.Data> tempBuff = new List<FightFunctionDeBuff.Data>(buffs);
            for (int i = 0; i < tempBuff.Count; i++)
            {
                FightFunctionDeBuff.Data buff = tempBuff[i];

                if (buff._isRemainTime == true && buff._remainTime <= 0.0M)
                {
                    endBuff.Add(buff);
                    buffs.Remove(buff);
                }
            }
        }
        return endBuff;
    }

}
