/// <summary>
/// Waits, checking every frame, until the condition holds, then ends.
/// </summary>
public abstract class ZGDfiActionConditionWait : ZGDfiAction
{
	protected abstract bool CheckForCondition();

	protected override void DoUpdate()
	{
		if (CheckForCondition())
		{
			End();
		}
	}
}
