/// <summary>
/// A scene-wide effect: activating shows it, deactivating removes it.
/// </summary>
public class GlobalEffect : BaseEffect, IGlobalEffect
{
	public override void Activate()
	{
		gameObject.SetActive(true);
	}

	public override void Deactivate()
	{
		Destroy(gameObject);
	}
}
