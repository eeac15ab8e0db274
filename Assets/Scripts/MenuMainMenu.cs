/*
 * Main menu page. It starts a game, opens the settings and leaderboard pages, invites Facebook
 * friends and buys ad removal. Start obtains the purchase interface and, when a Facebook session
 * exists, requests the user's details. Pressing the back key opens a quit confirmation instead of
 * leaving directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuMainMenu : MenuBasePage 
{	
	public UILocalize m_inviteLabel;
	public static bool m_restoreSuccessful;
	
	public void PlayButtonPressed()
	{
        Flurry_Manager.SharedFlurryManager().PlayBtnTapEvent();
        // The page is requested before StartGame here, the reverse of the order on the game-over
        // page.
        GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_INGAME);
		GameHandler.Instance.GameManager.StartGame();

    }

    public void SettingsButtonPressed()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_SETTINGS);
	}


	public void OnFacebookSharePressed()
	{
		StartCoroutine(InviteFriends());
	}

	/// <summary>
	/// Waits for the network check; with no network it only changes the label to "NoNetwork".
	/// Otherwise it opens the Facebook app-request dialog, logging in first if needed. A failed
	/// login does nothing further.
	/// </summary>
	private System.Collections.IEnumerator InviteFriends()
	{
		ServerInterface serverInterface = ServerInterface.SharedInstance();
		yield return serverInterface.StartCoroutine(serverInterface.checkIfNetworkIsAvailable());

		if(!serverInterface.m_IsNetworkAvailable)
		{
			m_inviteLabel.key = "NoNetwork";
			m_inviteLabel.OnLocalize();

			yield break;
		}
        Flurry_Manager.SharedFlurryManager().FacebookBtnTap();

        if (FacebookInterface.SharedInstance().isSessionValid())
		{
			Debug.Log("Already Logged in..");
			Dictionary<string,string> parameters = new Dictionary<string,string>();

			parameters.Add("message","Come play my awesome game!");

			// show the dialogue for this request.
			FacebookAndroid.showDialog ("apprequests", parameters);

		}

		else
		{

			FacebookInterface.SharedInstance().login(delegate(object responseData) { 
				if((bool)responseData)
				{
					Debug.Log("Login Success..");
					Dictionary<string,string> parameters = new Dictionary<string,string>();

					parameters.Add("message","Come play my awesome game!");

					// show the dialogue for this request.
					FacebookAndroid.showDialog ("apprequests", parameters);

                        Flurry_Manager.SharedFlurryManager().FacebookLoginSuccessEvent();
                        Flurry_Manager.SharedFlurryManager().FacebookShareEvent();
                }
			});
		}
	}


	/// <summary>
	/// Buys a non-consumable product. On success it stores m_AdFree = 1 in PlayerPrefs, hides the
	/// object named "ButtonDisableAds" and counts the purchase. The tap analytics event is logged
	/// as soon as the request is made, before the result.
	/// </summary>
	public void DisableAdsButtonPressed()
	{
		string productIdentifier = string.Empty;

			productIdentifier = "com.garvitra.milliondollararm.adfree";



		InappPurchaseInterface.SharedInstance().purchaseProduct(productIdentifier, false, eProductType.NonConsumable,
			delegate (ePurchaseState status, string productID) {
                if (status == ePurchaseState.Successfull)
                {
                    PlayerPrefs.SetInt("m_AdFree", 1);
                    // GameObject.Find only returns active objects, so this lookup depends on the
                    // button still being active.
                    GameObject.Find("ButtonDisableAds").SetActive(false);
                    GameHandler.Instance.GameStats.IAP_Success++;
                        Flurry_Manager.SharedFlurryManager().IAP_PurchaseSuccessEvent();

    }
                else if (status == ePurchaseState.Failure)
                {
                }
            });

        Flurry_Manager.SharedFlurryManager().IAP_PurchaseTapEvent();
     }


	public void LeaderBoardButtonPressed()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_LEADERBOARD);

        Flurry_Manager.SharedFlurryManager().LeaderBoaredTapEvent();
    }

	public override void Start()
	{
        // Called only to obtain the shared purchase instance; the return value is not used.
        InappPurchaseInterface.SharedInstance();

        if (FacebookInterface.SharedInstance().isSessionValid())
        {
            FacebookInterface.SharedInstance().getMyDetails(delegate (object response) {
            });
        }

		base.Start();
	}

	public override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			// The yes/no type is set before the page request so the confirmation page knows which
			// question it is asking.
			GameHandler.Instance.MenuManager.m_yesNoType = Menu.eYesNoType.YN_QUIT;
			GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_YES_NO);
		}

		base.Update();
	}	

	public override void OnEnter()
	{
		m_inviteLabel.key = "InviteFriends";
		m_inviteLabel.OnLocalize();
		base.OnEnter();
	}
	
	public virtual void OnExit()
	{

		base.OnExit();		
	}
}
