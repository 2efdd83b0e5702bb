// Stand-in for the Unity engine (plain, only what the game's scripts call): renderers, materials,
// meshes, textures and shaders as data holders; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		internal bool m_enabled = true;
		Material[] m_materials = new Material[0];

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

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

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { material = value; }
		}

		public Material[] materials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material[] sharedMaterials
		{
			get { return materials; }
			set { materials = value; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf == null || mf.sharedMesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = mf.sharedMesh.bounds;
				Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				Vector3 e = local.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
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

		public int vertexCount { get { return m_vertices.Length; } }
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }

		public int[] triangles
		{
			get { return GetTriangles(0); }
			set { SetTriangles(value, 0); }
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			normals = new Vector3[0];
			m_triangles.Clear();
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			m_triangles[submesh] = triangles != null ? (int[])triangles.Clone() : new int[0];
		}

		public int[] GetTriangles(int submesh)
		{
			int[] t;
			return m_triangles.TryGetValue(submesh, out t) ? (int[])t.Clone() : new int[0];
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

		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			World.RegisterAsset(s);
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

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
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_floats = new Dictionary<string, float>(source.m_floats);
			World.RegisterAsset(this);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return m_floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public bool HasProperty(string propertyName) { return true; }

		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
}
