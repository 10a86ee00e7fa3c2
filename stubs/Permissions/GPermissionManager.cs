// Stand-in for Android runtime permissions (OS, not available here): none granted at a first start; a request grants them and the grant is kept in <save folder>/permissions.txt.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GPermissionManager : GSingletonMono<GPermissionManager>
{
	public delegate void func(string result);

	static string _Path()
	{
		return Path.Combine(Application.persistentDataPath, "permissions.txt");
	}

	static List<string> _Granted()
	{
		return File.Exists(_Path()) ? new List<string>(File.ReadAllLines(_Path())) : new List<string>();
	}

	public bool HasPermission(string[] permissions)
	{
		List<string> granted = _Granted();
		foreach (string p in permissions)
		{
			if (!granted.Contains(p))
				return false;
		}
		return true;
	}

	public void RequestPermissions(string[] permissions, func cb)
	{
		List<string> granted = _Granted();
		foreach (string p in permissions)
		{
			if (!granted.Contains(p))
				granted.Add(p);
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(_Path(), granted);
		UnityEngine.Debug.Log("[Permissions] granted " + string.Join(", ", permissions));
		StartCoroutine(_Answer(cb));
	}

	// The answer comes a frame later, as the system dialog's would.
	IEnumerator _Answer(func cb)
	{
		yield return null;
		if (null != cb) cb("granted");
	}
}
