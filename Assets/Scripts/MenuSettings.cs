/*
 * Settings page. It toggles the music and sound-effect flags in GameStats, cycles through three
 * interface languages, opens the about page and external links, and restores purchases. The icons
 * are refreshed from GameStats on entry and after each toggle.
 */
using UnityEngine;

public class MenuSettings : MenuBasePage 
{
	public UISprite m_musicIcon;
	public UISprite m_sfxIcon;
	
	public void OnMusicClicked()
	{
		GameHandler.Instance.GameStats.Music = !GameHandler.Instance.GameStats.Music;
		
		SetButtonIcons();      
		
		// Regardless, updates the sources disablility
		GameHandler.Instance.MenuManager.m_musicSource.enabled = GameHandler.Instance.GameStats.Music;

		if(GameHandler.Instance.GameStats.Music == true)
		{
			GameHandler.Instance.MenuManager.m_musicSource.Play();
		}

		// Ambient sound follows the music flag rather than the sound-effects flag.
		GameHandler.Instance.MenuManager.m_ambientSource.enabled = GameHandler.Instance.GameStats.Music;
	}
	
	public void OnSfxClicked()
	{
		GameHandler.Instance.GameStats.Sfx = !GameHandler.Instance.GameStats.Sfx;
		SetButtonIcons();
	}
	
	public void OnAboutClicked()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_ABOUT);
	}
	
	public void MoreGamesClicked()
	{
		Application.OpenURL("https://garvitra.example/wordsworth/php/MarketingInterface/moregames.php?apptype=Rostergoogleplay\t");
	}

	public void OnTalkToUsClicked()
	{
		Application.OpenURL("mailto:support@garvitra.example");
	}
	
	public void OnBackClicked()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_MAIN_MENU);
	}



	public void OnLanguageClicked()
	{

		// Cycles 0, 1, 2 and back to 0. Example: from 2 the value becomes 3, is reset to 0, and
		// English is applied.
		GameHandler.Instance.GameStats.LanguageSelected ++;
		if(GameHandler.Instance.GameStats.LanguageSelected >2)
		{
			GameHandler.Instance.GameStats.LanguageSelected =0;
		}
		ChangeLang ();



	}
	/// <summary>
	/// Maps the stored index to a Localization language. A value outside 0 to 2 leaves the current
	/// language unchanged.
	/// </summary>
	void ChangeLang()
	{
		if(GameHandler.Instance.GameStats.LanguageSelected ==0)
		{
			Localization.language = "English";
		}
		if(GameHandler.Instance.GameStats.LanguageSelected ==1)
		{
			Localization.language = "Japanese";
		}
		if(GameHandler.Instance.GameStats.LanguageSelected ==2)
		{
			Localization.language = "Korean";
		}

	}

	public void OnRestorePurchase()
	{
		InappPurchaseInterface.SharedInstance().restorePurchases(RestoreSuccess, RestoreFailed);
	}

	
	// Use this for initialization
	public override void Start () 
	{
		// Applies the stored language when the page starts, before any click happens.
		ChangeLang();
		base.Start();
	}

	void SetButtonIcons()
	{
		// "XButton" marks a setting as off and "Ticked" marks it as on.
		if(GameHandler.Instance.GameStats.Music == false)
		{
			m_musicIcon.spriteName = "XButton";
		}
		else
		{
			m_musicIcon.spriteName = "Ticked";
		}
		
		if(GameHandler.Instance.GameStats.Sfx == false)
		{
			m_sfxIcon.spriteName = "XButton";
		}
		else
		{
			m_sfxIcon.spriteName = "Ticked";
		}
    }



	public override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnBackClicked();
		}
		
		base.Update();
	}	

    public override void OnEnter()
	{
		SetButtonIcons();
		base.OnEnter();
	}
	
	
	public override void OnExit()
	{		
		base.OnExit();		
	}

	/// <summary>
	/// Restoring has the same effect as a successful ad-removal purchase on the main menu: the flag
	/// is stored and the button is hidden.
	/// </summary>
	public void RestoreSuccess()
	{
		PlayerPrefs.SetInt("m_AdFree", 1);
		GameObject.Find("ButtonDisableAds").SetActive(false);


	}

	public void RestoreFailed(string errors)
	{
		Debug.Log(errors);
	}


	}
