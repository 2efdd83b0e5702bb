// Stand-in for the Unity engine (plain, only what the game's scripts call): UnityEngine.Object,
// the base of everything the engine owns, with its destroyed-object ("fake null") rule.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;

		string m_name;
		int m_id;
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;

		public Object()
		{
			m_id = s_nextId++;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>True for a null reference or an object the engine has destroyed.</summary>
		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other is Object o)
				return this == o;
			return ReferenceEquals(other, null) && IsNull(this);
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString()
		{
			return (name ?? "") + " (" + GetType().FullName + ")";
		}

		#region Static
		/// <summary>Destroys the object at the end of the current frame, paused or not.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				World.ScheduleDestroy(obj, double.NegativeInfinity);
		}

		/// <summary>Destroys the object at the end of the frame once t seconds (scaled) have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			World.ScheduleDestroy(obj, Time.s_time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (!IsNull(target))
			{
				target.m_dontDestroyOnLoad = true;
				Component c = target as Component;
				if (c != null && c.gameObject != null)
					c.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return World.Instantiate(original);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in World.FindObjects(type, false))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return World.FindObjects(type, false);
		}

		/// <summary>Copies of assets (materials, meshes, clips): a shallow copy with a new identity.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = s_nextId++;
			return copy;
		}
		#endregion
	}
}
