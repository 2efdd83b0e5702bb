/*
 * A MonoBehaviour base that caches the Transform, Animation, Renderer and Platform lookups and
 * records a default local position and scale in Awake. When a Platform component is present, its
 * values are used instead of the transform's. Subclasses that override Awake or OnDestroy must
 * call the base, or the defaults are not recorded and coroutines are not stopped. The `new`
 * properties hide Unity's built-in accessors and look the component up again whenever the cache is
 * null.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
	private Transform			m_cachedTransform;
	private Animation			m_cachedAnimation;
	private Renderer			m_cachedRenderer;
	private Platform			m_cachedPlatform;

	protected Vector3			m_defaultLocalPosition = Vector3.zero;
	protected Vector3			m_defaultLocalScale = Vector3.one;

	public virtual void Awake()
	{
		// cache components so we don't have to do this later and the references are still valid
		m_cachedTransform = GetComponent<Transform>();
		m_cachedAnimation = GetComponent<Animation>();
		m_cachedRenderer = GetComponent<Renderer>();
		m_cachedPlatform = GetComponent<Platform>();
		
		// Goes through the platform property, which has already been filled by the lookup just
		// above.
		if (platform != null)
		{
			m_defaultLocalPosition = platform.localPosition;
			m_defaultLocalScale = platform.localScale;
		}
		else
		{
			m_defaultLocalPosition = transform.localPosition;
			m_defaultLocalScale = transform.localScale;
		}
	}

	public virtual void OnDestroy()
	{
		StopAllCoroutines();

		m_cachedTransform = null;
		m_cachedAnimation = null;
		m_cachedRenderer = null;
		m_cachedPlatform = null;
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Hides Component.transform. After OnDestroy clears the cache, the next access queries the
	/// component again.
	/// </summary>
	public new Transform transform
	{
		get
		{
			if (m_cachedTransform == null)
			{
				m_cachedTransform = GetComponent<Transform>();
			}
			return m_cachedTransform;
		}
	}

	public new Animation animation
	{
		get
		{
			if (m_cachedAnimation == null)
			{
				m_cachedAnimation = GetComponent<Animation>();
			}
			return m_cachedAnimation;
		}
	}

	public new Renderer renderer
	{
		get
		{
			if (m_cachedRenderer == null)
			{
				m_cachedRenderer = GetComponent<Renderer>();
			}
			return m_cachedRenderer;
		}
	}

	public Platform platform
	{
		get
		{
			if (m_cachedPlatform == null)
			{
				m_cachedPlatform = GetComponent<Platform>();
			}
			return m_cachedPlatform;
		}
	}

	public Vector3 TransformPointNoScale(Vector3 point)
	{
		// ignore the object's scale
		Matrix4x4 matrix = transform.localToWorldMatrix;
		// Writing 1 into the diagonal removes the scale factors of an unrotated transform while
		// keeping its translation, e.g. scale (2,2,2) at (10,0,0) maps (1,0,0) to (11,0,0).
		matrix.m00 = matrix.m11 = matrix.m22 = 1.0f;
		return matrix.MultiplyPoint3x4(point);
	}

	public void SetMaterialRenderQueueOrder(int renderQueue)
	{
		// Runs only in play mode, since renderer.materials gives this renderer its own material
		// copies.
		if (Application.isPlaying)
		{
			foreach(Material material in renderer.materials)
			{
				material.renderQueue = renderQueue;
			}
		}
	}

	public void ShowGameObject(GameObject go)
	{
		go.SetActiveRecursively(true);
	}

	public void HideGameObject(GameObject go)
	{
		go.SetActiveRecursively(false);
	}

	/// <summary>
	/// Captured in Awake. Subclasses use these values to restore an object's look, e.g. a plate's
	/// scale after it is spawned.
	/// </summary>
	public Vector3 DefaultLocalPosition
	{
		get { return m_defaultLocalPosition; }
		set { m_defaultLocalPosition = value; }
	}

	public Vector3 DefaultLocalScale
	{
		get { return m_defaultLocalScale; }
		set { m_defaultLocalScale = value; }
	}
}
