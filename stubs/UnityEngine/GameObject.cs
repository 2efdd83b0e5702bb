// Stand-in for the Unity engine (plain, only what the game's scripts call): GameObject, the holder
// of components, with its own active flag, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		Transform m_transform;
		string m_tag = "Untagged";

		#region Construction
		public GameObject(string name)
		{
			this.name = name;
			World.Register(this);
			m_transform = (Transform)World.Attach(this, typeof(Transform));
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}
		#endregion

		#region Properties
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for any other
		/// value.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_tag; }
			// This stub accepts any string; Unity throws when the tag is not defined in the
			// project's tag list.
			set { m_tag = value ?? "Untagged"; }
		}

		/// <summary>The object's own active flag (as the engine's `active` of this era).</summary>
		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value)
					return;
				m_active = value;
				World.OnActivationChanged(this);
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_active)
					return false;
				Transform p = m_transform != null ? m_transform.parent : null;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Sets the active flag of this object and of every object below it.</summary>
		public void SetActiveRecursively(bool state)
		{
			SetFlagRecursively(this, state);
			World.OnActivationChanged(this);
		}

		static void SetFlagRecursively(GameObject go, bool state)
		{
			go.m_active = state;
			foreach (Transform child in go.transform.Children)
				SetFlagRecursively(child.gameObject, state);
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c = World.Attach(this, componentType);
			World.AwakeIfActive(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		/// <summary>First component of the type on this object or below it, active objects only.</summary>
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in transform.Children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, typeof(T), includeInactive, c => list.Add((T)(object)c));
			return list.ToArray();
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, Action<Component> add)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					add(c);
			}
			foreach (Transform child in go.transform.Children)
				CollectInChildren(child.gameObject, type, includeInactive, add);
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			World.SendMessage(this, methodName, true, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			World.SendMessage(this, methodName, false, null, options);
		}

		#endregion

		#region Find
		/// <summary>An active object by name, or by path "root/child/...".</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in World.Objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
					continue;
				if (parts.Length == 1)
					return go;
				if (go.transform.parent != null && name.StartsWith("/"))
					continue;
				Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in World.Objects)
			{
				// A tag that no object carries just gives null in this stub; Unity throws when the
				// tag is not defined in the project.
				if (go.m_tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		#endregion
	}
}
