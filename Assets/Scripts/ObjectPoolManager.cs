/*
 * Static pools keyed by prefab: CreatePooled takes the most recently freed copy or instantiates a
 * new one, recording its prefab, then moves and activates it; DestroyPooled deactivates a copy and
 * puts it back on its prefab's free list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of each prefab and hands them out again instead of making new ones.
/// </summary>
public class ObjectPoolManager
{
	private static Dictionary<GameObject, List<GameObject>> m_freeObjects = new Dictionary<GameObject, List<GameObject>>();
	private static Dictionary<GameObject, GameObject> m_prefabOf = new Dictionary<GameObject, GameObject>();

	public static GameObject CreatePooled(GameObject prefab)
	{
		return CreatePooled(prefab, prefab.transform.position, Quaternion.identity);
	}

	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> free;
		if (!m_freeObjects.TryGetValue(prefab, out free))
		{
			free = new List<GameObject>();
			m_freeObjects[prefab] = free;
		}

		GameObject obj;
		if (free.Count > 0)
		{
			obj = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			obj = Object.Instantiate(prefab) as GameObject;
			// Only copies made here are recorded, so only they may be passed to DestroyPooled.
			m_prefabOf[obj] = prefab;
		}
		obj.transform.position = position;
		obj.SetActive(true);
		return obj;
	}

	public static void DestroyPooled(GameObject obj)
	{
		obj.SetActive(false);
		m_freeObjects[m_prefabOf[obj]].Add(obj);
	}
}
