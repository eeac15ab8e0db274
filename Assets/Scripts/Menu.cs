/*
 * Holds one page per eMenuStates value, filled as pages call RegisterPage. RequestPage only
 * records the wanted state; Update switches to that page once it has registered and differs from
 * the current one, calling OnExit on the old page, activating the new one and calling OnEnter. A
 * request made before its page registers therefore takes effect on a later frame.
 */
using UnityEngine;

/// <summary>
/// Shows one page at a time. A requested page is applied in Update, once that page has registered.
/// </summary>
public class Menu : MonoBehaviour
{
	public enum eMenuStates
	{
		MS_MAIN_MENU,
		MS_INGAME,
		MS_PAUSE,
		MS_GAME_OVER,
		MS_SETTINGS,
		MS_LEADERBOARD,
		MS_YES_NO,
		MS_ABOUT,
		NUM_STATES
	}

	public enum eYesNoType
	{
		YN_QUIT,
		YN_HOME,
		YN_RESTART
	}

	[HideInInspector]
	public eYesNoType m_yesNoType;
	public AudioSource m_musicSource;
	public AudioSource m_ambientSource;

	/// <summary>
	/// Indexed by state and sized by NUM_STATES, which must stay last in the enum.
	/// </summary>
	private MenuBasePage[] m_pages = new MenuBasePage[(int)eMenuStates.NUM_STATES];
	private MenuBasePage m_currentPage;
	private eMenuStates m_requestedPage = eMenuStates.MS_MAIN_MENU;

	void Awake()
	{
		GameHandler.Instance.Register(this);
	}

	void Start()
	{
		// Both sources follow the Music setting, but only the music one is started.
		m_musicSource.enabled = GameHandler.Instance.GameStats.Music;
		m_ambientSource.enabled = GameHandler.Instance.GameStats.Music;
		if (GameHandler.Instance.GameStats.Music)
		{
			m_musicSource.Play();
		}
	}

	public void RegisterPage(MenuBasePage page)
	{
		m_pages[(int)page.m_state] = page;
	}

	public void RequestPage(eMenuStates state)
	{
		m_requestedPage = state;
	}

	void Update()
	{
		MenuBasePage page = m_pages[(int)m_requestedPage];
		if (page == null || page == m_currentPage)
			return;

		if (m_currentPage != null)
			m_currentPage.OnExit();
		m_currentPage = page;
		page.gameObject.SetActive(true);
		page.OnEnter();
	}
}
