using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads CSV text whose first row names the columns and hands every later row to the callback as
/// a table from column name to cell text. Cells in double quotes may hold commas ("" is a quote).
/// </summary>
public class GCSVParser
{
	public delegate void	FuncNode( Dictionary<string, string> hashValue );
	private FuncNode		m_OnCallback;
	private bool			m_IsLoaded;

	public bool isLoaded { get { return m_IsLoaded; } }

	public GCSVParser()
	{
		m_OnCallback = new FuncNode(_OnDefaultNode);
	}

	public void SetCallback(FuncNode funcCallback) { m_OnCallback = funcCallback; }

	/// <summary>
	/// Subclasses drop their rows and call this, so the table can be loaded again.
	/// </summary>
	public virtual void Release()
	{
		m_IsLoaded = false;
	}

	/// <summary>
	/// Rows already held are kept; empty lines are skipped and a short row lacks its last columns.
	/// </summary>
	public void LoadString(string strCSV)
	{
		int nPos = 0;
		List<string> listHeader = _ReadRow(strCSV, ref nPos);
		for (int i = 0; i < listHeader.Count; i++)
		{
			listHeader[i] = listHeader[i].Trim().TrimStart('\uFEFF');
		}

		while (nPos < strCSV.Length)
		{
			List<string> listCell = _ReadRow(strCSV, ref nPos);
			if (listCell.Count == 1 && listCell[0].Trim().Length == 0)
			{
				continue;
			}
			Dictionary<string, string> hashValue = new Dictionary<string, string>();
			for (int i = 0; i < listCell.Count && i < listHeader.Count; i++)
			{
				hashValue[listHeader[i]] = listCell[i];
			}
			m_OnCallback(hashValue);
		}
		m_IsLoaded = true;
	}

	/// <summary>
	/// Reads one line from nPos on and leaves nPos at the start of the next one; '\r' is dropped.
	/// </summary>
	private static List<string> _ReadRow(string str, ref int nPos)
	{
		List<string> list = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool IsQuote = false;
		for (; nPos < str.Length; nPos++)
		{
			char c = str[nPos];
			if (IsQuote)
			{
				if (c != '"') sb.Append(c);
				else if (nPos + 1 < str.Length && str[nPos + 1] == '"') sb.Append(str[++nPos]);
				else IsQuote = false;
			}
			else if (c == '"') IsQuote = true;
			else if (c == ',') { list.Add(sb.ToString()); sb.Length = 0; }
			else if (c == '\n') { nPos++; break; }
			else if (c != '\r') sb.Append(c);
		}
		list.Add(sb.ToString());
		return list;
	}

	private static void _OnDefaultNode(Dictionary<string, string> hashValue)
	{
	}

	// A missing column or unreadable text gives 0, "" or false.
	protected int GetItem_Int(Dictionary<string, string> hashValue, string strItem)
	{
		return GValueParse.IntParse(GetItem_Str(hashValue, strItem));
	}

	protected float GetItem_Float(Dictionary<string, string> hashValue, string strItem)
	{
		return GValueParse.FloatParse(GetItem_Str(hashValue, strItem));
	}

	protected string GetItem_Str(Dictionary<string, string> hashValue, string strItem)
	{
		string str = null;
		if (hashValue.TryGetValue(strItem, out str) == true)
		{
			return str;
		}
		return string.Empty;
	}

	/// <summary>
	/// TRUE/true, Y/y or a non-zero number read as true.
	/// </summary>
	protected bool GetItem_Bool(Dictionary<string, string> hashValue, string strItem)
	{
		string str = GetItem_Str(hashValue, strItem).Trim();
		bool b;
		if (bool.TryParse(str, out b) == true)
		{
			return b;
		}
		return str == "Y" || str == "y" || GValueParse.IntParse(str) != 0;
	}
}
