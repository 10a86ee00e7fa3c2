using System;
using System.Globalization;

/// <summary>
/// Text to value without exceptions: text that cannot be read gives 0 (or default).
/// </summary>
public static class GValueParse
{
	public static int IntParse(string str)
	{
		int n;
		int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}

	public static float FloatParse(string str)
	{
		float f;
		float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		return f;
	}

	public static short Int16Parse(string str)
	{
		short n;
		short.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}

	public static ushort UInt16Parse(string str)
	{
		ushort n;
		ushort.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}

	public static uint UInt32Parse(string str)
	{
		uint n;
		uint.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}

	/// <summary>
	/// Reads DateTime.ToString() text, which is written in the current culture.
	/// </summary>
	public static DateTime DateParse(string str)
	{
		DateTime dt;
		DateTime.TryParse(str, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt);
		return dt;
	}
}
