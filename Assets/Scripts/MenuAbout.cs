/*
 * Back, or Escape while not exiting, returns to the settings page.
 */
using UnityEngine;

public class MenuAbout : MenuBasePage
{
	public void OnBackClicked()
	{
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_SETTINGS);
	}

	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !m_exiting)
		{
			OnBackClicked();
		}
		base.Update();
	}
}
