using UnityEngine;

/// <summary>
/// A ball of the current set; once thrown it is removed after its flight time.
/// </summary>
public class Ball : MonoBehaviour
{
	public float m_flightTime = 2f;

	public void Throw()
	{
		Invoke("RemoveBall", m_flightTime);
	}

	public void RemoveBall()
	{
		Destroy(gameObject);
	}
}
