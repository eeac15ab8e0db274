/*
 * Reads Menu.m_yesNoType to decide what both answers do, and on each entry sets the question
 * label's key to that type's name and localizes it.
 */
using UnityEngine;

/// <summary>
/// Asks to confirm quitting, going home or restarting; no goes back to the page that asked.
/// </summary>
public class MenuYesNo : MenuBasePage
{
	public UILocalize m_question;

	public void OnYesPressed()
	{
		Menu menu = GameHandler.Instance.MenuManager;
		if (menu.m_yesNoType == Menu.eYesNoType.YN_QUIT)
		{
			Application.Quit();
			return;
		}

		// For home and restart, time runs at normal speed and the paused flag is cleared before
		// the game is ended or started.
		Time.timeScale = 1;
		m_gamePaused = false;
		if (menu.m_yesNoType == Menu.eYesNoType.YN_HOME)
		{
			GameHandler.Instance.GameManager.EndGame();
			menu.RequestPage(Menu.eMenuStates.MS_MAIN_MENU);
		}
		else
		{
			// Any type but quit and home, that is YN_RESTART, restarts the game.
			GameHandler.Instance.GameManager.StartGame();
			menu.RequestPage(Menu.eMenuStates.MS_INGAME);
		}
	}

	public void OnNoPressed()
	{
		if (GameHandler.Instance.MenuManager.m_yesNoType == Menu.eYesNoType.YN_QUIT)
			GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_MAIN_MENU);
		else
			GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_PAUSE);
	}

	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnNoPressed();
		}
		base.Update();
	}

	public override void OnEnter()
	{
		m_question.key = GameHandler.Instance.MenuManager.m_yesNoType.ToString();
		m_question.OnLocalize();
		base.OnEnter();
	}
}
