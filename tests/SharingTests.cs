/*
 * Ends rounds and opens the leaderboard, then checks the share labels, the submitted scores and
 * the rows listed. EndRound gives a finished round scored 10 with the game over page shown. Best
 * scores are preset in ServerInterface.s_bestScores under keys built by Key. Rows turns each
 * leaderboard entry into "rank name score", in the order FindObjectsOfType returns them. The row
 * checks rely on that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SharingTests : PlayTest
{
	private static void EndRound()
	{
		StartRound();
		Throw(525, 280);
		for (int i = 0; i < 4; ++i)
			Throw(400, 240);
		// One hit for 10 points, then four misses use up the five balls. The extra wait lets the
		// game over page appear.
		Run("wait 0.5");
	}

	private static string[] Rows()
	{
		return Object.FindObjectsOfType<MenuLeaderboardEntry>().Select(e => e.m_index.text + " " + e.m_name.text + " " + e.m_score.text).ToArray();
	}

	private static string Key(string name)
	{
		// Best-score keys are the Base64 form of a name's UTF-8 bytes.
		return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(name));
	}

	[Fact]
	public void GameOverPlaysAgainOrGoesHome()
	{
		EndRound();
		Run("click GameOver OnPlayAgainPressed", "wait 0.1");
		Assert.True(Shown("InGame"));
		Assert.True(TheGame.InGame);
		Assert.Equal(5, GameHandler.Instance.BallSpawner.GetBallCount());

		EndRound();
		Run("click GameOver OnHomePressed", "wait 0.1");
		Assert.True(Shown("MainMenu"));
		// Each of the two finished rounds counts as one game played.
		Assert.Equal(2, Stats.GamesPlayed);
	}

	[Fact]
	public void SharingOnFacebookReportsItsOutcome()
	{
		EndRound();
		Run("click GameOver PostScore", "wait 0.1");
		Assert.Equal("Done", Text("ShareLabel"));
		Assert.Contains("Facebook: login", Output);
		Assert.Contains("Facebook: post score 10 on the wall", Output);

		ServerInterface.s_offline = true;
		Run("click GameOver PostScore", "wait 0.1");
		// When offline, the share label shows Failed.
		Assert.Equal("Failed", Text("ShareLabel"));

		ServerInterface.s_offline = false;
		FacebookInterface.s_instance = new FacebookInterface { m_refuseLogin = true };
		Run("click GameOver PostScore", "wait 0.1");
		// When login is refused, the label stays at its in-progress text.
		Assert.Equal("Sharing...", Text("ShareLabel"));
	}

	[Fact]
	public void SharingOnTwitterShowsProgressThenDone()
	{
		EndRound();
		Run("click GameOver PostScoreOnTwitter");
		// The label shows progress at once and becomes Done after a short wait.
		Assert.Equal("Sharing...", Text("TwitterLabel"));
		Run("wait 0.1");
		Assert.Equal("Done", Text("TwitterLabel"));
		Assert.Contains("Twitter: post score 10", Output);
	}

	[Fact]
	public void LeaderboardSubmitsTheLargerOfTheServersBestAndTheBestScore()
	{
		EndRound();
		Run("click GameOver MenuOverPostScore");
		// Without a login, nothing is submitted.
		Assert.DoesNotContain("Facebook: submit score", Output);

		FacebookInterface.SharedInstance().login(ok => { });
		ServerInterface.s_bestScores[Key("Player")] = 150;
		Run("click GameOver MenuOverPostScore");
		// The server's 150 beats the local best of 10, so 150 is sent. Once the server entry is
		// cleared, 10 is sent.
		Assert.Contains("Facebook: submit score 150", Output);

		ServerInterface.s_bestScores.Clear();
		Run("click GameOver MenuOverPostScore");
		Assert.Contains("Facebook: submit score 10", Output);
	}

	[Fact]
	public void PlayGamesSubmitsTheScoreSigningInFirst()
	{
		EndRound();
		Assert.Contains("Play Games: submit 10 to YOUR_LEADERBOARD_ID", Output);
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void LeaderboardNeedsTheNetworkAndALogin()
	{
		ServerInterface.s_offline = true;
		Run("click MainMenu LeaderBoardButtonPressed", "wait 0.2");
		Assert.Equal("Connection error.", Text("Message"));

		ServerInterface.s_offline = false;
		FacebookInterface.SharedInstance().m_refuseLogin = true;
		Run("click Leaderboard OnBackPressed", "wait 0.1", "click MainMenu LeaderBoardButtonPressed", "wait 0.2");
		Assert.Equal("Could not login to Facebook.", Text("Message"));
		// A refused login shows its own message and lists no rows.
		Assert.Empty(Rows());
	}

	[Fact]
	public void LeaderboardListsFriendsThenTheGlobalBoard()
	{
		System.Environment.SetEnvironmentVariable("FACEBOOK_USER", "Dave");
		FacebookInterface facebook = FacebookInterface.SharedInstance();
		facebook.m_friends.Add(new FacebookUser { m_name = "Ann", m_score = 70 });
		facebook.m_friends.Add(new FacebookUser { m_name = "Bartholomew Longname", m_score = 50 });
		ServerInterface.s_bestScores[Key("Zoë")] = 90;
		ServerInterface.s_bestScores[Key("Ann")] = 70;
		Run("click MainMenu LeaderBoardButtonPressed", "wait 0.5");

		Assert.Equal("Friends", Text("Primary"));
		// Friends are ranked by score. A long name is cut to its first 14 characters, and the
		// current user follows as a row with rank 0 and score 0.
		Assert.Equal(new[] { "1 Ann 70", "2 Bartholomew Lo 50", "0 Dave 0" }, Rows());

		Run("click Leaderboard OnSecandryPressed", "wait 0.1");
		Assert.Equal("Global", Text("Primary"));
		Assert.Equal("Friends", Text("Secondary"));
		Assert.Equal(new[] { "1 player 90", "2 Ann 70", "0 Dave 0" }, Rows());
		// Rows are placed 40 units apart, going down from y 0.
		Assert.Equal(new[] { 0f, -40f, -80f }, Object.FindObjectsOfType<MenuLeaderboardEntry>().Select(e => e.transform.localPosition.y));

		Run("click Leaderboard OnSecandryPressed", "wait 0.1");
		Assert.Equal("Friends", Text("Primary"));
		Assert.Equal(3, Rows().Length);
		Run("key Escape", "wait 0.1");
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void LeaderboardKeepsRowTenForThePlayer()
	{
		FacebookInterface.SharedInstance().login(ok => { });
		for (int i = 1; i <= 12; ++i)
			ServerInterface.s_bestScores[Key("P" + i)] = 100 - i;
		ServerInterface.s_bestScores[Key("Player")] = 10;
		// Twelve entries scoring 99 down to 88 rank above the player's 10. The board shows nine of
		// them, then gives row ten to the player at rank 13.
		Run("click MainMenu LeaderBoardButtonPressed", "wait 0.5", "click Leaderboard OnSecandryPressed", "wait 0.1");
		string[] rows = Rows();
		Assert.Equal(10, rows.Length);
		Assert.Equal("9 P9 91", rows[8]);
		Assert.Equal("13 Player 10", rows[9]);

		ServerInterface.s_bestScores[Key("Player")] = 91;
		Run("click Leaderboard OnBackPressed", "wait 0.1", "click MainMenu LeaderBoardButtonPressed", "wait 0.5", "click Leaderboard OnSecandryPressed", "wait 0.1");
		// At 91 the player ties with the ninth entry and is ranked 10th in row ten.
		Assert.Equal("10 Player 91", Rows()[9]);
	}
}
