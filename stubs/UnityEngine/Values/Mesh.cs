// Stand-in for Unity's UnityEngine.Mesh: vertices, sub-mesh triangles, normals from winding, uv and bounds (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	// Arrays are copied in and out and replaced whole, never changed in place, so a copied Mesh shares nothing mutable.
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[][] _subMeshes = { new int[0] };

		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get => (Vector3[])_vertices.Clone();
			set
			{
				_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				if (_normals.Length != _vertices.Length) _normals = new Vector3[0];
				if (_uv.Length != _vertices.Length) _uv = new Vector2[0];
			}
		}

		public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }

		// All sub-meshes' indices in order; setting makes one sub-mesh and recomputes the bounds.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in _subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				_subMeshes = new int[][] { value == null ? new int[0] : (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get => _subMeshes.Length;
			set
			{
				int[][] s = new int[value][];
				for (int i = 0; i < value; i++) s[i] = i < _subMeshes.Length ? _subMeshes[i] : new int[0];
				_subMeshes = s;
			}
		}

		public int[] GetTriangles(int submesh) => (int[])_subMeshes[submesh].Clone();

		public void SetTriangles(int[] triangles, int submesh, bool calculateBounds = true)
		{
			int[][] s = (int[][])_subMeshes.Clone();
			s[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
			_subMeshes = s;
			if (calculateBounds) RecalculateBounds();
		}

		public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds = true) => SetTriangles(triangles.ToArray(), submesh, calculateBounds);

		// Each vertex gets the normalized sum of the unit normals of its faces; a face's front is
		// where its corners run clockwise, so its normal is Cross(b - a, c - a).
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[_vertices.Length];
			foreach (int[] s in _subMeshes)
				for (int i = 0; i + 2 < s.Length; i += 3)
				{
					Vector3 a = _vertices[s[i]];
					Vector3 f = Vector3.Cross(_vertices[s[i + 1]] - a, _vertices[s[i + 2]] - a).normalized;
					n[s[i]] += f;
					n[s[i + 1]] += f;
					n[s[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 lo = _vertices[0], hi = _vertices[0];
			foreach (Vector3 v in _vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			Bounds b = new Bounds();
			b.SetMinMax(lo, hi);
			bounds = b;
		}

		// Tangents only matter for drawing, which the stand-in does not do.
		public void RecalculateTangents() { }
	}
}
