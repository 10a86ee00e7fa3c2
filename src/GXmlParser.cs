/*
 * Scans an XML string by hand for records under given tag paths and passes each record to a
 * callback. LoadString keeps the open element names in m_listDepth. Once that depth lies under a
 * requested path, element text goes into m_hashValue keyed by element name, and attributes go into
 * m_hashAttribute keyed by element and attribute name. When the selected element closes, the
 * callback runs and both tables are cleared. So the protected GetItem_ readers see a record only
 * from inside that callback.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class GXmlParser
{
	public delegate void	FuncNode( GXmlParser xml );
	private FuncNode		m_OnCallback;

	private int					m_nSelTag;
	private Dictionary<string, string>			m_hashValue;
	private Dictionary<string, string>			m_hashAttribute;
	private List<List<string>>	m_listTags;
	private List<string>			m_listDepth;
	
	private StringBuilder			m_sbCopy;

	public GXmlParser() 
	{
		m_OnCallback = new FuncNode(_OnDefaultNode);
		m_nSelTag = -1;
		m_hashValue = new Dictionary<string, string>();
		m_hashAttribute = new Dictionary<string, string>();
		m_listTags = new List<List<string>>();
		m_listDepth = new List<string>();
		m_sbCopy = new StringBuilder();
	}

	public void SetCallback(FuncNode funcCallback) { m_OnCallback = funcCallback; }

	public virtual void Release()
	{
	}

	public void LoadString(string strXml, string strTagSearch)
	{
		Release();

		if(string.IsNullOrEmpty(strXml) == true || string.IsNullOrEmpty(strTagSearch) == true)
		{
			return;
		}

		// Paths are separated by ';' and the names within a path by '/', for example
		// "root/item;root/other".
		string[] strSelectTags = strTagSearch.Split(';');
		for(int i=0; i<strSelectTags.Length; i++)
		{
			List<string> list = new List<string>();
			string[] strTags = strSelectTags[i].Split('/');
			for (int n = 0; n < strTags.Length; n++)
			{
				list.Add(strTags[n]);
			}
			m_listTags.Add(list);
		}

		for(int i=0; i<strXml.Length;)
		{
			int nOld = i;
			i = strXml.IndexOf("<", i);
			if(i == -1)
			{
				break;
			}

			// i now points just past '<'; for '?' and '!' tags the scan resumes from here, inside
			// the tag.
			i++;
			if(strXml[i] == '/')
			{
				// 해당하는 태그가 끝나는 구간
				if(m_nSelTag != -1)
				{
					// When the closing tag belongs to the selected path's own level or above, the
					// record is finished: the callback fires only if at least one value or
					// attribute was gathered, then both tables are cleared.
					if(m_listTags[m_nSelTag].Count > m_listDepth.Count - 1)
					{
						if(0 < m_hashValue.Count || 0 < m_hashAttribute.Count)
						{
							m_OnCallback(this);
							m_hashValue.Clear();
							m_hashAttribute.Clear();
						}
						m_nSelTag = -1;
					}
					else
					{
						// 데이터 갱신 구간
						string strValue = _CopyString(ref strXml, nOld+1, i-nOld-1-1);
						strValue = strValue.Trim();
						m_hashValue[m_listDepth[m_listDepth.Count-1]] = strValue;
					}
				}
				// Pops the innermost name without comparing it to the closing tag's name.
				m_listDepth.RemoveAt(m_listDepth.Count-1);
			}
			else if(strXml[i] == '?' || strXml[i] == '!')
			{
				continue;
			}
			else
			{
				// The tag name ends at the first space, '/' or '>', so names followed by a tab or
				// newline include those characters.
				int nAttrCheck = strXml.IndexOfAny(new char[]{' ','/','>'}, i);
				if(nAttrCheck == -1)
				{
					break;
				}
				// Pushed before _IsTagDepth so the check includes this element.
				m_listDepth.Add(_CopyString(ref strXml, i, nAttrCheck-i));
				if(_IsTagDepth() == true)
				{
					// Attributes are read only on or under a selected path; nAttrCheck then moves
					// to the '>' so the next search starts after the tag.
					int nAttrEnd = strXml.IndexOf('>', nAttrCheck);
					if(0 < nAttrEnd-nAttrCheck)
					{
						string strTempAttr = _CopyString(ref strXml, nAttrCheck+1, nAttrEnd-(nAttrCheck+1));
						// Attributes are read as name="value" or name='value' pairs; a value keeps its
						// spaces and loses its quotes.
						foreach(Match match in Regex.Matches(strTempAttr, "([^\\s=/]+)\\s*=\\s*(\"[^\"]*\"|'[^']*')"))
						{
							string strQuoted = match.Groups[2].Value;
							// id="3" on element item is stored under the key "item id" with the
							// value 3, the same key GetItem_A readers build from their two
							// arguments.
							m_hashAttribute[m_listDepth[m_listDepth.Count-1] + " " + match.Groups[1].Value] = strQuoted.Substring(1, strQuoted.Length-2);
						}
						nAttrCheck = nAttrEnd;
					}
				}
				i = nAttrCheck;

				// A self-closing tag ends where it stands, as its closing tag would: a record at the
				// selected path's level is handed on, and the depth entry is popped.
				int nTagEnd = strXml.IndexOf('>', i);
				// 0 < nTagEnd also rejects a missing '>', which comes back as -1.
				if(0 < nTagEnd && strXml[nTagEnd-1] == '/')
				{
					if(m_nSelTag != -1 && m_listTags[m_nSelTag].Count > m_listDepth.Count - 1)
					{
						if(0 < m_hashValue.Count || 0 < m_hashAttribute.Count)
						{
							m_OnCallback(this);
							m_hashValue.Clear();
							m_hashAttribute.Clear();
						}
						m_nSelTag = -1;
					}
					m_listDepth.RemoveAt(m_listDepth.Count-1);
				}
			}
		}
	}

	/// return 
	/// true : 읽어 들일 태그가 없을 경우
	/// false : 읽어 들일 태그가 돌고있는 중 
	private bool _IsTagDepth()
	{
		// Returns true and selects the first path whose names all match the start of the current
		// depth, so elements at or below that path match. With no paths given it returns true
		// without selecting; otherwise it returns false.
		bool bNotFound = true;
		for(int i=0; i<m_listTags.Count; i++)
		{
			List<string> list = m_listTags[i];
			if(list.Count <= m_listDepth.Count)
			{
				// A path that differs goes on to the next path instead of ending the search.
				bool IsMatch = true;
				for(int n=0; n<m_listDepth.Count && n<list.Count; n++)
				{
					if(m_listDepth[n] != list[n])
					{
						IsMatch = false;
					}
				}
				if(IsMatch)
				{
					m_nSelTag = i;
					return true;
				}
			}
			bNotFound = false;
		}
		return bNotFound;
	}
	
	private string _CopyString(ref string str, int nSel, int nSize)
	{
		// The shared builder is reset on each call, and the string it returns is not tied to it
		// afterwards.
		m_sbCopy.Length = 0;
		for(int i=nSel; i<(nSel+nSize); i++)
		{
			m_sbCopy.Append(str[i]);
		}
		return m_sbCopy.ToString();
	}

	private static void _OnDefaultNode(GXmlParser xml) 
	{
	}
	
	/// <summary>
	/// A missing item reads as 0 here and in the other numeric readers, and as an empty string in
	/// the string readers.
	/// </summary>
	protected int GetItem_Int(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.IntParse(str);
		}
		return 0;
	}
	
	protected float GetItem_Float(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.FloatParse(str);
		}
		return 0;
	}
	
	protected short GetItem_Int16(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.Int16Parse(str);
		}
		return 0;
	}
	
	protected int GetItem_Int32(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.IntParse(str);
		}
		return 0;
	}

	protected ushort GetItem_UInt16(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.UInt16Parse(str);
		}
		return 0;
	}
	
	protected uint GetItem_UInt32(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return GValueParse.UInt32Parse(str);
		}
		return 0;
	}
	
	protected string GetItem_Str(string strItem)
	{
		string str = null;
		if(m_hashValue.TryGetValue(strItem, out str) == true)
		{
			return str;
		}
		return string.Empty;
	}
	
	protected int GetItem_AInt(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			// int.Parse throws FormatException on text that is not an integer and
			// OverflowException outside the int range.
			return int.Parse(str);
		}
		return 0;
	}
	
	protected float GetItem_AFloat(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			return GValueParse.FloatParse(str);
		}
		return 0;
	}
	
	protected short GetItem_AInt16(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			// short.Parse throws on non-numeric text and on values outside the short range.
			return short.Parse(str);
		}
		return 0;
	}
	
	protected int GetItem_AInt32(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			return GValueParse.IntParse(str);
		}
		return 0;
	}
	
	protected ushort GetItem_AUInt16(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			return GValueParse.UInt16Parse(str);
		}
		return 0;
	}
	
	protected uint GetItem_AUInt32(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			return GValueParse.UInt32Parse(str);
		}
		return 0;
	}
	
	protected string GetItem_AStr(string strTag, string strItem)
	{
		string str = null;
		if(m_hashAttribute.TryGetValue(strTag + " " + strItem, out str) == true)
		{
			return str;
		}
		return string.Empty;
	}
}
