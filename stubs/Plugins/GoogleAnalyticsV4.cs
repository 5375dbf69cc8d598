// Stands in for the Google Analytics plug-in (GoogleAnalyticsV4): analytics is a service, so the
// events and screens the scripts report are only written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GoogleAnalyticsV4.LogEvent: " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
	}

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalyticsV4.LogScreen: " + title);
	}
}
