using UnityEngine;

/// <summary>
/// Gives every material of the object's renderer a fixed render queue, so it draws in that
/// order. Applied at Awake and again by whoever rebuilds the materials (BMTextMesh).
/// </summary>
public class RenderQueue : Base
{
	public int m_renderQueue = 3000;
	
	public override void Awake()
	{
		base.Awake();
		
		SetMaterialRenderQueueOrder();
	}
	
	public void SetMaterialRenderQueueOrder()
	{
		if (renderer == null)
		{
			return;
		}
		
		SetMaterialRenderQueueOrder(m_renderQueue);
	}
}
