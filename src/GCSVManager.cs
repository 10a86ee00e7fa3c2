using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the resource path of each registered table. Tables load one at a time through Load(), or
/// at once through Load(parser); Add reads no file.
/// </summary>
public class GCSVManager
{
	private List<GCSVParser>				m_listParser = new List<GCSVParser>();
	private Dictionary<GCSVParser, string>	m_hashPath = new Dictionary<GCSVParser, string>();
	private int								m_nLoadIndex;

	/// <summary>
	/// Adding a parser again only changes its path.
	/// </summary>
	public void Add(GCSVParser parser, string strPath)
	{
		if (m_hashPath.ContainsKey(parser) == false)
		{
			m_listParser.Add(parser);
		}
		m_hashPath[parser] = strPath;
	}

	/// <summary>
	/// Loads the next registered table not loaded yet, in the order of Add, and returns true while
	/// registered tables are left. Each table is tried once here; tables added later are taken in
	/// turn by later calls.
	/// </summary>
	public bool Load()
	{
		while (m_nLoadIndex < m_listParser.Count)
		{
			GCSVParser parser = m_listParser[m_nLoadIndex++];
			if (parser.isLoaded == false)
			{
				Load(parser);
				break;
			}
		}
		return m_nLoadIndex < m_listParser.Count;
	}

	/// <summary>
	/// Reads the table's file now unless it is loaded or was never added. A missing file leaves it
	/// unloaded.
	/// </summary>
	public void Load(GCSVParser parser)
	{
		string strPath = null;
		if (parser.isLoaded == true || m_hashPath.TryGetValue(parser, out strPath) == false)
		{
			return;
		}
		TextAsset text = Resources.Load<TextAsset>(strPath);
		if (null == text)
		{
			Debug.LogError("CSV not found: " + strPath);
			return;
		}
		parser.LoadString(text.text);
	}
}
