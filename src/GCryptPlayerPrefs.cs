using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with keys and values stored encoded: the UTF-8 bytes are XORed with a rolling key
/// and written as hex, so the save file holds no readable text. Also turns the id-keyed
/// GCryptValue dictionaries into save text and back.
/// </summary>
public static class GCryptPlayerPrefs
{
    private static readonly byte[] g_byKey = Encoding.UTF8.GetBytes("GCryptPlayerPrefs");

    public static void SetString(string strKey, string strValue)
    {
        PlayerPrefs.SetString(_Encode(strKey), _Encode(strValue));
    }

    /// <summary>
    /// A key that was never set gives null.
    /// </summary>
    public static string GetString(string strKey)
    {
        string strValue = PlayerPrefs.GetString(_Encode(strKey), null);
        return (null == strValue) ? null : _Decode(strValue);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The text is the entry count followed by ",id:value" per entry, e.g. "2,1:3,2:1", so an empty
    /// dictionary still gives the non-empty text "0".
    /// </summary>
    public static string ConvertObj2Str<T>(Dictionary<int, GCryptValue<T>> hashData)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(hashData.Count);
        foreach (KeyValuePair<int, GCryptValue<T>> kv in hashData)
        {
            sb.Append(',');
            sb.Append(kv.Key);
            sb.Append(':');
            sb.Append(Convert.ToString(kv.Value.value, System.Globalization.CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Replaces the dictionary's content with the entries of text made by ConvertObj2Str.
    /// </summary>
    public static void ConvertStr2Obj<T>(Dictionary<int, GCryptValue<T>> hashData, string strData)
    {
        hashData.Clear();

        string[] astr = strData.Split(',');
        for (int i = 1; i < astr.Length; ++i)
        {
            int nSep = astr[i].IndexOf(':');
            T value = (T)Convert.ChangeType(astr[i].Substring(nSep + 1), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            hashData[int.Parse(astr[i].Substring(0, nSep))] = new GCryptValue<T>(value);
        }
    }

    private static string _Encode(string strText)
    {
        byte[] byData = Encoding.UTF8.GetBytes(strText);
        StringBuilder sb = new StringBuilder(byData.Length * 2);
        for (int i = 0; i < byData.Length; ++i)
            sb.Append(((byte)(byData[i] ^ g_byKey[i % g_byKey.Length] ^ i)).ToString("X2"));
        return sb.ToString();
    }

    private static string _Decode(string strText)
    {
        byte[] byData = new byte[strText.Length / 2];
        for (int i = 0; i < byData.Length; ++i)
            byData[i] = (byte)(Convert.ToByte(strText.Substring(i * 2, 2), 16) ^ g_byKey[i % g_byKey.Length] ^ i);
        return Encoding.UTF8.GetString(byData);
    }
}
