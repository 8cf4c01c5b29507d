/*
 * Loads one language's interface strings into a shared dictionary and looks them up by bracketed
 * tag. The device language picks a text asset under Resources/Language, and that asset's tag|value
 * lines are parsed once. The static Localize methods read from the instance that first called
 * Initialize, so Initialize must run before any bracketed lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localizer : ScriptableObject
{
	/// <summary>
	/// Set by the first Initialize and never cleared. Ready and both Localize methods depend on it.
	/// </summary>
	private static Localizer _instance;

	private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

	public static bool Ready
	{
		get { return _instance != null; }
	}

	private void OnEnable()
	{
		
	}
	
	/// <summary>
	/// Only the first call, on any instance, loads strings. Later calls do nothing.
	/// </summary>
	public void Initialize()
	{
		if (_instance == null)
		{
			_instance = this;
			LoadTags();
		}
	}

	#region Load Tags

	private void LoadTags()
	{
		string languageId = GetLanguageId();
        TextAsset txt = Resources.Load<TextAsset>("Language/" + languageId);
		if (txt == null)
		{
            Debug.LogError(string.Format("Text file for <b>Language/{0}</b> not found!", languageId));
            // If the en-GB asset is also missing, txt stays null and txt.text throws.
            txt = Resources.Load<TextAsset>("Language/en-GB");
		}
		ReadTags(txt.text);
	}

	#endregion

	#region Parse

	/// <summary>
    /// Uses the Unity language set to work out what language 
    /// we should be using from our acceptable languages
    /// </summary>
	public static string GetLanguageId()
	{
		switch (Application.systemLanguage)
	    {
		    case SystemLanguage.English: return "en-GB";
		    case SystemLanguage.French: return "fr-FR";
		    case SystemLanguage.Italian: return "it-IT";
		    case SystemLanguage.German: return "de-DE";
		    case SystemLanguage.Spanish: return "es-ES";
		    case SystemLanguage.Polish: return "pl-PL";
		    case SystemLanguage.Dutch: return "nl-NL";
		    case SystemLanguage.Russian: return "ru-RU";
		    case SystemLanguage.Portuguese: return "pt-BR";
		    default: return "en-GB";
		}
	}

	/// <summary>
	/// Uses the same table as the parameterless overload, so the two switches must be edited
	/// together.
	/// </summary>
	public static string GetLanguageId(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.English: return "en-GB";
			case SystemLanguage.French: return "fr-FR";
			case SystemLanguage.Italian: return "it-IT";
			case SystemLanguage.German: return "de-DE";
			case SystemLanguage.Spanish: return "es-ES";
			case SystemLanguage.Polish: return "pl-PL";
			case SystemLanguage.Dutch: return "nl-NL";
			case SystemLanguage.Russian: return "ru-RU";
			case SystemLanguage.Portuguese: return "pt-BR";
			default: return "en-GB";
		}
	}

	/// <summary>
	/// Only lines that start exactly with // are skipped, and the tag is not trimmed. A line
	/// without '|' throws, a repeated tag makes Add throw, and text after a second '|' is dropped.
	/// For example, TITLE|Hi\nthere stores key TITLE with Hi and there on two lines.
	/// </summary>
	private void ReadTags(string text)
	{
		// what we want to read here is a text file with one tag|value pair per line.

		string[] tagStrs = text.Split('\n');

		foreach (string line in tagStrs)
		{
			// Ignore comments and blank lines
			if (!line.StartsWith("//") && line.Trim() != string.Empty)
			{	
				//now, break this at the |
				string[] words = line.Split('|');
				// Add the tag name and its text to the dictionary. We'll substitute line
				// breaks here since we can't see them in a text file otherwise.
				_strings.Add(words[0], words[1].Replace("\\n", "\n").Trim());

			}
		}
	}

	#endregion

	/// <summary>
	/// Returns the Localized Tag given
	/// </summary>
	public static string Localize(string tag)
	{
		//make sure what we've been given really is a tag, bail out if it's not
		if (!(tag.StartsWith("[") && tag.EndsWith("]")))
		{
			// Untagged text is returned unchanged.
			Debug.LogError("<color=red>Localizer.Localizer(): error: not a tag '" + tag + "'.</color>");
			return tag;
		}

		//chop off the [ and ]
		tag = tag.Substring(1, tag.Length - 2);

		// debug warning
		if (!_instance._strings.ContainsKey(tag))
		{
			Debug.LogError("<color=red>Localizer.Localizer(): error: unknown tag '" + tag + "'.</color>");
			return tag;
		}

		// A tag such as [TITLE] is looked up as TITLE; an unknown one is logged and returned as TITLE.
		return _instance._strings[tag];
	}

	
	/// <summary>
	/// The stored value is used as a format string: "Score: {0}" with argument 5 returns "Score:
	/// 5".
	/// </summary>
	public static string Localize(string tag, params object[] args)
	{
		//make sure what we've been given really is a tag, bail out if it's not
		if (!(tag.StartsWith("[") && tag.EndsWith("]")))
		{
			Debug.LogError("<color=red>Localizer.Localizer(): error: not a tag '" + tag + "'.</color>");
			return tag;
		}

		//chop off the [ and ]
		tag = tag.Substring(1, tag.Length - 2);

		// debug warning
		if (!_instance._strings.ContainsKey(tag))
		{
			Debug.LogError("<color=red>Localizer.Localizer(): error: unknown tag '" + tag + "'.</color>");
			return tag;
		}

		return string.Format(_instance._strings[tag], args);
	}
}
