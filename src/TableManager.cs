/*
 * A singleton, created on first use, that loads every design table from tab-separated text
 * resources and answers lookups by key. Load maps the header row's names to the public fields of
 * the row type, Parse converts each cell, and Index keys each row by the chosen fields' values
 * joined by commas. Getters build the same key with Key, so their arguments must print the way the
 * stored fields do. Field initializers run before the constructor body, which then groups the
 * gacha group rows, finds the highest job grade and loads strings for every language. Missing rows
 * give null; String and CommonString give an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The design tables, read from Resources/Table/<Name>.txt (tab-separated, first row = field names).
public class TableManager
{
	private static TableManager _instance;

	public static TableManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// All tables load on this first call; if loading throws, _instance stays null, so
				// the next call tries again.
				_instance = new TableManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The highest _jobGrade in CharacterJobGrade; it stays 0 when the table has no rows.
	/// </summary>
	public int _lastCharacterJobGrade;

	/// <summary>
	/// Gacha group rows by _groupId, each list in file order.
	/// </summary>
	private Dictionary<int, List<DesignCharacterGachaGroup>> _gachaGroup = new Dictionary<int, List<DesignCharacterGachaGroup>>();
	// Rows by their key fields' values, joined by Key.
	private Dictionary<string, DesignCharacterGacha> _gacha = Index(Load<DesignCharacterGacha>("CharacterGacha"), "_index");
	private Dictionary<string, DesignCharacter> _character = Index(Load<DesignCharacter>("Character"), "_index");
	private Dictionary<string, DesignCharacterJob> _characterJob = Index(Load<DesignCharacterJob>("CharacterJob"), "_index");
	/// <summary>
	/// Keyed as "jobGrade,step", e.g. grade 3, step 1 gives "3,1", the same key
	/// GetDesignCharacterJobGrade(3) builds with its default step.
	/// </summary>
	private Dictionary<string, DesignCharacterJobGrade> _characterJobGrade = Index(Load<DesignCharacterJobGrade>("CharacterJobGrade"), "_jobGrade", "_step");
	private Dictionary<string, DesignCharacterGrade> _characterGrade = Index(Load<DesignCharacterGrade>("CharacterGrade"), "_grade");
	private Dictionary<string, DesignCharacterCombine> _characterCombine = Index(Load<DesignCharacterCombine>("CharacterCombine"), "_jobGrade");
	private Dictionary<string, DesignMonster> _monster = Index(Load<DesignMonster>("Monster"), "_index");
	private Dictionary<string, DesignMonsterGrade> _monsterGrade = Index(Load<DesignMonsterGrade>("MonsterGrade"), "_grade");
	private Dictionary<string, DesignUnionLevel> _unionLevel = Index(Load<DesignUnionLevel>("UnionLevel"), "_level", "_functionType");
	// Texts by language, then by id.
	private Dictionary<Option.Language, Dictionary<int, string>> _string = new Dictionary<Option.Language, Dictionary<int, string>>();
	private Dictionary<int, string> _commonString = new Dictionary<int, string>();

	private TableManager()
	{
		foreach (DesignCharacterGachaGroup row in Load<DesignCharacterGachaGroup>("CharacterGachaGroup"))
		{
			// Creates a group's list the first time its id is seen, then keeps appending to that
			// list.
			if (!_gachaGroup.ContainsKey(row._groupId))
			{
				_gachaGroup[row._groupId] = new List<DesignCharacterGachaGroup>();
			}
			_gachaGroup[row._groupId].Add(row);
		}
		foreach (DesignCharacterJobGrade row in _characterJobGrade.Values)
		{
			_lastCharacterJobGrade = Math.Max(_lastCharacterJobGrade, row._jobGrade);
		}
		// Reads the string table once and gives every Language member its own dictionary, Unknown
		// included.
		List<string[]> rows = Read("String");
		foreach (Option.Language language in Enum.GetValues(typeof(Option.Language)))
		{
			_string[language] = Column(rows, language);
		}
	}

	public static string String(int id)
	{
		// Reads the language on every call, so a language change shows at once, unlike
		// CommonString, which keeps the language of its last load.
		Dictionary<int, string> texts = Instance._string.GetValueOrDefault(Option.GetLanguage());
		if (texts == null)
		{
			// Every Language member was filled in the constructor, so this is reached only when
			// the saved language number is no member.
			return "";
		}
		return texts.GetValueOrDefault(id) ?? "";
	}

	public static string CommonString(int id)
	{
		return Instance._commonString.GetValueOrDefault(id) ?? "";
	}

	public void LoadCommonLanguage()
	{
		// _commonString stays empty until this runs, and it must run again after the language
		// changes.
		_commonString = Column(Read("CommonString"), Option.GetLanguage());
	}

	public bool isExistGacha(DesignCharacterGacha data)
	{
		// A gacha exists when at least one group row has its _gachaGroupId.
		return _gachaGroup.ContainsKey(data._gachaGroupId);
	}

	public DesignCharacterCombine GetCharacterCombine(int jobGrade) { return _characterCombine.GetValueOrDefault(Key(jobGrade)); }

	public DesignCharacterJobGrade GetDesignCharacterJobGrade(int jobGrade, int step = 1) { return _characterJobGrade.GetValueOrDefault(Key(jobGrade, step)); }

	public DesignCharacterJob GetDesignCharacterJob(int job) { return _characterJob.GetValueOrDefault(Key(job)); }

	public DesignCharacterGacha GetDesignGatcha(int gachaId) { return _gacha.GetValueOrDefault(Key(gachaId)); }

	public DesignCharacterGrade GetDesignCharacterGrade(int grade) { return _characterGrade.GetValueOrDefault(Key(grade)); }

	public DesignMonsterGrade GetMonsterGrade(int grade) { return _monsterGrade.GetValueOrDefault(Key(grade)); }

	/// <summary>
	/// Returns the stored list itself, or null for an unknown group id.
	/// </summary>
	public List<DesignCharacterGachaGroup> getDesignGachaGroup(int groupId) { return _gachaGroup.GetValueOrDefault(groupId); }

	public DesignCharacter GetDesignCharacter(int id) { return _character.GetValueOrDefault(Key(id)); }

	public DesignMonster GetDesignMonster(int id) { return _monster.GetValueOrDefault(Key(id)); }

	/// <summary>
	/// A FunctionType prints as its member name, so this matches only rows whose _functionType
	/// prints the same way.
	/// </summary>
	public DesignUnionLevel GetDesignUnionLevel(int level, DesignUnionLevel.FunctionType type) { return _unionLevel.GetValueOrDefault(Key(level, type)); }

	private static string Key(params object[] values)
	{
		// Key(3, 1) gives "3,1" and Key(7) gives "7"; Index and every getter must use this same
		// form.
		return string.Join(",", values);
	}

	private static Dictionary<string, T> Index<T>(List<T> rows, params string[] keyFields)
	{
		Dictionary<string, T> index = new Dictionary<string, T>();
		foreach (T row in rows)
		{
			object[] values = new object[keyFields.Length];
			for (int i = 0; i < keyFields.Length; i++)
			{
				// GetField finds only public instance fields; a key name that is not one gives
				// null, and GetValue then throws.
				values[i] = typeof(T).GetField(keyFields[i]).GetValue(row);
			}
			// Rows with the same key overwrite each other, so the last one in the file wins.
			index[Key(values)] = row;
		}
		return index;
	}

	// Non-empty lines of a table, each split at tabs.
	private static List<string[]> Read(string name)
	{
		List<string[]> rows = new List<string[]>();
		foreach (string line in Resources.Load<TextAsset>("Table/" + name).text.Split('\n'))
		{
			// Removing '\r' handles Windows line ends; lines that are then empty are dropped, so a
			// blank line makes no row.
			string text = line.TrimEnd('\r');
			if (text.Length > 0)
			{
				// Empty cells are kept, so "a\t\tb" gives three cells.
				rows.Add(text.Split('\t'));
			}
		}
		return rows;
	}

	// One row object per line, public fields filled by the header's names.
	private static List<T> Load<T>(string name) where T : new()
	{
		List<string[]> rows = Read(name);
		// An empty table has no rows[0], so this throws; header names must match field names
		// exactly, in case too.
		FieldInfo[] fields = new FieldInfo[rows[0].Length];
		for (int i = 0; i < fields.Length; i++)
		{
			fields[i] = typeof(T).GetField(rows[0][i]);
		}
		List<T> list = new List<T>();
		for (int r = 1; r < rows.Count; r++)
		{
			T row = new T();
			// A short line leaves the remaining fields at their defaults; cells beyond the header
			// are ignored.
			for (int i = 0; i < fields.Length && i < rows[r].Length; i++)
			{
				// A column with no matching field is skipped.
				if (fields[i] != null)
					fields[i].SetValue(row, Parse(fields[i].FieldType, rows[r][i]));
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
		// InvariantCulture makes "1.5" parse the same on every device; an empty cell, or one that
		// will not parse, throws here for numbers and enums and stops the whole load.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// Id to text in one language's column of a string table; Unknown reads Korean.
	private static Dictionary<int, string> Column(List<string[]> rows, Option.Language language)
	{
		if (language == Option.Language.Unknown)
		{
			language = Option.Language.Korean;
		}
		// The header must hold the member name exactly, e.g. "English"; if it is absent, col is
		// -1, passes the length check and reading rows[r][-1] throws.
		int col = Array.IndexOf(rows[0], language.ToString());
		Dictionary<int, string> texts = new Dictionary<int, string>();
		for (int r = 1; r < rows.Count; r++)
		{
			// The first cell must be an integer id or int.Parse throws; a row too short for the
			// column gives "", and a repeated id keeps its last text.
			texts[int.Parse(rows[r][0])] = col < rows[r].Length ? rows[r][col] : "";
		}
		return texts;
	}
}
