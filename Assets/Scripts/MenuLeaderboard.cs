/*
 * On entry it checks the network, logs into Facebook when there is no session, then fetches the
 * top ten global scores from the game server and the friends' scores from Facebook, showing the
 * friends list first. Both lists are turned into dictionaries with "name", "rank" and "score"
 * keys, so PushScoresInGrid can draw either one. Global names arrive Base64-encoded and are
 * decoded for display. The player's own entry comes from the server or, failing that, is built
 * from the Facebook user. It is appended as an extra row when the player is not found in the drawn
 * list. The secondary button switches between the two lists.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MenuLeaderboard : MenuBasePage
{
	public enum eLB_TYPE
	{
		LB_FRIENDS,
		LB_GLOBAL
	};

	public GameObject m_entryPrefab;
	public UILocalize m_primary;
	public UILocalize m_secondary;
	public UIGrid m_grid;
	public UIScrollView m_scrollView;
	public UILabel m_message;


	/// <summary>
	/// Taken from the server response's "scores" entry; it stays null until a fetch succeeds.
	/// </summary>
	private List<object> m_globalLeaderBoardEntryList;

	/// <summary>
	/// Built by getStandardisedFbUserList, so ranks here are positions in the Facebook array, not
	/// server ranks.
	/// </summary>
	private List<object> m_friendsLeaderBoardEntryList;
	/// <summary>
	/// The player's own row. Its "name" is Base64-encoded unless m_isDefaultUser is set.
	/// </summary>
	private Dictionary<string, object> m_myScore;
	/// <summary>
	/// Set when m_myScore was built locally from the Facebook user, which tells PushScoresInGrid
	/// not to decode that name.
	/// </summary>
	private bool m_isDefaultUser;
	/// <summary>
	/// Read by PushScoresInGrid to choose the source list, so PopulateList sets it before drawing.
	/// </summary>
	private eLB_TYPE m_currentList;
	/// <summary>
	/// This flag is never read.
	/// </summary>
	private bool m_needToMakeRequest = true;

	/// <summary>
	/// Switches to whichever list is not showing. Only the switch to the global list is logged to
	/// analytics.
	/// </summary>
	public void OnSecandryPressed()
	{
		if (m_currentList == eLB_TYPE.LB_FRIENDS)
		{
			PopulateList(eLB_TYPE.LB_GLOBAL);
            Flurry_Manager.SharedFlurryManager().GlobalLederBoaredTapEvent();
		}
		else
		{
			PopulateList(eLB_TYPE.LB_FRIENDS);
 }

	}

	public void OnBackPressed()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_MAIN_MENU);
	}


	public override void Start()
	{
		base.Start();
    }

	public override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnBackPressed();
		}

		base.Update();
	}

	public override void OnEnter()
	{
		base.OnEnter();

		// Each later step overwrites this text with progress or an error.
		m_message.text = "Connecting...";
		StartCoroutine(TestConnection());
	}


	private System.Collections.IEnumerator TestConnection()
	{
		ServerInterface serverInterface = ServerInterface.SharedInstance();
		yield return serverInterface.StartCoroutine(serverInterface.checkIfNetworkIsAvailable());

		if(!serverInterface.m_IsNetworkAvailable)
		{
			m_message.text = "Connection error." ;
			yield break;
		}
        // Without a session, the code logs in and fetches details before fetching scores.
        if (FacebookInterface.SharedInstance().isSessionValid())
        {
          
            m_message.text = "Fetching scores.";
            StartCoroutine(FetchScores());
        }
        else
        {
            FacebookInterface.SharedInstance().login(delegate (object responseData) {
                if ((bool)responseData)
                {
                    FacebookInterface.SharedInstance().getMyDetails (delegate(object response) 
					{ 
						if((bool)response)
						{
							m_message.text = "Fetching scores.";
							StartCoroutine(FetchScores());
						}
						else
						{
							m_message.text = "Could not login to Facebook.";
						}
					});
                }
                else
                {
                    m_message.text = "Could not login to Facebook.";
                }
            });
        }

    }
	
	/// <summary>
	/// Re-checks the network, then requests ranks 1 to 10. The friends request starts only after a
	/// successful global fetch, so a global failure leaves both lists as they were. message
	/// collects error text across the nested callbacks.
	/// </summary>
	private System.Collections.IEnumerator FetchScores()
	{
		ServerInterface serverInterface = ServerInterface.SharedInstance();
		yield return serverInterface.StartCoroutine(serverInterface.checkIfNetworkIsAvailable());

		string message = string.Empty;

		 // Reset before the request so a fallback entry from an earlier visit does not skip
		 // decoding of a fresh server entry.
		 m_isDefaultUser = false;

		ServerInterface.SharedInstance().getLeaderBoard(1, 10, delegate(ServerResponse response)
		{
			if(response.m_status == eResponseStatus.Success)
			{
				// Clears the "Fetching scores." status, since message is still empty at this
				// point.
				m_message.text = message;
                Dictionary<string, object> packedMessage = response.m_data as Dictionary<string, object>;

				m_globalLeaderBoardEntryList = packedMessage["scores"] as List<object>;

                if (packedMessage.ContainsKey("myscore"))
                {
                    m_myScore = packedMessage["myscore"] as Dictionary<string, object>;
                }
                else
                {
                    // Fallback entry built from the Facebook user with rank 0; its plain name is
                    // not Base64-decoded.
                    m_myScore = getDefaultUserDetails();
                    m_isDefaultUser = true;
                }

                FacebookInterface.SharedInstance().getFriendsScore(delegate (object packedData) {

                    if (packedData == null)
                    {
                        message += "\nFriends Leadearboard failed to acquire.";
                        m_message.text = message;
                    }
                    else
                    {
                        Dictionary<string, object> data = packedData as Dictionary<string, object>;

                        // The value under "allFriends" must be a FacebookUser array, otherwise the
                        // cast yields null.
                        m_friendsLeaderBoardEntryList = getStandardisedFbUserList(data["allFriends"] as FacebookUser[]);

                        // Drawing starts 0.1 s later through Invoke by name, and always opens on
                        // the friends list.
                        Invoke("FirstPopulate", 0.1f);

                        m_message.text = message;
                    }

                });

			}
			else
			{
				message = "Global Leadearboard failed to acquire.";
				m_message.text = message;
			}
		});
	}

	private void FirstPopulate()
	{
		PopulateList(eLB_TYPE.LB_FRIENDS);
	}

	/// <summary>
	/// The primary label names the list being shown and the secondary label names the list the
	/// button will switch to.
	/// </summary>
	private void PopulateList(eLB_TYPE type)
	{
		m_currentList = type;

		if(type == eLB_TYPE.LB_FRIENDS)
		{
			m_primary.key = "Frnd";
			m_primary.OnLocalize();
			m_secondary.key = "GLBL";
			m_secondary.OnLocalize();
		}
		else
		{
			m_primary.key = "GLBL";
			m_primary.OnLocalize();
			m_secondary.key = "Frnd";
			m_secondary.OnLocalize();
		}

        PushScoresInGrid(type);
        // Repositioning and the scroll reset run after the rows are added so the layout includes
        // them.
        m_grid.Reposition();
		m_scrollView.ResetPosition();
		}

	/// <summary>
	/// Removes the old rows, then draws the current list. If that list has not loaded yet (null),
	/// the grid is left empty. m_myScore must already be set, because its fields are read before
	/// the loop.
	/// </summary>
	private void PushScoresInGrid(eLB_TYPE type)
	{
		foreach(Transform child in m_grid.transform)
		{
			// Destroy is deferred to the end of the frame, so the old rows are detached below
			// before PopulateList repositions.
			Destroy(child.gameObject);
		}
		m_grid.transform.DetachChildren();

		List<object> scoreList = null;

		if(m_currentList == eLB_TYPE.LB_FRIENDS)
		{
			scoreList = m_friendsLeaderBoardEntryList;
		}
		else
		{
			scoreList = m_globalLeaderBoardEntryList;
		}

		if(scoreList != null)
		{
			bool shouldAddPlayerScore = false;

			string playerRank = m_myScore["rank"].ToString();
			string playerscore = m_myScore["score"].ToString();
			string playerName = ServerInterface.ConvertFromBase64(m_myScore["name"].ToString());

			for (int i = 0; i < scoreList.Count; i++)
			{
				Dictionary<string, object> entry = scoreList[i] as Dictionary<string, object>;

                string rawName = string.Empty;
				string rank = string.Empty;
				string score = string.Empty;

                if (entry["name"] != null)
                {
                    rawName = entry["name"] as string;

                    // Friends are matched by name and global entries by rank. Friend names are
                    // compared without decoding because Facebook names are stored as plain text.
                    if (m_currentList == eLB_TYPE.LB_FRIENDS && playerName == rawName)
                    {
                        shouldAddPlayerScore = true;
                    }

                    if (m_currentList == eLB_TYPE.LB_GLOBAL)
                    {
                        rawName = ServerInterface.ConvertFromBase64(rawName);
                    }

                    // Example: a 20-character name keeps its first 14 characters. The result is
                    // then replaced by "player" when ContainsUnicodeCharacter reports true.
                    if (rawName.Length > 14)
                    {
                        rawName = rawName.Substring(0, 14);
                    }

                    if (ServerInterface.ContainsUnicodeCharacter(rawName.ToCharArray()) == true)
                    {
                        rawName = "player";
                    }
                }

                if (entry["rank"] != null)
                {
                    rank = entry["rank"].ToString();

                    // Both sides go through int.Parse, so a non-numeric rank in either entry
                    // throws here.
                    if (m_currentList == eLB_TYPE.LB_GLOBAL && int.Parse(playerRank) == int.Parse(rank))
                    {
                        shouldAddPlayerScore = true;
                    }

                }

                if (entry["score"] != null)
                {
                    score = entry["score"].ToString();
                }

                // The tenth row (index 9) is skipped, leaving room for the player's own row appended
                // below, unless the player has already been found or the list runs past ten rows.
                if (i != 9 || shouldAddPlayerScore == true || scoreList.Count > 10)
				{
					GameObject menuEntryPrefab = NGUITools.AddChild(m_grid.gameObject, m_entryPrefab);
					MenuLeaderboardEntry menulbEntry = menuEntryPrefab.GetComponent<MenuLeaderboardEntry>();

					// An entry without a rank leaves rank empty, and int.Parse throws on an empty
					// string.
					menulbEntry.Set(int.Parse(rank), rawName, score);
				}
			}

            // Example: with ten global entries and the player outside them, row index 9 is skipped
            // and the player's row is appended, giving ten rows. If the player was found at index
            // 3, all ten rows are drawn and nothing is added.
            if (shouldAddPlayerScore == false)
            {
                string name = string.Empty;
                string rank = string.Empty;
                string score = string.Empty;

                GameObject menuEntryPrefab = NGUITools.AddChild(m_grid.gameObject, m_entryPrefab);
                MenuLeaderboardEntry menulbEntry = menuEntryPrefab.GetComponent<MenuLeaderboardEntry>();

                if (m_myScore["name"] != null)
                {
                    name = m_myScore["name"] as string;
                    // Only entries that came from the server are decoded; the locally built
                    // fallback already holds a plain name.
                    if (m_isDefaultUser == false)
                    {
                        name = ServerInterface.ConvertFromBase64(name);
                    }

                    if (name.Length > 14)
                    {
                        name = name.Substring(0, 14);
                    }

                    if (ServerInterface.ContainsUnicodeCharacter(name.ToCharArray()) == true)
                    {
                        name = "player";
                    }
                }

                if (m_myScore["rank"] != null)
                {
                    rank = m_myScore["rank"].ToString();
                }

                if (m_myScore["score"] != null)
                {
                    score = m_myScore["score"].ToString();
                }

                menulbEntry.Set(int.Parse(rank), name, score);


            }

        }


	}

	public override void OnExit()
	{
		base.OnExit();
	}

	/// <summary>
	/// Builds the fallback row from the logged-in Facebook user, with rank 0 and the locally stored
	/// best score. The loggedInUser must be set by this point.
	/// </summary>
	Dictionary<string, object> getDefaultUserDetails()
	{
		Dictionary<string, object> user = new Dictionary<string, object>();
		FacebookUser loggedInUser = FacebookInterface.SharedInstance().loggedInUser;

		user["name"] = loggedInUser.m_name;
		user["rank"] = 0;
		user["score"] = GameHandler.Instance.GameStats.HighestScore;

		return user;
	}

	/// <summary>
	/// Rank is the array position plus one, so the third user gets rank 3. The order Facebook
	/// returns therefore decides the ranking.
	/// </summary>
	List<object> getStandardisedFbUserList(FacebookUser[] list)
	{
		List<object> fbList = new List<object>();

		for (int i = 0; i < list.Length; i++)
		{
			FacebookUser user = list[i];
			Dictionary<string, object> map = new Dictionary<string, object>();

			map["name"] = user.m_name;
			map["rank"] = i+1;
			map["score"] = user.m_score;

			fbList.Add(map);
		}

		return fbList;
	}
}
