/// <summary>
/// Marks an effect as global: EffectManager runs at most one of each and does not need a twister.
/// </summary>
public interface IGlobalEffect
{
}
