// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAAccount): not rebuilt, each call logs a line.
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingData start: app " + appId + ", channel " + channelId);
	}
}

public static class TDGAAccount
{
	public static void SetAccount(string accountId)
	{
		Debug.Log("TalkingData account: " + accountId);
	}
}
