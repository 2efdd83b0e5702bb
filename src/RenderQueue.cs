using UnityEngine;

/// <summary>
/// Gives every material of the object's renderer a fixed render queue, so it draws in that
/// order. Applied at Awake and again by whoever rebuilds the materials (BMTextMesh).
/// </summary>
public class RenderQueue : MonoBehaviour
{
	public int m_renderQueue = 3000;
	
	void Awake()
	{
		SetMaterialRenderQueueOrder();
	}
	
	public void SetMaterialRenderQueueOrder()
	{
		if (renderer == null)
		{
			return;
		}
		
		foreach (Material material in renderer.materials)
		{
			material.renderQueue = m_renderQueue;
		}
	}
}
