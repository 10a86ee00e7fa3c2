// Stand-in for the VoxelBusters notification wrapper (local and remote push, not available here): notifications are printed and kept in a list, kept across starts as the OS does, in <save folder>/notifications.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VoxelBusters.NativePlugins;

public class GVBNotificationManager : GSingletonMono<GVBNotificationManager>
{
	// Scheduled local notifications by id: "title: body @ due time".
	public Dictionary<string, string> scheduled = File.Exists(_Path()) ? File.ReadAllLines(_Path()).Select(l => l.Split('\t')).ToDictionary(a => a[0], a => a[1]) : new Dictionary<string, string>();

	static string _Path()
	{
		return Path.Combine(UnityEngine.Application.persistentDataPath, "notifications.txt");
	}

	void _Save()
	{
		Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
		File.WriteAllLines(_Path(), scheduled.Select(kv => kv.Key + "\t" + kv.Value));
	}

	public bool enableRemote
	{
		set { UnityEngine.Debug.Log("[Notifications] remote " + (value ? "on" : "off")); }
	}

	public void RegisterNotificationTypes(NotificationType type)
	{
		UnityEngine.Debug.Log("[Notifications] registered " + type);
	}

	public string Add(string a, string b, string title, string body, string c, long seconds)
	{
		string id = Guid.NewGuid().ToString("N");
		scheduled[id] = title + ": " + body + " @ " + DateTime.Now.AddSeconds(seconds).ToString("s");
		_Save();
		UnityEngine.Debug.Log("[Notifications] scheduled \"" + title + "\" in " + seconds + " s");
		return id;
	}

	public void Remove(string id)
	{
		if (null != id && scheduled.Remove(id))
		{
			_Save();
			UnityEngine.Debug.Log("[Notifications] removed");
		}
	}
}
