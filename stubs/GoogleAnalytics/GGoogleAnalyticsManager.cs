// Stand-in for the Google Analytics wrapper (outside service, not available here): events are printed and kept in a list.
using System.Collections.Generic;

public class GGoogleAnalyticsManager : GSingletonMono<GGoogleAnalyticsManager>
{
	public List<string> events = new List<string>();

	public void Log(string category, string action)
	{
		events.Add(category + "/" + action);
		UnityEngine.Debug.Log("[GoogleAnalytics] " + category + " " + action);
	}
}
