// Stand-in for the Facebook SDK wrapper (outside service, not available here): signs in as a local player; profile, score and friends in memory (no friends unless a test adds them).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GFaceBookManager : GSingletonMono<GFaceBookManager>
{
	public struct User
	{
		public string id;
		public string name;
		public int score;
		public string url;
		public bool silhouette;
	}

	// A null error means success.
	public delegate void func(string error, bool IsCancelled);

	const string NOT_SIGNED_IN = "not signed in";

	public User myInfo;
	public List<User> listFriend = new List<User>();

	public bool connected { get; private set; }
	public bool publishAction { get; private set; }

	// Callbacks come a frame later, as the service's would.
	void Later(Action a)
	{
		StartCoroutine(_Later(a));
	}

	IEnumerator _Later(Action a)
	{
		yield return null;
		a();
	}

	void _Answer(func cb)
	{
		string error = connected ? null : NOT_SIGNED_IN;
		if (null != cb)
			Later(() => cb(error, false));
	}

	public void Login(func cb, bool publish)
	{
		connected = true;
		publishAction = publish;
		myInfo.id = "local";
		myInfo.name = "Local Player";
		myInfo.url = string.Empty;
		UnityEngine.Debug.Log("[Facebook] signed in as local player");
		_Answer(cb);
	}

	public void Logout()
	{
		connected = false;
		publishAction = false;
		UnityEngine.Debug.Log("[Facebook] signed out");
	}

	public void GetMyInfo(func cb = null)
	{
		_Answer(cb);
	}

	public void LoadFriend(func cb = null)
	{
		_Answer(cb);
	}

	public void PostScore(int score, func cb = null)
	{
		if (connected)
		{
			myInfo.score = score;
			UnityEngine.Debug.Log("[Facebook] score " + score);
		}
		_Answer(cb);
	}

	// Nothing can be downloaded here, so no picture: the callback gets null.
	public void GetPicture(string url, Action<Texture2D> cb)
	{
		if (null != cb)
			Later(() => cb(null));
	}
}
