// Stand-in for Unity's rendering components (data only, nothing is drawn): MeshFilter, renderers, Material, MaterialPropertyBlock, Gradient, Sprite, ParticleSystem, Camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		/// <summary>
		/// Returns the shared mesh itself and only creates an empty one when none is set, unlike
		/// Unity, which gives the filter its own copy of a shared mesh on first access.
		/// </summary>
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (var c in source.m_Colors) m_Colors[c.Key] = c.Value;
		}
		internal Material() { name = "Default-Material"; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : Color.white; }
	}

	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
		public void Clear() { m_Colors.Clear(); }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[SerializeField] int m_SortingOrder;
		bool m_Instanced;
		readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Instanced = false; } }
		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				// The copy keeps the source's name, where Unity appends " (Instance)"; with no
				// shared material this renderer gets a fresh default one.
				if (!m_Instanced) m_Material = m_Material == null ? new Material() : new Material(m_Material);
				m_Instanced = true;
				return m_Material;
			}
			set { m_Material = value; m_Instanced = true; }
		}
		public void SetPropertyBlock(MaterialPropertyBlock block)
		{
			m_Block.Clear();
			foreach (var c in block.m_Colors) m_Block.m_Colors[c.Key] = c.Value;
		}
		public void GetPropertyBlock(MaterialPropertyBlock block)
		{
			block.Clear();
			foreach (var c in m_Block.m_Colors) block.m_Colors[c.Key] = c.Value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] List<Vector3> m_Positions = new List<Vector3>();

		public int positionCount
		{
			get { return m_Positions.Count; }
			set
			{
				if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
			}
		}
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < m_Positions.Count; i++) m_Positions[i] = positions[i];
		}
		public int GetPositions(Vector3[] positions)
		{
			int n = System.Math.Min(positions.Length, m_Positions.Count);
			m_Positions.CopyTo(0, positions, 0, n);
			return n;
		}
	}

	public class ParticleSystem : Component { }

	public class Sprite : Object { }

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = (GradientColorKey[])colorKeys.Clone();
			this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
		}
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();
		[SerializeField] float m_OrthographicSize = 5f;

		public Camera() { s_All.Add(this); }

		// The first active camera on an object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				s_All.RemoveAll(c => c.m_Destroyed);
				foreach (Camera c in s_All) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Orthographic projection: (0,0) bottom left, (1,1) top right, z the depth in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(l.x / (2f * m_OrthographicSize * aspect) + 0.5f, l.y / (2f * m_OrthographicSize) + 0.5f, l.z);
		}
	}
}
