// Stand-in for the VoxelBusters game-services wrapper (Google Play Games / Game Center, not available here): signs in as a local player, keeps scores and achievements in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using AuthenticationCompletion = VoxelBusters.NativePlugins.LocalUser.AuthenticationCompletion;

public class GVBGameServicesManager : GSingletonMono<GVBGameServicesManager>
{
	const string NOT_SIGNED_IN = "not signed in";

	// Best score per leaderboard id.
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	Dictionary<string, Achievement> m_hashAchievement = new Dictionary<string, Achievement>();

	public bool authenticated { get; private set; }

	// Callbacks come a frame later, as the platform's would.
	void Later(Action a)
	{
		StartCoroutine(_Later(a));
	}

	IEnumerator _Later(Action a)
	{
		yield return null;
		a();
	}

	public void Login(AuthenticationCompletion cb, float timeout)
	{
		_Login(null == cb ? null : new Action<bool, string>(cb));
	}

	// float/double keep a method-group call with 0f on the overload above.
	public void Login(LocalUser.AuthenticationCompletion cb, double timeout)
	{
		_Login(null == cb ? null : new Action<bool, string>(cb));
	}

	void _Login(Action<bool, string> cb)
	{
		if (!authenticated)
			UnityEngine.Debug.Log("[GameServices] signed in as local player");
		authenticated = true;
		Later(() => { if (null != cb) cb(true, null); });
	}

	public void Logout(Action<bool, string> cb)
	{
		authenticated = false;
		UnityEngine.Debug.Log("[GameServices] signed out");
		if (null != cb)
			Later(() => cb(true, null));
	}

	public void LoadAchievements(Action<bool> cb)
	{
		bool error = !authenticated;
		if (null != cb)
			Later(() => cb(error));
	}

	public void LoadAchievementDescriptions(Action<bool> cb)
	{
		LoadAchievements(cb);
	}

	public void ShowLeaderboardUIWithGlobalID(string id, eLeaderboardTimeScope scope, GameServiceViewClosed cb)
	{
		long score;
		scores.TryGetValue(id, out score);
		UnityEngine.Debug.Log("[GameServices] leaderboard " + id + ": best " + score);
		Later(() => { if (null != cb) cb(authenticated ? null : NOT_SIGNED_IN); });
	}

	public void ShowAchievementsUI(GameServiceViewClosed cb)
	{
		UnityEngine.Debug.Log("[GameServices] achievements: " + m_hashAchievement.Count + " completed");
		Later(() => { if (null != cb) cb(authenticated ? null : NOT_SIGNED_IN); });
	}

	public Achievement FindAchievement(string id)
	{
		Achievement ach;
		m_hashAchievement.TryGetValue(id, out ach);
		return ach;
	}

	// The game counts progress itself and reports 1 point when a row is reached, so one point completes it.
	public void ReportProgressWithGlobalID(string id, int points, Action<bool, string> cb)
	{
		if (authenticated && 0 < points && null == FindAchievement(id))
		{
			Achievement ach = new Achievement();
			ach.PercentageCompleted = 100;
			m_hashAchievement[id] = ach;
			UnityEngine.Debug.Log("[GameServices] achievement " + id + " completed");
		}
		_Reported(cb);
	}

	public void ReportScoreWithGlobalID(string id, int score, Action<bool, string> cb)
	{
		if (authenticated)
		{
			long best;
			if (!scores.TryGetValue(id, out best) || best < score)
				scores[id] = score;
			UnityEngine.Debug.Log("[GameServices] score " + score + " on " + id);
		}
		_Reported(cb);
	}

	void _Reported(Action<bool, string> cb)
	{
		bool ok = authenticated;
		if (null != cb)
			Later(() => cb(ok, ok ? null : NOT_SIGNED_IN));
	}
}
