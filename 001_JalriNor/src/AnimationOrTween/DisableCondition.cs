/*
 * When to disable, on the same -1, 0, 1 scale as Direction.
 */
namespace AnimationOrTween
{
public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
