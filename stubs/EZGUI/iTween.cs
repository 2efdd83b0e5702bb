// Stand-in for iTween (tweening library). Only the members the game's scripts call: Hash, MoveTo
// (also along a "path"), ScaleTo, RotateTo, ColorTo, PunchScale and Stop, with the argument keys the
// game uses: "x"/"y"/"z", "r"/"g"/"b"/"a", "path", "time", "delay", "easetype" (an EaseType),
// "islocal", "ignoretimescale", "oncomplete", "oncompleteparams", "oncompletetarget".
// Each tween is an iTween component on its target, run in the target's frames like any behaviour:
// after "delay" it takes its start value from the object and moves it to the end value over "time"
// with its easing (scaled time, or real time with "ignoretimescale"), then removes itself and sends
// "oncomplete" (with "oncompleteparams") to "oncompletetarget" or the tweened object. When it starts,
// it ends a running tween of the same kind on the same object, or itself if that one is identical.
// Stop(target) ends an object's tweens with no "oncomplete". ColorTo colours the renderer's
// materials and, when the object has one, the SpriteRoot, on the object and its children.
// Time counts from the frame after the call. Defaults as iTween's: time 1, delay 0, easeOutExpo.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One running tween on its target object, and the static calls that launch tweens.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeOutQuint,
		easeInOutSine,
		easeOutExpo,
		linear,
		spring
	}

	private static readonly List<iTween> s_tweens = new List<iTween>();

	private string m_type;
	private Hashtable m_args;
	private float m_time;
	private float m_delay;
	private EaseType m_easeType;
	private bool m_isLocal;
	private bool m_ignoreTimeScale;
	private float m_elapsed = 0f;
	private int m_launchFrame;
	private bool m_isRunning = false;
	private bool m_disposed = false;

	// Start and end values (move/scale/rotate/punch: m_from, m_to; punch: m_to is the amount).
	private Vector3 m_from;
	private Vector3 m_to;
	private Vector3[] m_path;
	private Material[] m_materials;
	private Color[] m_fromColors;
	private Color[] m_toColors;
	private SpriteRoot m_sprite;
	private Color m_spriteFrom;
	private Color m_spriteTo;

	#region Launching

	/// <summary>
	/// Builds the argument table from name, value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	/// <summary>
	/// Tweens the colour; the children get the same tween (without the "oncomplete").
	/// </summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		foreach (Transform child in target.transform)
		{
			Hashtable childArgs = (Hashtable)args.Clone();
			childArgs["ischild"] = true;
			ColorTo(child.gameObject, childArgs);
		}
		Launch(target, args, "color");
	}

	/// <summary>
	/// Shakes the scale by "x"/"y"/"z" and settles back on the original scale.
	/// </summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, "punch");
	}

	/// <summary>
	/// Ends every tween on the target at once, with no "oncomplete".
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in s_tweens.ToArray())
		{
			if (tween == null)
			{
				s_tweens.Remove(tween);
			}
			else if (tween.gameObject == target)
			{
				tween.Dispose();
			}
		}
	}

	private static void Launch(GameObject target, Hashtable args, string type)
	{
		args = (Hashtable)args.Clone();
		iTween tween = target.AddComponent<iTween>();
		tween.m_type = type;
		tween.m_args = args;
		tween.m_time = Number(args, "time", 1f);
		tween.m_delay = Number(args, "delay", 0f);
		tween.m_easeType = EaseType.easeOutExpo;
		if (args.ContainsKey("easetype"))
		{
			tween.m_easeType = (EaseType)args["easetype"];
		}
		tween.m_isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.m_ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.m_launchFrame = Time.frameCount;
		s_tweens.Add(tween);
	}

	#endregion

	#region Running

	private void Update()
	{
		// Time starts counting in the frame after the launch.
		if (m_disposed || Time.frameCount == m_launchFrame)
		{
			return;
		}
		m_elapsed += m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!m_isRunning)
		{
			if (m_elapsed < m_delay)
			{
				return;
			}
			TweenStart();
			if (m_disposed)
			{
				return;
			}
		}

		float percentage = m_time > 0f ? Math.Min(1f, (m_elapsed - m_delay) / m_time) : 1f;
		Apply(percentage);
		if (percentage >= 1f)
		{
			Dispose();
			SendOnComplete();
		}
	}

	/// <summary>
	/// Ends a running tween of the same kind on this object (or this one, if that one has the same
	/// arguments), then takes the start values from the object.
	/// </summary>
	private void TweenStart()
	{
		foreach (iTween other in s_tweens.ToArray())
		{
			if (other == this || other == null || other.m_disposed || !other.m_isRunning
				|| other.gameObject != gameObject || other.m_type != m_type)
			{
				continue;
			}
			if (SameArgs(other.m_args, m_args))
			{
				Dispose();
			}
			else
			{
				other.Dispose();
			}
			return;
		}

		m_isRunning = true;
		switch (m_type)
		{
			case "move":
				m_from = m_isLocal ? transform.localPosition : transform.position;
				if (m_args.ContainsKey("path"))
				{
					m_path = BuildPath(m_from, (Vector3[])m_args["path"]);
				}
				else
				{
					m_to = TargetVector(m_from);
				}
				break;
			case "scale":
				m_from = transform.localScale;
				m_to = TargetVector(m_from);
				break;
			case "rotate":
				m_from = m_isLocal ? transform.localEulerAngles : transform.rotation.eulerAngles;
				m_to = TargetVector(m_from);
				// The shortest way round on each axis.
				m_to = new Vector3(ShortestAngle(m_from.x, m_to.x), ShortestAngle(m_from.y, m_to.y), ShortestAngle(m_from.z, m_to.z));
				break;
			case "punch":
				m_from = transform.localScale;
				m_to = TargetVector(Vector3.zero);
				break;
			case "color":
				if (renderer != null)
				{
					m_materials = renderer.materials;
					if (m_materials.Length == 0)
					{
						m_materials = new Material[] { renderer.material };
					}
					m_fromColors = new Color[m_materials.Length];
					m_toColors = new Color[m_materials.Length];
					for (int i = 0; i < m_materials.Length; ++i)
					{
						m_fromColors[i] = m_materials[i].color;
						m_toColors[i] = TargetColor(m_fromColors[i]);
					}
				}
				m_sprite = GetComponent<SpriteRoot>();
				if (m_sprite != null)
				{
					m_spriteFrom = m_sprite.color;
					m_spriteTo = TargetColor(m_spriteFrom);
				}
				break;
		}
	}

	/// <summary>
	/// Sets the object's value for the given fraction of the time.
	/// </summary>
	private void Apply(float percentage)
	{
		float t = percentage >= 1f ? 1f : Ease(m_easeType, percentage);
		switch (m_type)
		{
			case "move":
				Vector3 position = m_path != null ? PathPoint(m_path, t) : Lerp(m_from, m_to, t);
				if (m_isLocal)
				{
					transform.localPosition = position;
				}
				else
				{
					transform.position = position;
				}
				break;
			case "scale":
				transform.localScale = Lerp(m_from, m_to, t);
				break;
			case "rotate":
				Quaternion rotation = Quaternion.Euler(Lerp(m_from, m_to, t));
				if (m_isLocal)
				{
					transform.localRotation = rotation;
				}
				else
				{
					transform.rotation = rotation;
				}
				break;
			case "punch":
				float punch = Punch(percentage);
				transform.localScale = m_from + m_to * punch;
				break;
			case "color":
				if (m_materials != null)
				{
					for (int i = 0; i < m_materials.Length; ++i)
					{
						m_materials[i].color = LerpColor(m_fromColors[i], m_toColors[i], t);
					}
				}
				if (m_sprite != null)
				{
					m_sprite.SetColor(LerpColor(m_spriteFrom, m_spriteTo, t));
				}
				break;
		}
	}

	private void SendOnComplete()
	{
		string message = m_args["oncomplete"] as string;
		if (message == null || m_args.ContainsKey("ischild"))
		{
			return;
		}
		GameObject receiver = m_args.ContainsKey("oncompletetarget") ? (GameObject)m_args["oncompletetarget"] : gameObject;
		if (m_args.ContainsKey("oncompleteparams"))
		{
			receiver.SendMessage(message, m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Stops this tween for good; the component goes at the end of the frame.
	/// </summary>
	private void Dispose()
	{
		m_disposed = true;
		s_tweens.Remove(this);
		Destroy(this);
	}

	private void OnDestroy()
	{
		s_tweens.Remove(this);
	}

	#endregion

	#region Values

	private static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		foreach (DictionaryEntry entry in b)
		{
			if (!a.ContainsKey(entry.Key) || !Equals(a[entry.Key], entry.Value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The number under the key, or the fallback when the key is not given.
	/// </summary>
	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	/// <summary>
	/// The end vector: the start with "x"/"y"/"z" replaced where given.
	/// </summary>
	private Vector3 TargetVector(Vector3 from)
	{
		return new Vector3(Number(m_args, "x", from.x), Number(m_args, "y", from.y), Number(m_args, "z", from.z));
	}

	/// <summary>
	/// The end colour: the start with "r"/"g"/"b"/"a" replaced where given.
	/// </summary>
	private Color TargetColor(Color from)
	{
		return new Color(Number(m_args, "r", from.r), Number(m_args, "g", from.g), Number(m_args, "b", from.b), Number(m_args, "a", from.a));
	}

	private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}

	private static Color LerpColor(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}

	private static float ShortestAngle(float from, float to)
	{
		if (to - from < -180f)
		{
			return to + 360f;
		}
		if (to - from > 180f)
		{
			return to - 360f;
		}
		return to;
	}

	/// <summary>
	/// The Catmull-Rom path through the given points, starting at the current position when it is
	/// not the first point, with an extra control point at each end.
	/// </summary>
	private static Vector3[] BuildPath(Vector3 current, Vector3[] points)
	{
		bool plotStart = current != points[0];
		int count = points.Length + (plotStart ? 1 : 0);
		Vector3[] path = new Vector3[count + 2];
		int offset = 1;
		if (plotStart)
		{
			path[1] = current;
			offset = 2;
		}
		Array.Copy(points, 0, path, offset, points.Length);
		path[0] = path[1] + (path[1] - path[2]);
		path[count + 1] = path[count] + (path[count] - path[count - 1]);
		return path;
	}

	private static Vector3 PathPoint(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int current = Math.Min((int)Math.Floor(t * sections), sections - 1);
		current = Math.Max(current, 0);
		float u = t * sections - current;
		Vector3 a = pts[current];
		Vector3 b = pts[current + 1];
		Vector3 c = pts[current + 2];
		Vector3 d = pts[current + 3];
		return 0.5f * ((d - a + (b - c) * 3f) * (u * u * u)
			+ (a * 2f - b * 5f + c * 4f - d) * (u * u)
			+ (c - a) * u
			+ b * 2f);
	}

	/// <summary>
	/// iTween's punch: a decaying shake, 0 at the start and at the end.
	/// </summary>
	private static float Punch(float value)
	{
		if (value <= 0f || value >= 1f)
		{
			return 0f;
		}
		const float period = 0.3f;
		return (float)(Math.Pow(2, -10 * value) * Math.Sin(value * 2 * Math.PI / period));
	}

	/// <summary>
	/// The eased fraction (0 at the start, 1 at the end) for a fraction of the time.
	/// </summary>
	private static float Ease(EaseType ease, float p)
	{
		double v = p;
		switch (ease)
		{
			case EaseType.easeInCubic: return (float)(v * v * v);
			case EaseType.easeOutCubic:
				v--;
				return (float)(v * v * v + 1);
			case EaseType.easeInOutCubic:
				v *= 2;
				if (v < 1) return (float)(0.5 * v * v * v);
				v -= 2;
				return (float)(0.5 * (v * v * v + 2));
			case EaseType.easeOutQuint:
				v--;
				return (float)(v * v * v * v * v + 1);
			case EaseType.easeInOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * v) - 1));
			case EaseType.easeOutExpo: return (float)(1 - Math.Pow(2, -10 * v));
			case EaseType.spring:
				v = Math.Max(0, Math.Min(1, v));
				return (float)((Math.Sin(v * Math.PI * (0.2 + 2.5 * v * v * v)) * Math.Pow(1 - v, 2.2) + v) * (1 + 1.2 * (1 - v)));
			default: return p;
		}
	}

	#endregion
}
