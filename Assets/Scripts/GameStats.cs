/*
 * Keeps the round's score and level in memory only, while every lasting value is read from or
 * written to PlayerPrefs on each get or set, with nothing cached here; registers itself with
 * GameHandler in Awake.
 */
using UnityEngine;

/// <summary>
/// The round's score and level, and the settings, best score and counts kept in PlayerPrefs.
/// </summary>
public class GameStats : MonoBehaviour
{
	public UILabel m_gameOverscoreLabel;
	public UILabel m_BestScorelabel;

	public int Score { get; set; }
	public int GameMedals { get; set; }
	public int LevelNo { get; set; }
	public float Timer { get; set; }

	public int HighestScore
	{
		// A key never saved reads as 0, so the best score and counts start at zero.
		get { return PlayerPrefs.GetInt("HighestScore"); }
		set { PlayerPrefs.SetInt("HighestScore", value); }
	}

	public int GamesPlayed
	{
		get { return PlayerPrefs.GetInt("GamesPlayed"); }
		set { PlayerPrefs.SetInt("GamesPlayed", value); }
	}

	public int LanguageSelected
	{
		get { return PlayerPrefs.GetInt("LanguageSelected"); }
		set { PlayerPrefs.SetInt("LanguageSelected", value); }
	}

	public int IAP_Success
	{
		get { return PlayerPrefs.GetInt("IAP_Success"); }
		set { PlayerPrefs.SetInt("IAP_Success", value); }
	}

	public bool Music
	{
		// Music and Sfx read 1 when unsaved, so both start on; TutorialPlayed has no default and
		// starts false.
		get { return PlayerPrefs.GetInt("Music", 1) == 1; }
		set { PlayerPrefs.SetInt("Music", value ? 1 : 0); }
	}

	public bool Sfx
	{
		get { return PlayerPrefs.GetInt("Sfx", 1) == 1; }
		set { PlayerPrefs.SetInt("Sfx", value ? 1 : 0); }
	}

	public bool TutorialPlayed
	{
		get { return PlayerPrefs.GetInt("TutorialPlayed") == 1; }
		set { PlayerPrefs.SetInt("TutorialPlayed", value ? 1 : 0); }
	}

	void Awake()
	{
		GameHandler.Instance.Register(this);
	}

	public void IncreaseScore(int amount)
	{
		Score += amount;
	}

	/// <summary>
	/// Timer and GameMedals keep their values.
	/// </summary>
	public void Reset()
	{
		Score = 0;
		LevelNo = 0;
	}
}
