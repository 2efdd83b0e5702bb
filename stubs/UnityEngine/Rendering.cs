// Stand-in for the Unity engine (plain, only what the game's scripts call): renderers, materials,
// meshes, textures and shaders as data holders; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps render data without drawing anything. Unity's Renderer.material first gives the
	/// renderer its own copy of the shared material, but this getter returns the stored material
	/// itself.
	/// </summary>
	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		/// <summary>The first material; one is made when there is none.</summary>
		public Material material
		{
			get
			{
				if (m_materials.Length == 0 || m_materials[0] == null)
				{
					Material m = new Material((Shader)null);
					if (m_materials.Length == 0)
						m_materials = new Material[] { m };
					else
						m_materials[0] = m;
				}
				return m_materials[0];
			}
			set
			{
				if (m_materials.Length == 0)
					m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		public Material[] materials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Dictionary<int, int[]> m_triangles = new Dictionary<int, int[]>();

		public Mesh()
		{
			World.RegisterAsset(this);
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		/// <summary>
		/// Unity's uv and colors return copies, but here they hand out the stored array itself.
		/// </summary>
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }

		public void Clear()
		{
			m_vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			m_triangles.Clear();
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			m_triangles[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices)
				b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			World.RegisterAsset(this);
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			World.RegisterAsset(this);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
	}
}
