using UnityEngine;

/// <summary>
/// On the pitcher: hands the animator's IK pass on to the current game state.
/// </summary>
public class Pitcher : MonoBehaviour
{
	void OnAnimatorIK(int layerIndex)
	{
		if (GameHandler.Instance.Game.CurrentState != null)
		{
			GameHandler.Instance.Game.CurrentState.UpdateIK();
		}
	}
}
