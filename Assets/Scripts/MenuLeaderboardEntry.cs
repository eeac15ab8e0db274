/*
 * Draws one leaderboard row by writing a rank, a name and a score into its three labels.
 */
using UnityEngine;

public class MenuLeaderboardEntry : MonoBehaviour 
{
	public UILabel m_index;
	public UILabel m_name;
	public UILabel m_score;

	public void Set(int index, string playerName, string playerscore)
	{
		m_index.text = index.ToString();
		m_name.text = playerName;
		m_score.text = playerscore;
	}
}
