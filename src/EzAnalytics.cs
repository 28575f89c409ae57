using UnityEngine;

/// <summary>
/// The analytics service is not part of the game; its events are logged.
/// </summary>
public static class EzAnalytics
{
	public static void LogEvent(string category, string action, string label)
	{
		Debug.Log("Event: " + category + " / " + action + " / " + label);
	}
}
