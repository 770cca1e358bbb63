// Stands in for the analytics service plug-in: each call is written as one log line, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataPlugin
{
	public static void SessionStarted(string appId, string channelId)
	{
		Debug.Log("TalkingData: SessionStarted " + appId + " " + channelId);
	}

	public static void SessionStoped()
	{
		Debug.Log("TalkingData: SessionStoped");
	}

	public static void TrackEventWithParameters(string eventId, string label, Dictionary<string, object> parameters)
	{
		string values = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Debug.Log("TalkingData: TrackEventWithParameters " + eventId + " [" + label + "] {" + values + "}");
	}
}
