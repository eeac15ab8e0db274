// Stand-in for the ad network plug-ins (the interstitials and the ad server's level timings): it
// prints what it is asked to load and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public class AdsInterface
{
	static AdsInterface s_instance;
	public List<int> m_levelTimings;

	public static AdsInterface SharedInstance()
	{
		return s_instance ?? (s_instance = new AdsInterface());
	}

	public void LoadInterstitial() { Debug.Log("Ads: load interstitial"); }
}

public static class InMobiEventsListener
{
	public static void LoadInterstitial() { Debug.Log("InMobi: load interstitial"); }
}
