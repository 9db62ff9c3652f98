/*
 * Hands out reusable prefab copies kept inactive under this object; GetNext activates the next
 * free copy round-robin and grows the pool when all are busy.
 */
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.

using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Pathfinding.Ionic.Zip;
using LitJson;

public class ObjectPool : MonoBehaviour{

	public GameObject m_prefab;
	public GameObject[] m_pool;
	public int m_poolSize = 24;
	public int reallocationSize = 24;

	/// <summary>
	/// Starts at -1 so the first scan begins at slot 0.
	/// </summary>
	private int m_index = -1;

	private void Awake()
	{
		Reallocate();
	}

	public void ResetAll()
	{
		foreach (var each in m_pool)
			each.SetActive (false);
	}

	public GameObject GetNext()
	{
		for (int i = 0; i < m_poolSize; i++)
		{
			m_index = (m_index + 1) % m_poolSize;
			GameObject go = m_pool[m_index];
			if (!go.activeSelf)
			{
				go.SetActive(true);
				return go;
			}
		}

		Reallocate();

		// After growth the first new copy is free, so this recursion returns on the next scan.
		return GetNext();
	}

	private void Reallocate()
	{
		List<GameObject> oldArray = new List<GameObject>();
		oldArray.AddRange (m_pool);

		for (int i = 0; i < reallocationSize; i++)
		{
			GameObject go = Instantiate(m_prefab);
			go.transform.SetParent(transform, false);
			go.SetActive(false);
			oldArray.Add(go);
		}

		m_pool = oldArray.ToArray ();
		// Overwrites the inspector size with the real array length.
		m_poolSize = oldArray.Count;
	}
}
