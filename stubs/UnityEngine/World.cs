// Stand-in for the Unity engine (plain, only what the game's scripts call): the engine's inner
// loop, not a Unity type: the objects alive, message dispatch by reflection, coroutines, deferred
// destroys and Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Holds the live objects, assets, pending destroys and coroutines, and runs each frame as
	/// Awake, Start, Update, coroutine steps and then due destroys. Unlike Unity, it never sends
	/// OnEnable, OnDisable, FixedUpdate or LateUpdate, so behaviours that rely on those get
	/// nothing.
	/// </summary>
	internal static class World
	{
		/// <summary>Every GameObject alive, in creation order.</summary>
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<WeakReference<Object>> s_assets = new List<WeakReference<Object>>();
		static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_suspendAwake;

		const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		#region Registry
		internal static void Register(GameObject go)
		{
			Objects.Add(go);
		}

		internal static void RegisterAsset(Object asset)
		{
			s_assets.Add(new WeakReference<Object>(asset));
		}

		/// <summary>Creates a component on the object without any message.</summary>
		internal static Component Attach(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component type");
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			return c;
		}

		/// <summary>
		/// Objects of the type: components, GameObjects and assets; inactive ones only when asked. The
		/// engine's array has the element type asked for, so `as Employee[]` works.
		/// </summary>
		internal static Object[] FindObjects(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Objects)
			{
				if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_components)
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			if (includeInactive)
			{
				s_assets.RemoveAll(w => !w.TryGetTarget(out Object a) || a.m_destroyed);
				foreach (WeakReference<Object> w in s_assets)
				{
					if (w.TryGetTarget(out Object a) && type.IsInstanceOfType(a))
						found.Add(a);
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
		#endregion

		#region Messages
		/// <summary>The method of that name, at any access level, from the type or its bases.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo any = null;
				foreach (MethodInfo m in t.GetMethods(InstanceAll))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					if (m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
					any = any ?? m;
				}
				found = found ?? any;
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls the named method with 0 or 1 argument; an argument to a method that takes none is dropped.</summary>
		internal static object Call(object target, MethodInfo m, bool hasArg, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args;
			if (ps.Length == 0)
				args = null;
			else if (hasArg)
				args = new[] { arg };
			else
				args = new[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
					mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				ReportError(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				ReportError(e);
			}
			return null;
		}

		/// <summary>Sends a message to one component; false when it has no such method.</summary>
		internal static bool Message(Component c, string name, bool hasArg = false, object arg = null)
		{
			if (c.m_destroyed)
				return false;
			MethodInfo m = FindMethod(c.GetType(), name, hasArg ? 1 : 0);
			if (m == null)
				return false;
			Call(c, m, hasArg, arg);
			return true;
		}

		internal static bool SendMessage(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c is MonoBehaviour && Message(c, name, hasArg, arg))
						found = true;
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
			{
				string text = "SendMessage " + name + " has no receiver!";
				Debug.LogError(text);
				ReportError(new MissingMethodException(text + " (object '" + go.name + "')"));
			}
			return found;
		}

		/// <summary>Sends the message to every component of every active object (application events).</summary>
		internal static void Broadcast(string name, bool hasArg, object arg)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (c is MonoBehaviour && c.m_awoken)
						Message(c, name, hasArg, arg);
				}
			}
		}

		internal static void ReportError(Exception e)
		{
			Console.Error.WriteLine(e);
			Host.Errors.Add(e);
		}
		#endregion

		#region Lifecycle
		internal static void AwakeIfActive(Component c)
		{
			if (s_suspendAwake == 0 && !c.m_awoken && c.gameObject.activeInHierarchy)
			{
				c.m_awoken = true;
				Message(c, "Awake");
			}
		}

		/// <summary>After an active flag or a parent changed: Awake what became active, stop coroutines of what did not.</summary>
		internal static void OnActivationChanged(GameObject go)
		{
			if (s_suspendAwake > 0)
				return;
			if (go.activeInHierarchy)
			{
				AwakeSubtree(go);
			}
			else
			{
				foreach (Coroutine co in s_coroutines.ToArray())
				{
					if (!co.m_owner.gameObject.activeInHierarchy)
						Stop(co);
				}
			}
		}

		static void AwakeSubtree(GameObject go)
		{
			if (go.m_destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components.ToArray())
				AwakeIfActive(c);
			foreach (Transform child in go.transform.Children.ToArray())
				AwakeSubtree(child.gameObject);
		}

		internal static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);

			// Awake for components whose object became active in a way nothing reported.
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.m_destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.m_components.ToArray())
						AwakeIfActive(c);
				}
			}

			// Start before the first Update, for enabled behaviours of active objects.
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject go in Objects)
			{
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour b)
						behaviours.Add(b);
				}
			}
			foreach (Behaviour b in behaviours)
			{
				if (!b.m_started && b.m_awoken && !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.m_started = true;
					Message(b, "Start");
				}
			}

			// Update on what has started (components added during the frame start next frame).
			foreach (Behaviour b in behaviours)
			{
				if (b.m_started && !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy)
					Message(b, "Update");
			}

			StepCoroutines();
			DestroyPending();
			Input.EndFrame();
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_owner, owner) && match(co))
					Stop(co);
			}
		}

		static void Stop(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_lastStepFrame >= Time.frameCount)
				return false;
			object w = co.m_waitingOn;
			if (w is WaitForSeconds)
				return Time.s_time >= co.m_resumeAt - 1e-5;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is Coroutine other)
				return other.m_done;
			return true;
		}

		/// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
		static void Advance(Coroutine co)
		{
			co.m_lastStepFrame = Time.frameCount;
			co.m_waitingOn = null;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportError(e);
					Stop(co);
					return;
				}
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
						Stop(co);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds ws)
					co.m_resumeAt = Time.s_time + ws.m_seconds;
				co.m_waitingOn = y;
				return;
			}
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy)
				{
					Stop(co);
					continue;
				}
				if (Ready(co))
					Advance(co);
			}
		}
		#endregion

		#region Destroy
		internal static void ScheduleDestroy(Object obj, double time)
		{
			s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time));
		}

		static void DestroyPending()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<Object> due = new List<Object>();
				s_pendingDestroy.RemoveAll(p =>
				{
					if (p.Value > Time.s_time + 1e-5)
						return false;
					due.Add(p.Key);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (Object o in due)
				{
					if (!o.m_destroyed)
						DestroyNow(o);
				}
			}
		}

		/// <summary>Destroys at once: OnDestroy on the awoken components, then the objects are gone.</summary>
		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (c.m_awoken && c is MonoBehaviour && !c.m_destroyed)
							Message(c, "OnDestroy");
					}
				}
				if (go.transform.parent != null)
					go.transform.SetParentRaw(null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components)
						MarkDestroyed(c);
					g.m_destroyed = true;
					Objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
					return;
				}
				if (comp.m_awoken && comp is MonoBehaviour)
					Message(comp, "OnDestroy");
				MarkDestroyed(comp);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void MarkDestroyed(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
				StopCoroutines(mb, co => true);
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.Children)
				Collect(child.gameObject, all);
		}
		#endregion

		#region Instantiate
		/// <summary>
		/// Copies a hierarchy: new components of the same types, public and [SerializeField] fields
		/// copied, references inside the hierarchy pointing at the copies; Awake on the copies when active.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				RegisterAsset(copy);
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			s_suspendAwake++;
			try
			{
				clone = CloneObject(root, map);
				clone.name = root.name + "(Clone)";
				clone.transform.localPosition = root.transform.position;
				clone.transform.localRotation = root.transform.rotation;
				clone.transform.localScale = root.transform.localScale;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component src && !(src is Transform))
					{
						if (src is Behaviour sb)
							((Behaviour)pair.Value).m_enabled = sb.m_enabled;
						CopyFields(src, pair.Value, src.GetType(), map, 0);
					}
				}
			}
			finally
			{
				s_suspendAwake--;
			}
			AwakeSubtree(clone);
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_active = src.m_active;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				map[c] = Attach(go, c.GetType());
			}
			foreach (Transform child in src.transform.Children)
			{
				GameObject childCopy = CloneObject(child.gameObject, map);
				childCopy.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static bool IsEngineBookkeeping(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && !IsEngineBookkeeping(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(InstanceAll))
				{
					if (f.IsInitOnly && !engineType)
						continue;
					if (!engineType && !((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object value;
					if (CloneValue(f.GetValue(src), map, depth, engineType, out value))
						f.SetValue(dst, value);
				}
			}
		}

		/// <summary>The copy of a serialized value; false for what the engine does not serialize.</summary>
		static bool CloneValue(object v, Dictionary<object, object> map, int depth, bool engineType, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return true;
			if (v is Object o)
			{
				object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			Type type = v.GetType();
			if (type.IsValueType)
				return true;
			if (depth > 7)
				return false;
			if (v is Array arr && arr.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e;
					copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1, engineType, out e) ? e : arr.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)v;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					object e;
					copy.Add(CloneValue(item, map, depth + 1, engineType, out e) ? e : item);
				}
				result = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(v is IDictionary) && !(v is ICollection))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
					copy = ctor.Invoke(null);
				CopyFields(v, copy, type, map, depth + 1);
				result = copy;
				return true;
			}
			// Engine data holders keep their own state; the game's non-serialized values stay as constructed.
			return engineType;
		}
		#endregion

		#region Reset
		internal static void Reset(bool sendQuit)
		{
			if (sendQuit)
				Broadcast("OnApplicationQuit", false, null);
			foreach (GameObject go in Objects.ToArray())
			{
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_awoken && c is MonoBehaviour && !c.m_destroyed)
						Message(c, "OnDestroy");
				}
			}
			foreach (GameObject go in Objects)
			{
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
				go.m_destroyed = true;
			}
			foreach (WeakReference<Object> w in s_assets)
			{
				if (w.TryGetTarget(out Object a))
					a.m_destroyed = true;
			}
			Objects.Clear();
			s_assets.Clear();
			s_pendingDestroy.Clear();
			s_coroutines.Clear();
			s_suspendAwake = 0;
		}
		#endregion
	}
}
