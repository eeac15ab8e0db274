using UnityEngine;

/// <summary>
/// A target glove of a level; a ball entering it is a hit.
/// </summary>
public class Glove : MonoBehaviour
{
	public int m_score = 10;
	[HideInInspector]
	public bool m_hit;

	public void OnHit()
	{
		Game game = GameHandler.Instance.Game;
		game.GenerateEffect(transform.position, game.m_gloveHitEffect);
		if (GameHandler.Instance.GameStats.Sfx)
		{
			audio.Play();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Ball>())
		{
			GameHandler.Instance.GameManager.GloveWasHit(this);
		}
	}
}
