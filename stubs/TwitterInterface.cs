// Stand-in for the Twitter plug-in: it prints the post and reports "Done" a frame later.
using System.Collections;
using UnityEngine;

public class TwitterInterface
{
	static TwitterInterface s_instance;
	public string m_ShareString = "Share";

	public static TwitterInterface SharedInstance()
	{
		return s_instance ?? (s_instance = new TwitterInterface());
	}

	public IEnumerator PostScore(int score)
	{
		Debug.Log("Twitter: post score " + score);
		yield return null;
		m_ShareString = "Done";
	}
}
