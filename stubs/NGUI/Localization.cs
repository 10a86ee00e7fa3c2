// Stand-in for NGUI's Localization (outside code not available here): reads the "Localization" CSV (KEY,<language>...) through loadFunction; a language change reaches every OnLocalize.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate byte[] LoadFunction(string path);

	public static LoadFunction loadFunction;
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static string mLanguage;
	static int mIndex = -1;

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) language = PlayerPrefs.GetString("Language", "English");
			return mLanguage;
		}
		set
		{
			if (mLanguage == value && mIndex >= 0) return;
			mLanguage = value;
			mIndex = Load() ? System.Array.IndexOf(mLanguages, value) : -1;
			if (mIndex < 0) return;
			PlayerPrefs.SetString("Language", value);
			HashSet<GameObject> done = new HashSet<GameObject>();
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
				if (done.Add(mb.gameObject)) mb.gameObject.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	// The key's text in the current language (an unknown language falls back to the first column, an
	// empty cell to the first column's text, as NGUI); the key itself when it has no row.
	public static string Get(string key)
	{
		string lang = language; // the first use selects the saved language
		if (mIndex < 0)
		{
			if (!Load() || mLanguages.Length == 0) return key;
			mIndex = 0;
			mLanguage = mLanguages[0];
		}
		string[] vals;
		if (!mDictionary.TryGetValue(key, out vals)) return key;
		return mIndex < vals.Length && vals[mIndex].Length > 0 ? vals[mIndex] : vals[0];
	}

	static bool Load()
	{
		if (mDictionary != null) return true;
		byte[] bytes = loadFunction != null ? loadFunction("Localization") : null;
		if (bytes == null) return false;
		List<string[]> rows = ReadCSV(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
		if (rows.Count == 0) return false;
		mLanguages = new string[rows[0].Length - 1];
		System.Array.Copy(rows[0], 1, mLanguages, 0, mLanguages.Length);
		mDictionary = new Dictionary<string, string[]>();
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i].Length < 2 || rows[i][0].Length == 0) continue;
			string[] vals = new string[rows[i].Length - 1];
			System.Array.Copy(rows[i], 1, vals, 0, vals.Length);
			mDictionary[rows[i][0]] = vals;
		}
		return true;
	}

	// Comma-separated rows; a field in double quotes may hold commas, line breaks and "" for a quote; \n in a field is a line break.
	static List<string[]> ReadCSV(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(sb.ToString().Replace("\\n", "\n")); sb.Length = 0; }
			else if (c == '\n')
			{
				row.Add(sb.ToString().Replace("\\n", "\n"));
				sb.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
				row.Clear();
			}
			else if (c != '\r') sb.Append(c);
		}
		return rows;
	}
}
