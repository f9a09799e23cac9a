/*
 * Holds the player's characters, the free-time and buy-count records for each gacha, and lists of
 * character idx values taken up by deploy, explore, registration, watch house explore and sanctum.
 * The Get methods give null for a gacha index with no record. The is methods search those lists
 * one by one.
 */
using System.Collections.Generic;

/// <summary>
/// The player's characters, gacha records by gacha index, and the characters busy elsewhere by idx.
/// </summary>
public class Inventory
{
	public List<Character> _characterList = new List<Character>();
	public Dictionary<int, GetGachaCharacterFreeTimeParamOutputData> _gachaFreeTimeList = new Dictionary<int, GetGachaCharacterFreeTimeParamOutputData>();
	public Dictionary<int, GetGatchaBuyCountData> _gatchaBuyCountList = new Dictionary<int, GetGatchaBuyCountData>();
	public List<long> _deployList = new List<long>();
	public List<long> _exploreList = new List<long>();
	public List<long> _registrationList = new List<long>();
	public List<long> _watchHouseExploreList = new List<long>();
	public List<long> _sanctumList = new List<long>();

	public GetGachaCharacterFreeTimeParamOutputData GetCharacterGachaFreeTime(int gachaIndex)
	{
		GetGachaCharacterFreeTimeParamOutputData data;
		// When the index is absent, TryGetValue leaves data at its default, null, and that null is
		// returned.
		_gachaFreeTimeList.TryGetValue(gachaIndex, out data);
		return data;
	}

	public GetGatchaBuyCountData GetGatchaBuyCount(int gachaIndex)
	{
		GetGatchaBuyCountData data;
		_gatchaBuyCountList.TryGetValue(gachaIndex, out data);
		return data;
	}

	public bool isCharacterDeploy(long idx, int param1, int param2, int param3, int param4, bool flag)
	{
		// Only idx decides the result.
		return _deployList.Contains(idx);
	}

	public bool isCharacterExplore(long idx)
	{
		// List.Contains walks the list, so each check costs one pass; a duplicate idx in the list
		// does not change the answer.
		return _exploreList.Contains(idx);
	}

	public bool isCharacterRegistration(long idx)
	{
		return _registrationList.Contains(idx);
	}

	public bool isCharacterWatchHouseExplore(long idx)
	{
		return _watchHouseExploreList.Contains(idx);
	}

	public bool isCharacterSanctum(long idx)
	{
		return _sanctumList.Contains(idx);
	}
}
