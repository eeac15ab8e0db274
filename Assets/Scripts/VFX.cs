using UnityEngine;

/// <summary>
/// A pooled effect.
/// </summary>
public class VFX : MonoBehaviour
{
	public void Remove()
	{
		ObjectPoolManager.DestroyPooled(gameObject);
	}
}
