// Stand-in for the VoxelBusters notification wrapper (local and remote push, not available here): notifications are printed and kept in a list.
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public class GVBNotificationManager : GSingletonMono<GVBNotificationManager>
{
	// Scheduled local notifications by id: "title: body @ due time".
	public Dictionary<string, string> scheduled = new Dictionary<string, string>();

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
		UnityEngine.Debug.Log("[Notifications] scheduled \"" + title + "\" in " + seconds + " s");
		return id;
	}

	public void Remove(string id)
	{
		if (null != id && scheduled.Remove(id))
			UnityEngine.Debug.Log("[Notifications] removed");
	}
}
