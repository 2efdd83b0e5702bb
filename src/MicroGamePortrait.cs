using UnityEngine;

/// <summary>
/// The customer's portrait shown in a micro-game. Each customer prefab names its portrait prefab;
/// the portrait is pooled, and its expression shows how the customer feels about the current
/// choice: frame 0 Dislike, 1 Neutral, 2 Like (the order of Customer.EmotionType).
/// </summary>
public class MicroGamePortrait : Base
{
	public PackedSprite m_expressionSprite;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_expressionSprite = null;
	}
	#endregion

	public void ShowExpression(Customer.EmotionType emotionType)
	{
		m_expressionSprite.PlayAnim(0, (int)emotionType);
		m_expressionSprite.PauseAnim();
	}
}
