// Stand-in for the IGAWorks wrapper (analytics / attribution, outside service, not available here): events are printed and kept in a list.
using System.Collections.Generic;

public class GIgawManager : GSingletonMono<GIgawManager>
{
	public List<string> events = new List<string>();

	void _Add(string kind, string name)
	{
		events.Add(kind + ":" + name);
		UnityEngine.Debug.Log("[IGAWorks] " + kind + " " + name);
	}

	public void firstTimeExperience(string step)
	{
		_Add("firstTimeExperience", step);
	}

	public void retention(string eventName)
	{
		_Add("retention", eventName);
	}

	public void buy(string productName)
	{
		_Add("buy", productName);
	}
}
