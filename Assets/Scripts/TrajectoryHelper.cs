using UnityEngine;

/// <summary>
/// The arc from the held ball to the target at a given angle above level, under Physics.gravity.
/// </summary>
public class TrajectoryHelper : MonoBehaviour
{
	public int m_linePoints = 20;

	private Game m_game;

	void Awake()
	{
		m_game = GetComponent<Game>();
	}

	/// <summary>
	/// The launch velocity that reaches the target at angle degrees, or zero when no arc at that angle
	/// reaches it.
	/// </summary>
	public Vector3 CalculateVelocity(float angle)
	{
		Vector3 toTarget = m_game.m_target.position - m_game.m_pickedBall.m_transform.position;
		Vector3 level = new Vector3(toTarget.x, 0, toTarget.z);
		float distance = level.magnitude;
		float rad = angle * Mathf.Deg2Rad;
		float rise = distance * Mathf.Tan(rad) - toTarget.y;
		if (distance <= 0 || rise <= 0)
			return Vector3.zero;

		float speed = Mathf.Sqrt(-Physics.gravity.y * distance * distance / (2 * rise)) / Mathf.Cos(rad);
		return level.normalized * (speed * Mathf.Cos(rad)) + Vector3.up * (speed * Mathf.Sin(rad));
	}

	/// <summary>
	/// Draws the arc on the line renderer once the wait before drawing it has passed.
	/// </summary>
	public void UpdateLineRenderer(float angle, float timeInState)
	{
		Vector3 velocity = CalculateVelocity(angle);
		bool show = timeInState >= m_game.m_waitBeforeDrawingLine && velocity.magnitude > 0;
		m_game.m_lineRenderer.gameObject.SetActive(show);
		if (!show)
			return;

		Vector3 start = m_game.m_pickedBall.m_transform.position;
		Vector3 level = new Vector3(velocity.x, 0, velocity.z);
		Vector3 toTarget = m_game.m_target.position - start;
		float flightTime = new Vector3(toTarget.x, 0, toTarget.z).magnitude / level.magnitude;
		m_game.m_lineRenderer.SetVertexCount(m_linePoints);
		for (int i = 0; i < m_linePoints; ++i)
		{
			float t = flightTime * i / (m_linePoints - 1);
			m_game.m_lineRenderer.SetPosition(i, start + velocity * t + Physics.gravity * (0.5f * t * t));
		}
	}
}
