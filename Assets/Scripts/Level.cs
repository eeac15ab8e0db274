using UnityEngine;

/// <summary>
/// A level prefab holding its gloves; it is complete once every glove is hit.
/// </summary>
public class Level : MonoBehaviour
{
	public int m_lvlNo = 1;
	public float m_time = 10f;
	[HideInInspector]
	public bool m_levelComplete;

	public void GloveWasHit(Glove glove)
	{
		if (!GameHandler.Instance.GameStats.TutorialPlayed)
		{
			GameHandler.Instance.Game.SetTutorialState(Game.eTutorialState.eT_WELL_DONE);
			GameHandler.Instance.GameStats.TutorialPlayed = true;
		}

		foreach (Glove g in gameObject.GetComponentsInChildren<Glove>())
		{
			if (!g.m_hit)
				return;
		}
		m_levelComplete = true;
		Invoke("Complete", 1f);
	}

	void Complete()
	{
		GameHandler.Instance.GameManager.LevelComplete();
	}
}
