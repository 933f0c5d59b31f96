/*
 * Two choices, valued 0 and 1 by declaration order.
 */
namespace AnimationOrTween
{
public enum EnableCondition
{
	DoNothing,
	EnableThenPlay,
}
}
