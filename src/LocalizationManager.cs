/*
 * Looks up display strings by key from a CSV resource named Localization, using the column for the
 * system language. The table loads on the first lookup; XXX and YYY placeholders are substituted,
 * and the one-argument lookup turns << and >> into color tags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class LocalizationManager : MonoBehaviour {
	public static LocalizationManager instance;
	private Dictionary<string, string> localization;
	private int currentLanguage;

	public string GetString(string key){
		if (localization != null) {
			if (localization.ContainsKey (key))
				return localization [key].Replace ("<<", "<color=#ffffffff>").Replace (">>", "</color>");
			else
				return "String not found!";
		} else {
			// After loading, the recursive call repeats the lookup against the new table.
			LoadLocalization ();
			return GetString (key);
		}
	}

	public string GetString(string key, string XXX){
		if (localization != null) {
			if (localization.ContainsKey (key))
				return localization [key].Replace ("XXX", XXX); 				
			else
				return "String not found!";
		} else {
			LoadLocalization ();
			return GetString (key, XXX);
		}
	}

	public string GetString(string key, string XXX, string YYY){
		if (localization != null) {
			if (localization.ContainsKey (key))
				return localization [key].Replace ("XXX", XXX).Replace ("YYY", YYY);
			else
				return "String not found!";
		} else {
			LoadLocalization ();
			return GetString (key, XXX, YYY);
		}
	}

	public void LoadLocalization(){
	
		string[] lines=Resources.Load<TextAsset> ("Localization").text.Split('\n');
		localization = new Dictionary<string, string> ();
		// Unlisted system languages fall back to index 0.
		switch (Application.systemLanguage) {
		case SystemLanguage.German:
			currentLanguage = 1;
			break;
		case SystemLanguage.Italian:
			currentLanguage = 2;
			break;
		case SystemLanguage.Spanish:
			currentLanguage = 3;
			break;
		case SystemLanguage.Portuguese:
			currentLanguage = 4;
			break;
		case SystemLanguage.Japanese:
			currentLanguage = 5;
			break;
		case SystemLanguage.ChineseSimplified:
			currentLanguage = 6;
			break;
		case SystemLanguage.French:
			currentLanguage = 7;
			break;
		case SystemLanguage.Russian:
			currentLanguage = 8;
			break;
		default:
			currentLanguage = 0;
			break;
		}
		// Saved under currentLanguage in preferences on every load.
		PlayerPrefs.SetInt ("currentLanguage", currentLanguage);
		foreach (string line in lines) {
			string[] pair = SplitCsvLine (line);
			// An empty row, such as the one after a trailing newline, holds no entry.
			if (pair.Length == 0)
				continue;

			// Column 0 holds the key, so language n reads column n+1; a duplicate key or a row
			// with too few columns throws.
			localization.Add (pair[0], pair[currentLanguage+1]);
		}
	}

	public static string[] SplitCsvLine(string line)
	{
		// Each match is one field: an empty field before a comma or line end, a double-quoted
		// field where "" stands for a quote, or an unquoted run. The doubled quotes are returned
		// as they are.
		return (from System.Text.RegularExpressions.Match m in Regex.Matches(line,
			@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
			RegexOptions.ExplicitCapture)
			select m.Groups[1].Value).ToArray();
	}

	public int GetCurrentLanguage(){
		return currentLanguage;
	}
}
