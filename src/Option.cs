/*
 * Reads and writes the player's options in PlayerPrefs: the language as an int under "Language",
 * and every other option as a string under its OptionType member's name.
 */
using UnityEngine;

// The player's options (language and others), kept in PlayerPrefs.
public class Option
{
	public enum Language
	{
		Unknown,
		Korean,
		English,
		Japanese,
		Chinese,
	}

	public enum OptionType
	{
		Read_Permission,
	}

	public static Language GetLanguage()
	{
		// With no saved value this gives Unknown; a saved number that is no member still casts
		// without error and gives a Language with no name.
		return (Language)PlayerPrefs.GetInt("Language", (int)Language.Unknown);
	}

	public static void SetLanguage(Language language)
	{
		PlayerPrefs.SetInt("Language", (int)language);
	}

	public static string GetOption(OptionType type, string defaultValue)
	{
		// The key is the member's name, so renaming an OptionType member loses its saved value.
		return PlayerPrefs.GetString(type.ToString(), defaultValue);
	}

	public static void SetOption(OptionType type, string value)
	{
		PlayerPrefs.SetString(type.ToString(), value);
	}
}
