// Stand-in for the Play Games plug-in (sign-in and leaderboard service): signing in always succeeds
// and a submitted score is reported back, each through GPGManager's events.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

	internal static void Authenticated(string player) { authenticationSucceededEvent?.Invoke(player); }
	internal static void ScoreSubmitted(string id, long score)
	{
		submitScoreSucceededEvent?.Invoke(id, new Dictionary<string, object> { { "score", score } });
	}
}

public static class PlayGameServices
{
	static bool s_signedIn;

	public static bool isSignedIn() { return s_signedIn; }

	public static void authenticate()
	{
		Debug.Log("Play Games: sign in");
		s_signedIn = true;
		GPGManager.Authenticated("player");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("Play Games: submit " + score + " to " + leaderboardId);
		GPGManager.ScoreSubmitted(leaderboardId, score);
	}
}
