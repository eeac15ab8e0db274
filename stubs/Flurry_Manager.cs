// Stand-in for the Flurry analytics plug-in: each event is printed.
using System.Runtime.CompilerServices;
using UnityEngine;

public class Flurry_Manager
{
	static Flurry_Manager s_instance;

	public static Flurry_Manager SharedFlurryManager()
	{
		return s_instance ?? (s_instance = new Flurry_Manager());
	}

	void LogEvent(string detail = "", [CallerMemberName] string name = "") { Debug.Log("Flurry: " + name + detail); }

	public void PlayBtnTapEvent() { LogEvent(); }
	public void FacebookBtnTap() { LogEvent(); }
	public void FacebookLoginSuccessEvent() { LogEvent(); }
	public void FacebookShareEvent() { LogEvent(); }
	public void IAP_PurchaseTapEvent() { LogEvent(); }
	public void IAP_PurchaseSuccessEvent() { LogEvent(); }
	public void LeaderBoaredTapEvent() { LogEvent(); }
	public void GlobalLederBoaredTapEvent() { LogEvent(); }
	public void GamesPlayedEvent(bool again = false) { LogEvent(again ? " again" : ""); }
	public void LevelByGameOver() { LogEvent(); }
	public void TotalGamePlayedEvent() { LogEvent(); }
}
