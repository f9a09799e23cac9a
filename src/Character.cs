/// <summary>
/// A character of the player; its stats come from its design row, raised by the enchant percent for
/// each enchant level.
/// </summary>
public class Character : AliveObject
{
	public int _grade;
	public int _level;
	public int _enchantLevel;
	public Item _itemSlot1;
	public Item _itemSlot2;
	public Item _itemSlot3;
	public Item _itemSlot4;
	public Item _itemSlot5;

	/// <summary>
	/// Looks the row up in TableManager by _designId on every call, so nothing is cached; an id
	/// with no row gives null, and every stat getter below then throws NullReferenceException.
	/// </summary>
	public DesignCharacter getDesignData()
	{
		return TableManager.Instance.GetDesignCharacter(_designId);
	}

	/// <summary>
	/// Goes through the design row's _job to the job table; a job with no row gives null.
	/// </summary>
	public DesignCharacterJob getDesignCharacterJob()
	{
		return TableManager.Instance.GetDesignCharacterJob(getDesignData()._job);
	}

	/// <summary>
	/// A copy one enchant level up, to show what sealing would give.
	/// </summary>
	public Character getNextEnchantCharacter()
	{
		// MemberwiseClone is shallow, so the copy shares the same item slot objects; only its own
		// _enchantLevel field is changed, and this character is left as it was.
		Character next = (Character)MemberwiseClone();
		next._enchantLevel = _enchantLevel + 1;
		return next;
	}

	// e.g. a base of 100 with 10 percent at enchant level 2 gives 120.
	private int getEnchantStat(int value)
	{
		// Multiplies before dividing so the percent is not lost to integer division; the result is
		// truncated, e.g. 55 with 10 percent at level 1 gives 55 * 110 / 100 = 6050 / 100 = 60.
		return value * (100 + getDesignData()._enchantPercent * _enchantLevel) / 100;
	}

	/// <summary>
	/// Each stat reads the design row again and goes through the same enchant scaling, so a copy
	/// from getNextEnchantCharacter gives the next level's values.
	/// </summary>
	public int getMobility() { return getEnchantStat(getDesignData()._mobility); }
	public int getLucky() { return getEnchantStat(getDesignData()._lucky); }
	public int getSearch() { return getEnchantStat(getDesignData()._search); }
	public int getProduce() { return getEnchantStat(getDesignData()._produce); }
	public int getExcavate() { return getEnchantStat(getDesignData()._excavate); }
	public int getTransport() { return getEnchantStat(getDesignData()._transport); }

	public override int getLevel() { return _level; }
	public override int getHp() { return getEnchantStat(getDesignData()._hp); }
	/// <summary>
	/// Battle values are the same enchanted design values as the plain ones; nothing from the item
	/// slots is added here.
	/// </summary>
	public override int getBattleHp() { return getHp(); }
	public override int getBattleAttack() { return getAttack(); }
	public override int getBattleDefense() { return getDefense(); }
	public override int getAttack() { return getEnchantStat(getDesignData()._attack); }
	public override int getDefense() { return getEnchantStat(getDesignData()._defense); }
	public override float getMoveSpeed() { return 0f; }
	public override float getAttackSpeed() { return 0f; }
	public override int getAttackDistance() { return 0; }
	public override int getCriticalChance() { return 0; }
	public override int getCriticalDamage() { return 0; }
	public override byte getFightType() { return 0; }
	/// <summary>
	/// The attack type is taken from the design row as it is, with no enchant scaling.
	/// </summary>
	public override int getAttackType() { return getDesignData()._attackType; }
	public override int getAvgStatA() { return 0; }
	public override int getAvgStatB() { return 0; }
	public override int getSumStatA() { return 0; }
	public override int getSumStatB() { return 0; }
	public override DesignSkill getDesignSkill(int slot, bool checkGrade = true) { return null; }
	public override decimal getItemEnchantTotalValue() { return 0M; }
	public override int getSize() { return 0; }
	public override int getCamp() { return 0; }
	public override int getMonsterType() { return 0; }
	public override int getAttributeType() { return 0; }
	public override decimal getIncreaseDamageForMonsterType(int monsterType) { return 0M; }
	public override DesignHonorVestiture GetHonorVestiture(DesignOtherWorld.WorldID world) { return null; }
}
