using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ear clipping of a simple polygon given in either winding. Every triangle comes out clockwise in
/// XY, so its normal faces -z, the side Zone keeps. Fewer than three points give no triangle.
/// </summary>
public class Triangulator
{
	private Vector2[] m_points;

	public Triangulator(Vector2[] points)
	{
		m_points = points;
	}

	public int[] Triangulate()
	{
		List<int> indices = new List<int>();
		if (m_points.Length < 3)
			return indices.ToArray();

		List<int> v = new List<int>();
		for (int i = 0; i < m_points.Length; i++)
			v.Add(i);

		// 1 when the outline runs counter-clockwise, -1 when clockwise.
		float sign = Area() > 0 ? 1f : -1f;

		int index = 0;
		int misses = 0;
		while (v.Count > 3)
		{
			int count = v.Count;
			int a = v[(index + count - 1) % count];
			int b = v[index];
			int c = v[(index + 1) % count];

			// An outline that touches itself can leave no true ear. After one full pass without an
			// ear any convex corner is cut, after two any corner, so n - 2 triangles always come out.
			if (misses >= 2 * count || IsEar(a, b, c, v, sign, misses >= count))
			{
				AddTriangle(indices, a, b, c, sign);
				v.RemoveAt(index);
				if (index >= v.Count)
					index = 0;
				misses = 0;
			}
			else
			{
				index = (index + 1) % count;
				misses++;
			}
		}
		AddTriangle(indices, v[0], v[1], v[2], sign);

		return indices.ToArray();
	}

	/// <summary>
	/// Shoelace formula: positive for a counter-clockwise outline.
	/// </summary>
	private float Area()
	{
		float area = 0;
		for (int i = 0, j = m_points.Length - 1; i < m_points.Length; j = i++)
		{
			area += m_points[j].x * m_points[i].y - m_points[i].x * m_points[j].y;
		}
		return area * 0.5f;
	}

	private bool IsEar(int a, int b, int c, List<int> v, float sign, bool convexOnly)
	{
		Vector2 pa = m_points[a];
		Vector2 pb = m_points[b];
		Vector2 pc = m_points[c];
		float turn = Cross(pa, pb, pc) * sign;
		// A corner on a straight edge, or a spike folding back on itself, adds no area; cutting it
		// changes nothing.
		if (Mathf.Abs(turn) < 1e-7f)
			return true;
		if (turn < 0)
			return false;
		if (convexOnly)
			return true;

		for (int i = 0; i < v.Count; i++)
		{
			Vector2 p = m_points[v[i]];
			if (v[i] == a || v[i] == b || v[i] == c || p == pa || p == pb || p == pc)
				continue;
			if (InTriangle(p, pa, pb, pc))
				return false;
		}
		return true;
	}

	/// <summary>
	/// z of (b - a) x (c - b): positive when a, b, c turn counter-clockwise.
	/// </summary>
	private static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x);
	}

	/// <summary>
	/// Points on an edge count as inside.
	/// </summary>
	private static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
	{
		float d1 = Cross(a, b, p);
		float d2 = Cross(b, c, p);
		float d3 = Cross(c, a, p);
		bool hasNeg = d1 < 0 || d2 < 0 || d3 < 0;
		bool hasPos = d1 > 0 || d2 > 0 || d3 > 0;
		return !(hasNeg && hasPos);
	}

	private static void AddTriangle(List<int> indices, int a, int b, int c, float sign)
	{
		indices.Add(a);
		// A counter-clockwise corner is written backwards to come out clockwise.
		if (sign > 0)
		{
			indices.Add(c);
			indices.Add(b);
		}
		else
		{
			indices.Add(b);
			indices.Add(c);
		}
	}
}
