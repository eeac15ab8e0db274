using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out a set of balls, one at each spawn point, and counts the ones still waiting to be picked.
/// </summary>
public class BallSpawner : MonoBehaviour
{
	public GameObject m_ballPrefab;
	public Transform[] m_spawnPoints;

	private List<Ball> m_balls = new List<Ball>();
	private List<Ball> m_waitingBalls = new List<Ball>();

	void Awake()
	{
		GameHandler.Instance.Register(this);
	}

	public void SpawnBalls()
	{
		foreach (Ball ball in m_balls)
		{
			if (ball)
				ball.RemoveBall();
		}
		m_balls.Clear();
		m_waitingBalls.Clear();

		for (int i = 0; i < m_spawnPoints.Length; ++i)
		{
			GameObject obj = Instantiate(m_ballPrefab) as GameObject;
			m_balls.Add(obj.GetComponent<Ball>());
			BallUnpicked(m_balls[i]);
		}
	}

	public Ball GetFreeBall()
	{
		return m_waitingBalls.Count > 0 ? m_waitingBalls[0] : null;
	}

	public void BallPicked(Ball ball)
	{
		m_waitingBalls.Remove(ball);
	}

	/// <summary>
	/// Puts the ball back at its place, visible and at rest, waiting again.
	/// </summary>
	public void BallUnpicked(Ball ball)
	{
		ball.transform.position = m_spawnPoints[m_balls.IndexOf(ball)].position;
		ball.renderer.enabled = true;
		ball.rigidbody.isKinematic = true;
		ball.rigidbody.velocity = Vector3.zero;
		if (!m_waitingBalls.Contains(ball))
			m_waitingBalls.Add(ball);
	}

	public int GetBallCount()
	{
		return m_waitingBalls.Count;
	}
}
