/*
 * Drives the menus through commands that name a page and its handler. Each check reads a page's
 * presence, label text, PlayerPrefs, the game stats or the captured console output. The nested
 * AdFree class overrides Prepare, which the base constructor calls after clearing PlayerPrefs and
 * before building the scene, so its stored values are in place when the menus first appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : PlayTest
{
	[Fact]
	public void MainMenuOpensItsPagesAndAsksBeforeQuitting()
	{
		Run("click MainMenu SettingsButtonPressed", "wait 0.1");
		Assert.True(Shown("Settings"));
		Run("click Settings OnBackClicked", "wait 0.1", "click MainMenu LeaderBoardButtonPressed", "wait 0.1");
		Assert.True(Shown("Leaderboard"));
		// Escape on the main menu does not quit at once. It opens the yes/no question page.
		Run("click Leaderboard OnBackPressed", "wait 0.1", "key Escape", "wait 0.1");
		Assert.Equal("Do you want to quit?", Text("Question"));
		Run("click YesNo OnNoPressed", "wait 0.1");
		Assert.True(Shown("MainMenu"));
		Run("key Escape", "wait 0.1", "click YesNo OnYesPressed");
		// Only the Yes answer requests the quit. No returns to the main menu.
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void InvitingFriendsNeedsTheNetworkAndLogsInFirst()
	{
		ServerInterface.s_offline = true;
		Run("click MainMenu OnFacebookSharePressed", "wait 0.1");
		Assert.Equal("No Network", Text("InviteLabel"));
		// When offline, the invite shows a label message and never opens the request dialog.
		Assert.DoesNotContain("apprequests", Output);

		ServerInterface.s_offline = false;
		Run("click MainMenu OnFacebookSharePressed", "wait 0.1");
		// When online, a login happens before the app request dialog opens, leaving a valid
		// session.
		Assert.Contains("Facebook: login", Output);
		Assert.Contains("Facebook: dialog apprequests", Output);
		Assert.True(FacebookInterface.SharedInstance().isSessionValid());
	}

	[Fact]
	public void DisablingAdsHidesTheButtonOnlyOncePaid()
	{
		Run("click MainMenu DisableAdsButtonPressed");
		Assert.True(Shown("ButtonDisableAds"));
		// Purchases fail by default, so the first press leaves the button and the stored flag at
		// 0.
		Assert.Equal(0, PlayerPrefs.GetInt("m_AdFree"));

		InappPurchaseInterface.SharedInstance().SetPurchasesSucceed(true);
		Run("click MainMenu DisableAdsButtonPressed");
		Assert.False(Shown("ButtonDisableAds"));
		Assert.Equal(1, PlayerPrefs.GetInt("m_AdFree"));
		// A successful purchase hides the button, stores 1 under m_AdFree and counts one IAP
		// success.
		Assert.Equal(1, Stats.IAP_Success);
	}

	[Fact]
	public void SettingsSwitchMusicSoundAndLanguage()
	{
		Run("click MainMenu SettingsButtonPressed", "wait 0.1", "click Settings OnMusicClicked", "click Settings OnSfxClicked");
		Assert.Equal("XButton", GameObject.Find("MusicIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal("XButton", GameObject.Find("SfxIcon").GetComponent<UISprite>().spriteName);
		Assert.False(GameHandler.Instance.MenuManager.m_musicSource.enabled);
		Assert.False(GameHandler.Instance.MenuManager.m_ambientSource.enabled);
		// Turning music off disables both the music and ambient sources. Both icons switch to
		// XButton.
		Assert.False(Stats.Sfx);
		Run("click Settings OnMusicClicked");
		Assert.Equal("Ticked", GameObject.Find("MusicIcon").GetComponent<UISprite>().spriteName);
		Assert.True(GameHandler.Instance.MenuManager.m_musicSource.isPlaying);

		// The game starts in English, so each language press moves on: the Japanese label, then
		// the Korean one, then back to English at index 0.
		string[] invites = { "友達を招待", "친구 초대", "Invite Friends" };
		foreach (string invite in invites)
		{
			Run("click Settings OnLanguageClicked", "click Settings OnBackClicked", "wait 0.1");
			Assert.Equal(invite, Text("InviteLabel"));
			Run("click MainMenu SettingsButtonPressed", "wait 0.1");
		}
		Assert.Equal(0, Stats.LanguageSelected);
	}

	[Fact]
	public void SettingsLinksAboutBackAndRestore()
	{
		Run("click MainMenu SettingsButtonPressed", "wait 0.1", "click Settings MoreGamesClicked", "click Settings OnTalkToUsClicked");
		Assert.Contains("OpenURL https://garvitra.example/wordsworth/php/MarketingInterface/moregames.php", Output);
		Assert.Contains("OpenURL mailto:support@garvitra.example", Output);
		Run("click Settings OnRestorePurchase");
		// With nothing bought, restore only prints a line and the page stays on Settings.
		Assert.Contains("Billing: nothing to restore", Output);
		Assert.True(Shown("ButtonBack"));

		Run("click Settings OnAboutClicked", "wait 0.1");
		Assert.True(Shown("AboutText"));
		// Escape from About goes back to Settings, and a second Escape from Settings goes to the
		// main menu.
		Run("key Escape", "wait 0.1");
		Assert.True(Shown("Settings"));
		Run("click Settings OnAboutClicked", "wait 0.1", "click About OnBackClicked", "wait 0.1", "key Escape", "wait 0.1");
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void PausingFreezesTimeUntilResumed()
	{
		StartRound();
		// There are three ways to pause: the pause button, Escape and the app going to the
		// background. Each one must set the time scale to 0 and the paused flag.
		foreach (string pause in new[] { "click InGame OnPausePressed", "key Escape", "background" })
		{
			Run(pause, "wait 0.1");
			Assert.True(Shown("Pause"));
			Assert.Equal(0, Time.timeScale);
			Assert.True(MenuBasePage.m_gamePaused);
			// A pause made with Escape is resumed with Escape. The other two are resumed with the
			// resume button.
			Run(pause == "key Escape" ? "key Escape" : "click Pause OnResumePressed", "wait 0.1");
			Assert.True(Shown("InGame"));
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void PauseGoesHomeOrRestartsThroughTheQuestion()
	{
		StartRound();
		Throw(525, 280);
		Run("click InGame OnPausePressed", "wait 0.1", "click Pause OnRestartPressed", "wait 0.1");
		Assert.Equal("Restart the game?", Text("Question"));
		// Escape on the restart question goes back to the pause page without restarting.
		Run("key Escape", "wait 0.1");
		Assert.True(Shown("Pause"));

		Run("click Pause OnRestartPressed", "wait 0.1", "click YesNo OnYesPressed", "wait 0.1");
		Assert.True(Shown("InGame"));
		Assert.Equal(0, Stats.Score);
		Assert.Equal(5, GameHandler.Instance.BallSpawner.GetBallCount());
		Assert.Equal(1, Time.timeScale);
		// A confirmed restart clears the score, refills five balls and unpauses.
		Assert.False(MenuBasePage.m_gamePaused);

		Run("click InGame OnPausePressed", "wait 0.1", "click Pause OnHomePressed", "wait 0.1");
		Assert.Equal("Go back to the main menu?", Text("Question"));
		Run("click YesNo OnYesPressed", "wait 0.1");
		Assert.True(Shown("MainMenu"));
		Assert.False(TheGame.InGame);
		// Going home through the question also brings the time scale back to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EnteringPlayLoadsBothInterstitials()
	{
		StartRound();
		Assert.Contains("Ads: load interstitial", Output);
		Assert.Contains("InMobi: load interstitial", Output);
	}

	public class AdFree : PlayTest
	{
		/// <summary>
		/// Runs inside the base constructor, after PlayerPrefs is cleared and before the scene is
		/// built.
		/// </summary>
		protected override void Prepare()
		{
			PlayerPrefs.SetInt("m_AdFree", 1);
			// The stored index 2 gives the Korean invite label at start, matching the language
			// order checked above.
			PlayerPrefs.SetInt("LanguageSelected", 2);
		}

		[Fact]
		public void StoredSettingsApplyAtStart()
		{
			Assert.False(Shown("ButtonDisableAds"));
			Assert.True(Shown("ButtonPlay"));
			Assert.Equal("친구 초대", Text("InviteLabel"));
		}
	}
}
