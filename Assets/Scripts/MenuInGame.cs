/*
 * In-game page. It pauses by freezing Time.timeScale and opening the pause page, triggered by the
 * pause button, the back key or the application being paused. Entering it loads two interstitial
 * ads, one of them half a second later.
 */
using UnityEngine;

public class MenuInGame : MenuBasePage 
{	

	public void OnPausePressed()
	{
		m_gamePaused = true;
		Time.timeScale = 0;
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_PAUSE);
	}
	
	public override void Start () 
	{
		base.Start();
	}

	public void OnApplicationPause(bool pause)
	{
		// Unity calls this with true on pause and false on resume; the pause page opens in both
		// cases.
		OnPausePressed();
	}

	public override void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnPausePressed();
		}


		base.Update();
	}	

	public override void OnEnter()
	{
		Debug.Log("Ingame OnEnter");
		base.OnEnter();

		// Invoke resolves LoadInMobiAdAfterDelay by name, so the method name must stay in step
		// with this string.
		Invoke("LoadInMobiAdAfterDelay", 0.5f);

		AdsInterface.SharedInstance().LoadInterstitial();

		Debug.Log("ADMOB_SUPPORTED LoadInterstitial InGame OnEnter ");



	}


	public override void OnExit()
	{
		base.OnExit();		
	}




	private void LoadInMobiAdAfterDelay()
	{
		InMobiEventsListener.LoadInterstitial();
	}

}
