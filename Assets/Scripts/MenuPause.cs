/*
 * Pause page. It holds Time.timeScale at 0 while shown. Resuming, by button or back key, sets the
 * scale back to 1, clears m_gamePaused and returns to the in-game page. Home and restart go
 * through the confirmation page, with the yes/no type set before the request.
 */
using UnityEngine;

public class MenuPause : MenuBasePage 
{	
	public void OnResumePressed()
	{
		Time.timeScale = 1;
		m_gamePaused = false;
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_INGAME);
	}
	
	public void OnHomePressed()
	{
		GameHandler.Instance.MenuManager.m_yesNoType = Menu.eYesNoType.YN_HOME;
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_YES_NO);
	}

	public void OnRestartPressed()
	{
		GameHandler.Instance.MenuManager.m_yesNoType = Menu.eYesNoType.YN_RESTART;
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_YES_NO);
	}
		
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnResumePressed();
		}

		base.Update();
	}	
	
	public override void OnEnter()
	{
		Time.timeScale = 0;

		base.OnEnter();
	}


	public override void OnExit()
	{
		base.OnExit();		
	}
}
