/*
 * Editor-created level asset: points, directions, distances, icon, sort order, player count and
 * scale.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Level", menuName = "DrawLine/Level", order = 1)]
public class LevelData : ScriptableObject
{
	public int m_PointCount;
	public List<Vector3> m_Points, m_Directions;
	public List<float> m_Distances;
	public Sprite m_LevelIcon;
	public int m_Order = -1;
	public int m_PlayerCount = 10;
	public float m_ScaleFactor = 1f;
}
