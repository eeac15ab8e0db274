// Stand-in for the Facebook plug-in (sign-in and social service): it prints what it is asked to do.
// Login succeeds as a user named by the FACEBOOK_USER setting (default "Player"), unless a test makes it
// refuse; friends' scores are the scores submitted here, best first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookUser
{
	public string m_name;
	public int m_score;
}

public class FacebookInterface
{
	public static FacebookInterface s_instance;
	public bool m_refuseLogin;
	public List<FacebookUser> m_friends = new List<FacebookUser>();
	public FacebookUser loggedInUser;

	public static FacebookInterface SharedInstance()
	{
		return s_instance ?? (s_instance = new FacebookInterface());
	}

	public bool isSessionValid() { return loggedInUser != null; }

	public void login(Action<object> callback)
	{
		Debug.Log("Facebook: login");
		if (!m_refuseLogin)
			loggedInUser = new FacebookUser { m_name = Environment.GetEnvironmentVariable("FACEBOOK_USER") ?? "Player" };
		callback(isSessionValid());
	}

	public void getMyDetails(Action<object> callback) { callback(isSessionValid()); }

	public void getFriendsScore(Action<object> callback)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["allFriends"] = m_friends.OrderByDescending(f => f.m_score).ToArray();
		callback(isSessionValid() ? data : null);
	}

	public void submitMyScore(int score, Action<object> callback)
	{
		Debug.Log("Facebook: submit score " + score);
		if (!m_friends.Contains(loggedInUser))
			m_friends.Add(loggedInUser);
		loggedInUser.m_score = score;
		callback(true);
	}

	public void postScoreOnWall(int score, Action<object> callback)
	{
		Debug.Log("Facebook: post score " + score + " on the wall");
		callback(isSessionValid());
	}
}

public static class FacebookAndroid
{
	public static void showDialog(string dialog, Dictionary<string, string> parameters)
	{
		Debug.Log("Facebook: dialog " + dialog + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
