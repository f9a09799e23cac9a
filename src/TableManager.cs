using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The design tables, read from Resources/Table/<Name>.txt (tab-separated, first row = field names).
public class TableManager
{
	private static TableManager _instance;

	public static TableManager Instance
	{
		get { return _instance ?? (_instance = new TableManager()); }
	}

	public int _lastCharacterJobGrade;

	private List<DesignCharacterGacha> _gachaList = Load<DesignCharacterGacha>("CharacterGacha");
	private Dictionary<int, List<DesignCharacterGachaGroup>> _gachaGroup = Load<DesignCharacterGachaGroup>("CharacterGachaGroup").GroupBy(r => r._groupId).ToDictionary(g => g.Key, g => g.ToList());
	private Dictionary<int, DesignCharacter> _character = Load<DesignCharacter>("Character").ToDictionary(r => r._index);
	private Dictionary<int, DesignCharacterJob> _characterJob = Load<DesignCharacterJob>("CharacterJob").ToDictionary(r => r._index);
	private Dictionary<(int, int), DesignCharacterJobGrade> _characterJobGrade = Load<DesignCharacterJobGrade>("CharacterJobGrade").ToDictionary(r => (r._jobGrade, r._step));
	private Dictionary<int, DesignCharacterGrade> _characterGrade = Load<DesignCharacterGrade>("CharacterGrade").ToDictionary(r => r._grade);
	private Dictionary<int, DesignCharacterCombine> _characterCombine = Load<DesignCharacterCombine>("CharacterCombine").ToDictionary(r => r._jobGrade);
	private Dictionary<int, DesignMonster> _monster = Load<DesignMonster>("Monster").ToDictionary(r => r._index);
	private Dictionary<int, DesignMonsterGrade> _monsterGrade = Load<DesignMonsterGrade>("MonsterGrade").ToDictionary(r => r._grade);
	private Dictionary<(int, DesignUnionLevel.FunctionType), DesignUnionLevel> _unionLevel = Load<DesignUnionLevel>("UnionLevel").ToDictionary(r => (r._level, r._functionType));
	// Texts by language, then by id.
	private Dictionary<Option.Language, Dictionary<int, string>> _string;
	private Dictionary<int, string> _commonString = new Dictionary<int, string>();

	private TableManager()
	{
		_lastCharacterJobGrade = _characterJobGrade.Keys.Max(k => k.Item1);
		List<string[]> rows = Read("String");
		_string = Enum.GetValues<Option.Language>().ToDictionary(l => l, l => Column(rows, l));
	}

	public static string String(int id)
	{
		Dictionary<int, string> texts = Instance._string.GetValueOrDefault(Option.GetLanguage());
		return texts?.GetValueOrDefault(id) ?? "";
	}

	public static string CommonString(int id)
	{
		return Instance._commonString.GetValueOrDefault(id) ?? "";
	}

	public void LoadCommonLanguage()
	{
		_commonString = Column(Read("CommonString"), Option.GetLanguage());
	}

	public bool isExistGacha(DesignCharacterGacha data)
	{
		return _gachaGroup.ContainsKey(data._gachaGroupId);
	}

	public DesignCharacterCombine GetCharacterCombine(int jobGrade) { return _characterCombine.GetValueOrDefault(jobGrade); }

	public DesignCharacterJobGrade GetDesignCharacterJobGrade(int jobGrade, int step = 1) { return _characterJobGrade.GetValueOrDefault((jobGrade, step)); }

	public DesignCharacterJob GetDesignCharacterJob(int job) { return _characterJob.GetValueOrDefault(job); }

	public DesignCharacterGacha GetDesignGatcha(int gachaId) { return _gachaList.Find(r => r._index == gachaId); }

	public DesignCharacterGrade GetDesignCharacterGrade(int grade) { return _characterGrade.GetValueOrDefault(grade); }

	public DesignMonsterGrade GetMonsterGrade(int grade) { return _monsterGrade.GetValueOrDefault(grade); }

	public List<DesignCharacterGachaGroup> getDesignGachaGroup(int groupId) { return _gachaGroup.GetValueOrDefault(groupId); }

	public DesignCharacter GetDesignCharacter(int id) { return _character.GetValueOrDefault(id); }

	public DesignMonster GetDesignMonster(int id) { return _monster.GetValueOrDefault(id); }

	public DesignUnionLevel GetDesignUnionLevel(int level, DesignUnionLevel.FunctionType type) { return _unionLevel.GetValueOrDefault((level, type)); }

	// Non-empty lines of a table, each split at tabs.
	private static List<string[]> Read(string name)
	{
		return Resources.Load<TextAsset>("Table/" + name).text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToList();
	}

	// One row object per line, public fields filled by the header's names.
	private static List<T> Load<T>(string name) where T : new()
	{
		List<string[]> rows = Read(name);
		FieldInfo[] fields = rows[0].Select(n => typeof(T).GetField(n)).ToArray();
		List<T> list = new List<T>();
		foreach (string[] cells in rows.Skip(1))
		{
			T row = new T();
			for (int i = 0; i < fields.Length && i < cells.Length; i++)
			{
				if (fields[i] != null)
					fields[i].SetValue(row, Parse(fields[i].FieldType, cells[i]));
			}
			list.Add(row);
		}
		return list;
	}

	// Enums by name or number.
	private static object Parse(Type type, string text)
	{
		if (type == typeof(string))
			return text;
		if (type.IsEnum)
			return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// Id to text in one language's column of a string table; Unknown reads Korean.
	private static Dictionary<int, string> Column(List<string[]> rows, Option.Language language)
	{
		int col = Array.IndexOf(rows[0], (language == Option.Language.Unknown ? Option.Language.Korean : language).ToString());
		return rows.Skip(1).ToDictionary(r => int.Parse(r[0]), r => col < r.Length ? r[col] : "");
	}
}
