using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The round's arena: a disc of Radius around the world origin in the XY plane. Contestants are
/// held inside it, zone percentages are shares of its area, and a ring of colliders tagged
/// DeathCollider marks its edge so computer players heading out turn back (IA) and no zone spawns
/// against it (ZoneManager).
/// </summary>
public class Playground : MonoBehaviour
{
	public static Playground Instance;

	public float Radius = 40f;

	private float _baseRadius;
	private List<GameObject> _border = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		_baseRadius = Radius;
	}

	void Start()
	{
		GenerateNewLevel();
	}

	/// <summary>
	/// A random spot spread evenly over the inner 80 % of the radius, so a new zone of radius 3
	/// fits inside the disc.
	/// </summary>
	public Vector2 GetAvailablePosition()
	{
		float angle = Random.Range(0f, 2 * Mathf.PI);
		float distance = Radius * 0.8f * Mathf.Sqrt(Random.value);
		return new Vector2(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance);
	}

	/// <summary>
	/// An area of 50 on a disc of radius 10 gives about 15.92.
	/// </summary>
	public float GetPercent(float area)
	{
		return area / (Mathf.PI * Radius * Radius) * 100f;
	}

	/// <summary>
	/// With maps on, the current level scales the arena. The border is then rebuilt on the radius.
	/// </summary>
	public void GenerateNewLevel()
	{
		if (GameManager.instance.EnableMaps)
		{
			LevelData level = LevelManager.Instance.GetCurrentLevel();
			Radius = _baseRadius * level.m_ScaleFactor;
		}

		foreach (GameObject piece in _border)
		{
			Destroy(piece);
		}
		_border.Clear();

		// Overlapping blocks about 2 units apart, just outside the circle contestants are held in.
		int count = Mathf.CeilToInt(Mathf.PI * Radius);
		for (int i = 0; i < count; i++)
		{
			float angle = 2 * Mathf.PI * i / count;
			GameObject piece = new GameObject("Border_" + i);
			piece.tag = "DeathCollider";
			piece.transform.SetParent(transform, false);
			piece.transform.position = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * (Radius + 1.5f);
			piece.AddComponent<BoxCollider>().size = new Vector3(2.5f, 2.5f, 2f);
			_border.Add(piece);
		}
	}
}
