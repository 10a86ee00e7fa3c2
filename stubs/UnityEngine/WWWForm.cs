// Stand-in for Unity's WWWForm (engine not available here): form fields sent url-encoded as POST data.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder m_data = new StringBuilder();

		public void AddField(string fieldName, string value) { m_data.Append(m_data.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? "")); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_data.ToString()); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}
}
