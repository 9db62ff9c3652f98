/*
 * Static geometry helpers: point-in-polygon, mesh surface area and normal flipping.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshUtils : MonoBehaviour
{
	/// <summary>
	/// Even-odd test in x-y (z ignored): it toggles for each edge crossing a rightward ray from the
	/// point. j trails i, so the closing edge is included. The half-open y test skips horizontal
	/// edges, avoiding division by zero.
	/// </summary>
	public static bool IsPointInside(Vector3 aLocalPoint, List<Vector2> list)
	{
		int j = list.Count - 1;
		bool inside = false;
		for (int i = 0; i < list.Count; j = i++)
		{
			if (((list[i].y <= aLocalPoint.y && aLocalPoint.y < list[j].y) || (list[j].y <= aLocalPoint.y && aLocalPoint.y < list[i].y)) &&
				(aLocalPoint.x < (list[j].x - list[i].x) * (aLocalPoint.y - list[i].y) / (list[j].y - list[i].y) + list[i].x))
				inside = !inside;
		}
		return inside;
	}

	public static float GetMeshArea(Mesh mesh)
	{
		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;
		float area = 0;
		for (int i = 0; i < triangles.Length; i += 3)
		{
			Vector3 corner = vertices[triangles[i]];
			Vector3 a = vertices[triangles[i + 1]] - corner;
			Vector3 b = vertices[triangles[i + 2]] - corner;
			// The cross product's magnitude is twice the triangle's area, hence the final halving;
			// (0,0),(1,0),(0,1) gives 1, so 0.5.
			area += Vector3.Cross(a, b).magnitude;
		}
		return area / 2.0f;
	}

	public static void ReverseNormals(Mesh mesh)
	{
		Vector3[] normals = mesh.normals;
		for (int i = 0; i < normals.Length; i++)
			normals[i] = -normals[i];
		mesh.normals = normals;

		for (int m = 0; m < mesh.subMeshCount; m++)
		{
			int[] triangles = mesh.GetTriangles(m);
			for (int i = 0; i < triangles.Length; i += 3)
			{
				// Swapping two indices reverses the winding, so the faces match the negated
				// normals.
				int temp = triangles[i + 0];
				triangles[i + 0] = triangles[i + 1];
				triangles[i + 1] = temp;
			}
			mesh.SetTriangles(triangles, m);
		}
	}
}
