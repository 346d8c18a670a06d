/*
 * Keeps one persistent instance that passes game events to Google Analytics as a category and an
 * action.
 */
using UnityEngine;

public class AnalyticsHandler : MonoBehaviour
{
	public static AnalyticsHandler instance;

	private void Start()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void LogEvent(string eventCategory, string eventAction)
	{
		// Sends an empty label and a value of 0 with each event.
		GoogleAnalyticsV4.instance.LogEvent(eventCategory, eventAction, string.Empty, 0);
	}
}
