using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of copies of a prefab. A copy is free while it is inactive.
/// </summary>
public static class SimplePool
{
	private class Pool
	{
		public GameObject m_Prefab;
		public List<GameObject> m_Objects = new List<GameObject>();
	}

	private static Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();

	/// <summary>
	/// Makes the named pool anew with count inactive copies.
	/// </summary>
	public static void Preload(GameObject prefab, int count, string name)
	{
		Pool pool = new Pool();
		pool.m_Prefab = prefab;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Object.Instantiate(prefab);
			go.SetActive(false);
			pool.m_Objects.Add(go);
		}
		m_Pools[name] = pool;
	}

	/// <summary>
	/// Activates a free copy at the given place, or a new copy when none is free.
	/// </summary>
	public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
	{
		Pool pool = m_Pools[name];
		GameObject go = pool.m_Objects.Find(o => !o.activeSelf);
		if (go == null)
		{
			go = Object.Instantiate(pool.m_Prefab);
			pool.m_Objects.Add(go);
		}
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public static void Despawn(GameObject go)
	{
		go.SetActive(false);
	}
}
