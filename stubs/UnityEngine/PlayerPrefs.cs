// Stand-in for Unity's PlayerPrefs (engine not available here): kept in memory, read from and saved to <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Clear() { s_values = null; }
		// one "key<TAB>value" a line, with \\, \t, \n and \r escaped
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length == 2) s_values[Unescape(p[0])] = Unescape(p[1]);
					}
				return s_values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, b.ToString());
		}
	}
}
