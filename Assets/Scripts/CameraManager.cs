using UnityEngine;

/// <summary>
/// On the main camera: follows the thrown ball and returns to where it started.
/// </summary>
public class CameraManager : MonoBehaviour
{
	private Vector3 m_startPosition;
	private Transform m_follow;
	private Vector3 m_offset;

	void Start()
	{
		m_startPosition = transform.position;
	}

	public void SetFollow()
	{
		m_follow = GameHandler.Instance.Game.m_pickedBall.m_transform;
		m_offset = transform.position - m_follow.position;
	}

	public void GoBack()
	{
		m_follow = null;
		transform.position = m_startPosition;
	}

	void Update()
	{
		if (m_follow)
		{
			transform.position = m_follow.position + m_offset;
		}
	}
}
