// Stand-in for the game's leaderboard server: it keeps each player's best score under the Base64 of the
// Facebook name, in memory, and answers from what was posted. The OFFLINE setting (or a test) takes the
// network away.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public enum eResponseStatus
{
	Success,
	Failure
}

public class ServerResponse
{
	public eResponseStatus m_status;
	public object m_data;
}

public class ServerInterface : MonoBehaviour
{
	static ServerInterface s_instance;
	public static bool s_offline = Environment.GetEnvironmentVariable("OFFLINE") != null;
	public static Dictionary<string, int> s_bestScores = new Dictionary<string, int>();
	public bool m_IsNetworkAvailable;

	public static ServerInterface SharedInstance()
	{
		if (s_instance == null)
			s_instance = new GameObject("ServerInterface").AddComponent<ServerInterface>();
		return s_instance;
	}

	public IEnumerator checkIfNetworkIsAvailable()
	{
		yield return null;
		m_IsNetworkAvailable = !s_offline;
	}

	static string PlayerKey()
	{
		FacebookUser user = FacebookInterface.SharedInstance().loggedInUser;
		return user == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(user.m_name));
	}

	public void getLeaderBoard(int start, int count, Action<ServerResponse> callback)
	{
		Debug.Log("Server: leaderboard " + start + " to " + (start + count - 1));
		if (s_offline)
		{
			callback(new ServerResponse { m_status = eResponseStatus.Failure });
			return;
		}
		List<Dictionary<string, object>> rows = s_bestScores.OrderByDescending(s => s.Value).Select((s, i) =>
			new Dictionary<string, object> { { "name", s.Key }, { "rank", i + 1 }, { "score", s.Value } }).ToList();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["scores"] = rows.Skip(start - 1).Take(count).Cast<object>().ToList();
		Dictionary<string, object> mine = rows.FirstOrDefault(r => (string)r["name"] == PlayerKey());
		if (mine != null)
			data["myscore"] = mine;
		callback(new ServerResponse { m_status = eResponseStatus.Success, m_data = data });
	}

	public void postScoreToServer(int score, int a, int b, int c, int d, int e, Action<ServerResponse> callback)
	{
		Debug.Log("Server: post score " + score);
		string key = PlayerKey();
		if (s_offline || key == null)
		{
			callback(new ServerResponse { m_status = eResponseStatus.Failure });
			return;
		}
		int best;
		s_bestScores[key] = s_bestScores.TryGetValue(key, out best) ? Math.Max(best, score) : score;
		callback(new ServerResponse { m_status = eResponseStatus.Success });
	}

	public static string ConvertFromBase64(string text)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
		catch (FormatException)
		{
			return text;
		}
	}

	public static bool ContainsUnicodeCharacter(char[] text)
	{
		return text.Any(c => c > 127);
	}
}
