/// <summary>
/// A scene-wide effect: activating shows it, deactivating removes it and frees the twister that
/// set it off.
/// </summary>
public class GlobalEffect : BaseEffect, IGlobalEffect
{
	public override void Activate()
	{
		gameObject.SetActive(true);
	}

	public override void Deactivate()
	{
		if (triggeredByTwister)
			triggeredByTwister.ActiveEffect = EffectType.None;
		Destroy(gameObject);
	}
}
