/*
 * Playback direction values: reverse is -1, forward is 1, toggle 0.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
