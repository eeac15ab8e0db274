/*
 * Passes each message straight to Unity's console through Debug.Log.
 */
using UnityEngine;

public class DebugUtility
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
