/*
 * Two choices: do nothing, or enable the target and then play it.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
