/*
 * Handles the end of a run: on entry it updates the best score, counts the game, fills the score
 * labels and lights up to three medals by comparing the run's score with configured thresholds. It
 * then schedules a Google Play Games leaderboard submission for 0.4 s later. If a Facebook session
 * exists, it also starts a callback chain that reads the player's entry from the game server's
 * leaderboard, posts the score to the server and submits the larger of the two to Facebook. The
 * share buttons report progress through localization keys on labels. The Twitter label is copied
 * every frame from a string on the shared Twitter interface. Google Play Games events are
 * subscribed in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuGameOver : MenuBasePage
{
	/// <summary>
	/// Indexes 0, 1 and 2 are the scores needed for one, two and three medals, and OnEnter reads
	/// exactly these three, so the array needs at least three entries. A score must be strictly
	/// greater than a threshold to earn that medal.
	/// </summary>
	public int[] m_medalToScore;

	/// <summary>
	/// OnEnter sets every entry active and black, then turns entries 0 to 2 white as thresholds are
	/// passed, so at least three objects are required.
	/// </summary>
	public GameObject[] m_medals;

	/// <summary>
	/// Shown only when this run's score tied or beat the stored best score.
	/// </summary>
	public GameObject m_newImage;

	/// <summary>
	/// Shows "Share" on entry, then "Sharing" while a Facebook post is in progress. It ends at
	/// "Done" or "Failed".
	/// </summary>
	public UILocalize m_shareLabel;

	/// <summary>
	/// Not written by the share code directly; Update copies TwitterInterface's share string into
	/// it every frame.
	/// </summary>
	public UILocalize m_twitterShareLabel;

	/// <summary>
	/// Starts a fresh run before switching to the in-game page, and logs a games-played analytics
	/// event with true.
	/// </summary>
	public void OnPlayAgainPressed()
	{
        Flurry_Manager.SharedFlurryManager().GamesPlayedEvent(true);
        print("OnPlayAgainPressed");

		GameHandler.Instance.GameManager.StartGame();

		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_INGAME);
	}

	public void OnHomePressed()
	{
		print("OnHomePressed");
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_MAIN_MENU);
	}

	/// <summary>
	/// Post Score on Facebook
	/// </summary>
	public void PostScore()
	{
		// The label is set before the coroutine starts because the result only arrives later
		// through Facebook callbacks.
		m_shareLabel.key = "Sharing";
		m_shareLabel.OnLocalize();
        // Shares this run's score, whereas the Twitter path shares the stored best score.
        StartCoroutine(ShareScore(GameHandler.Instance.GameStats.Score));  
	}



	public void PostScoreOnTwitter()
	{
        // Feedback goes through the shared string rather than the label, because Update mirrors
        // that string into m_twitterShareLabel each frame.
        TwitterInterface.SharedInstance().m_ShareString = "Sharing";
        int score = GameHandler.Instance.GameStats.HighestScore;
        StartCoroutine(TwitterInterface.SharedInstance().PostScore(score));
    }



	/// <summary>
	/// Submits to Facebook only when a session already exists; no login is attempted here. The
	/// Facebook tap analytics event is logged in both cases.
	/// </summary>
	public void MenuOverPostScore()
	{
		// Read once here, so the callbacks below use the best score as it was when the page was
		// entered.
		int score = GameHandler.Instance.GameStats.HighestScore;

		if (FacebookInterface.SharedInstance().isSessionValid())
		{
			// The response is ignored: SubmitScore runs once the details call answers, whatever
			// that answer is.
			FacebookInterface.SharedInstance().getMyDetails(delegate(object response) { SubmitScore(score);});
		}
		else
		{
		}
        Flurry_Manager.SharedFlurryManager().FacebookBtnTap();
    }

	/// <summary>
	/// Submit Score 
	/// </summary>
	/// <param name="score">Score.</param>
	private void SubmitScore(int score)
	{
		// Shared by both nested callbacks. It stays null if the leaderboard request fails or has
		// no "myscore" entry, and the server post still goes ahead in that case.
		Dictionary<string, object> myScore = null;

		// Get current Leaderboard
		ServerInterface.SharedInstance().getLeaderBoard(1, 10, delegate(ServerResponse serverResponse)
		{
			// The post below sits outside this check, so it runs after both successful and failed
			// leaderboard fetches.
			if (serverResponse.m_status == eResponseStatus.Success)
			{
				// Parse the data till we find out our score
				Dictionary<string, object> packedMessage = serverResponse.m_data as Dictionary<string, object>;

				if (packedMessage.ContainsKey("myscore"))
				{
					myScore = packedMessage["myscore"] as Dictionary<string, object>;
				}
			}

			// Post your score.
			ServerInterface.SharedInstance().postScoreToServer(score, 0, 0, 0, 0, 0, delegate(ServerResponse postresponse)
			{
				// Facebook receives a score only after the game server accepted the post.
				if (postresponse.m_status == eResponseStatus.Success)
				{
                        // Assume i have given score which is higher then previous score.
                        int highestScore = score;

					// Get previous highstScore. The new one could be lower than already highest
					int highestScoreSoFar = GameHandler.Instance.GameStats.HighestScore;

					// Prefer what the server says
					if (myScore != null)
					{
						// A server-side best replaces the local one when present. int.Parse throws
						// if the value is not plain integer text.
						if (myScore["score"] != null)
						{
							string sScore = myScore["score"].ToString();
							highestScoreSoFar = int.Parse(sScore);
                            }
					}

					// Just a safety enough that we are updating with a highest score
					if (highestScore < highestScoreSoFar)
					{
						// Example: if the submitted score is 120 and the server's best is 150,
						// then 150 is sent to Facebook. If the submitted score is 200, then 200 is
						// sent.
						highestScore = highestScoreSoFar;
					}

					FacebookInterface.SharedInstance().submitMyScore(highestScore, delegate(object response)
					{
						// The outcome of the Facebook submission is not acted on.
						if ((bool)response)
						{

						}
					});
				}
			});
}
);

	}

	/// <summary>
	/// Waits for the network check, then posts the score to the Facebook wall, logging in first
	/// when there is no session. The label ends at "Done" or "Failed". If there is no network it
	/// shows "Failed". If the login itself fails, the label stays at "Sharing".
	/// </summary>
	public System.Collections.IEnumerator ShareScore(int score)
	{

        ServerInterface serverInterface = ServerInterface.SharedInstance();
        // Yielding on the server's own coroutine makes m_IsNetworkAvailable current before it is
        // read below.
        yield return serverInterface.StartCoroutine(serverInterface.checkIfNetworkIsAvailable());

        if (!serverInterface.m_IsNetworkAvailable)
        {
            m_shareLabel.key = "Failed";
            m_shareLabel.OnLocalize();
            DebugUtility.Log("No network ");

            yield break;
        }

        if (FacebookInterface.SharedInstance().isSessionValid())
		{
			FacebookInterface.SharedInstance().postScoreOnWall(score, delegate(object responsePostScore)
			{
				if ((bool)responsePostScore)
				{
					m_shareLabel.key = "Done";
					m_shareLabel.OnLocalize();

                        DebugUtility.Log("Post Score Succesful");	
				}
				else
				{
					m_shareLabel.key = "Failed";
					m_shareLabel.OnLocalize();
                        DebugUtility.Log("Post Score Failed");
                    }			
			});
		}
		else
		{
            // On a successful login the wall post is requested. Both analytics events are logged
            // straight away, before the post's result is known.
            DebugUtility.Log("postScoreToServer login 2");
            FacebookInterface.SharedInstance().login(
                delegate(object responseData)
                {
                    if ((bool)responseData)
                    {
                        FacebookInterface.SharedInstance().postScoreOnWall(score, delegate (object responsePostScore) {
                            if ((bool)responsePostScore)
                            {
                                m_shareLabel.key = "Done";
                                m_shareLabel.OnLocalize();
                                DebugUtility.Log("Post Score Succesful");

                            }
                            else
                            {
                                m_shareLabel.key = "Failed";
                                m_shareLabel.OnLocalize();
                                DebugUtility.Log("Post Score Failed");
                            }
                        });
                        Flurry_Manager.SharedFlurryManager().FacebookShareEvent();
                        Flurry_Manager.SharedFlurryManager().FacebookLoginSuccessEvent();
                    }
                }
            );


		}
	}


	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		// Refreshing every frame lets TwitterInterface change the visible text from its own
		// coroutine without a reference to this page.
		m_twitterShareLabel.key = TwitterInterface.SharedInstance().m_ShareString;
		m_twitterShareLabel.OnLocalize();
		base.Update();
	}


	/// <summary>
	/// The order matters: the best score is raised before the labels and the "new" image are
	/// decided, then medals are set, the leaderboard submissions are scheduled, and the base entry
	/// runs last.
	/// </summary>
	public override void OnEnter()
	{
		m_shareLabel.key = "Share";
		m_shareLabel.OnLocalize();

        TwitterInterface.SharedInstance().m_ShareString = "Share";

        // Raising the best here makes the check below true for any tie or new best. Example: with
        // a best of 100, a score of 120 sets the best to 120, then 120 <= 120 shows the "new"
        // image. A score of 80 fails both checks and takes the else branch.
        if(GameHandler.Instance.GameStats.HighestScore <= GameHandler.Instance.GameStats.Score)
        {
            GameHandler.Instance.GameStats.HighestScore = GameHandler.Instance.GameStats.Score;
        }

		// Counted on every entry to this page, including repeated entries without a new run.
		GameHandler.Instance.GameStats.GamesPlayed++;

        Flurry_Manager.SharedFlurryManager().GamesPlayedEvent();
        Flurry_Manager.SharedFlurryManager().LevelByGameOver();
        Flurry_Manager.SharedFlurryManager().TotalGamePlayedEvent();

        // Last score should be updated no matter what
		GameHandler.Instance.GameStats.m_gameOverscoreLabel.text = GameHandler.Instance.GameStats.Score.ToString();

		if (GameHandler.Instance.GameStats.HighestScore <= GameHandler.Instance.GameStats.Score)
		{
			m_newImage.SetActive(true);
			GameHandler.Instance.GameStats.HighestScore = GameHandler.Instance.GameStats.Score;
			int highestScore = GameHandler.Instance.GameStats.HighestScore;
			GameHandler.Instance.GameStats.m_BestScorelabel.text = highestScore.ToString();
		}
		else
		{
			m_newImage.SetActive(false);
			int highestScore = GameHandler.Instance.GameStats.HighestScore;

			GameHandler.Instance.GameStats.m_BestScorelabel.text = highestScore.ToString();
			UpdateWindowsStandardTile(highestScore);
		}

		// Every medal is first shown in black so that unearned ones appear as silhouettes.
		foreach (GameObject medal in m_medals)
		{
			medal.SetActive(true);
			medal.GetComponent<UISprite>().color = Color.black;
		}

		int newScore = GameHandler.Instance.GameStats.Score;

		// Checked from the highest threshold down so only one branch runs. Example with thresholds
		// 10, 50 and 100: a score of 60 whitens medals 0 and 1 and records 2 medals. A score of
		// exactly 50 records only 1.
		if (newScore > m_medalToScore[2])
		{
			m_medals[0].GetComponent<UISprite>().color = Color.white;
			m_medals[1].GetComponent<UISprite>().color = Color.white;
			m_medals[2].GetComponent<UISprite>().color = Color.white;
			GameHandler.Instance.GameStats.GameMedals = 3;
		}
		else if (newScore > m_medalToScore[1])
		{
			m_medals[0].GetComponent<UISprite>().color = Color.white;
			m_medals[1].GetComponent<UISprite>().color = Color.white;
			GameHandler.Instance.GameStats.GameMedals = 2;
		}
		else if (newScore > m_medalToScore[0])
		{
			m_medals[0].GetComponent<UISprite>().color = Color.white;
			GameHandler.Instance.GameStats.GameMedals = 1;
		}
		else
		{
			GameHandler.Instance.GameStats.GameMedals = 0;
		}

		// Invoke looks the method up by name, so renaming PostToGGPSLeaderBoard stops this call
		// without a compile error.
		Invoke("PostToGGPSLeaderBoard", 0.4f);

		MenuOverPostScore();

		base.OnEnter();
	}


	/// <summary>
	/// When signed in, this submits the current run's score. Otherwise it starts authentication
	/// only while GameManager's flag is set, and clears the flag so later game-overs do not prompt
	/// again. A successful authentication submits the score through authenticationSucceededEvent.
	/// </summary>
	private void PostToGGPSLeaderBoard()
	{
		if (PlayGameServices.isSignedIn())
		{
            PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GameHandler.Instance.GameStats.Score);
        }
        else if(GameManager.m_GGPSAuthenticate == true)
        {
            PlayGameServices.authenticate();
            GameManager.m_GGPSAuthenticate = false;
        }
    }


	public override void OnExit()
	{
		base.OnExit();
	}

	public void UpdateWindowsStandardTile(int score)
	{
	}
    #region GGPS Callbacks

    /// <summary>
    /// subscribe to various events that let you know the status of user GPSG authentication and submission of scores
    /// </summary>
    void OnEnable()
    {
        // Listen for events
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
    }


    /// <summary>
    /// Removes exactly the handlers added in OnEnable, so each enable leaves one subscription and a
    /// disabled page receives no callbacks.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
    }
    #region leaderboard event handlers
    /// <summary>
    /// These are static events, so this runs on any successful authentication while the page is
    /// enabled, not only ones started by PostToGGPSLeaderBoard.
    /// </summary>
    void authenticationSucceededEvent(string param)
    {
        Debug.Log("GGPS: authenticationSucceededEvent: " + param);
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",GameHandler.Instance.GameStats.Score);
    }

    void authenticationFailedEvent(string error)
    {
        Debug.Log("GGPS: authenticationFailedEvent: " + error);
    }


    /// <summary>
    /// Failures are only logged; the score is not retried.
    /// </summary>
    void submitScoreFailedEvent(string leaderboardId, string error)
    {
        Debug.Log("GGPS: submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
    }


    void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
    {
        Debug.Log("GGPS: submitScoreSucceededEvent");
    }
    #endregion
    #endregion
}
