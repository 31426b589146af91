using UnityEngine;
using System.Collections;

/// <summary>
/// An effect riding on a twister that ends itself after duration seconds, freeing the twister to
/// take another.
/// </summary>
public class LocalEffect : BaseEffect
{
	public float duration = 5f;

	public override void Activate()
	{
		gameObject.SetActive(true);
		StartCoroutine(EndAfter());
	}

	IEnumerator EndAfter()
	{
		yield return new WaitForSeconds(duration);
		Deactivate();
	}

	public override void Deactivate()
	{
		if (triggeredByTwister)
		{
			triggeredByTwister.ActiveEffect = EffectType.None;
			triggeredByTwister.m_effect = null;
		}
		Destroy(gameObject);
	}
}
