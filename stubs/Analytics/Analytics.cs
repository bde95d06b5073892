// Stand-in for the Google Analytics plug-ins (CGoogleAnalytics and GoogleAnalytics): prints and keeps what they receive.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsStandIn
{
	public static readonly List<string> Received = new List<string>(); // every line logged, in order (tests clear it)

	internal static void Log(string line)
	{
		Received.Add(line);
		Debug.Log("[analytics] " + line);
	}
}

public class CGoogleAnalytics : MonoBehaviour
{
	public Tracker analytics; // null until Connect

	public void Connect()
	{
		analytics = new Tracker();
		AnalyticsStandIn.Log("connect");
	}

	public class Tracker
	{
		public void TrackAppview(string screen) { AnalyticsStandIn.Log("appview " + screen); }
		public void TrackEvent(string category, string label, string action, int value)
		{
			AnalyticsStandIn.Log("event category=" + category + " label=" + label + " action=" + action + " value=" + value);
		}
		public void TrackSession(bool start) { AnalyticsStandIn.Log("session " + start); }
	}
}

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();

	public void LogEvent(string category, string action) { AnalyticsStandIn.Log("log event category=" + category + " action=" + action); }
}
